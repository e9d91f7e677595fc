using GamePlayerHost;
using Xunit;

/// <summary>
/// The guild job, driven from Home with the taps a person would use: the server stand-in holds one
/// player, who makes a guild of their own (as its master), sees it on the guild top, chats in it and
/// destroys it again.
/// </summary>
public class GuildTests
{
    const string Top = "GameCore/Main/GuildTop/";
    const string Warning = "GameCore/Main/Warning/MainPanel/Window/";

    static void Tap(GamePlayer player, string path)
    {
        Assert.True(player.Tap(path), "tap refused: " + path + "\n" + player.Screen());
    }

    [Fact]
    public void CreateAGuildSeeItChatInItAndDestroyIt()
    {
        using (var player = new GamePlayer())
        {
            player.Boot(tutorialDone: true, loginBonus: false);
            Tap(player, "GameCore/Main/Title/gameStartObject");
            Assert.Equal("Home", player.SceneName);

            // not in a guild yet: the pre-join screen (its first-access tips closed) offers to make one
            Tap(player, "GameCore/Main/Home/btnGuild");
            Assert.Equal("GuildTopPre", player.SceneName);
            Tap(player, "GameCore/Main/FirstAccess/_closeButton");
            Tap(player, "GameCore/Main/GuildTopPre/BtnCreate");
            Assert.Equal("GuildCreate", player.SceneName);
            Assert.True(player.Type("GameCore/Main/GuildCreate/GuildNameInput", "Owls & Co"));
            Tap(player, "GameCore/Main/GuildCreate/BtnSubmit");
            Assert.Contains(Warning + "Detail  \"Warning_GuildCreateDetail_End\"", player.Screen());
            Tap(player, Warning + "Buttons/ButtonOK");

            // the guild top shows it, the player its master and only member, who may destroy it
            Assert.Equal("GuildTop", player.SceneName);
            string screen = player.Screen();
            Assert.Contains(Top + "GuildName  \"Owls & Co\"", screen);
            Assert.Contains(Top + "MasterName  \"Player\"", screen);
            Assert.Contains(Top + "MemberCount  \"1\"", screen);
            Assert.Contains(Top + "BtnDestroy  [tap]", screen);
            Assert.Equal("Owls & Co", GuildModel.selfGuild.GuildName);
            Assert.Equal(2, GuildSelfModel.list[0].jobId);

            // the chat tab: a message sent shows in the list under the player's name
            Tap(player, Top + "TabBtnChat");
            Assert.True(player.Type(Top + "GuildChat/InputChat", "Hello owls"));
            Tap(player, Top + "GuildChat/BtnSendChat");
            screen = player.Screen();
            Assert.Matches("GuildChat/.*/Objects/\\d+/message  \"Hello owls\"", screen);
            Assert.Matches("GuildChat/.*/Objects/\\d+/userName  \"Player\"", screen);

            // destroying it (confirmed) leaves the player without a guild again
            Tap(player, Top + "BtnDestroy");
            Tap(player, Warning + "Buttons/ButtonOK");
            Assert.Contains(Warning + "Detail  \"Warning_GuildDestroyDetail_End\"", player.Screen());
            Tap(player, Warning + "Buttons/ButtonOK");
            Assert.Equal("GuildTopPre", player.SceneName);
            Assert.Empty(player.Exceptions);
        }
    }
}
