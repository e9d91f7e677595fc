using GamePlayerHost;
using Xunit;

/// <summary>
/// The guild job, driven from Home with the taps a person would use: the server stand-in holds one
/// player and NPC guilds of its helpers' players (data/guilds.json). The player finds an NPC guild by
/// name, joins it and leaves it; accepts an NPC guild's invite and leaves it; makes a guild of their own
/// (as its master), sees it on the guild top, invites a helper, accepts a helper's application and makes
/// him sub-master, chats in it (a message and a stamp), chooses its emblem and destroys it.
/// </summary>
public class GuildTests
{
    const string Top = "GameCore/Main/GuildTop/";
    const string Info = Top + "mainPanelObject/";
    const string Warning = "GameCore/Main/Warning/MainPanel/Window/";

    static void Tap(GamePlayer player, string path)
    {
        Assert.True(player.Tap(path), "tap refused: " + path + "\n" + player.Screen());
    }

    [Fact]
    public void JoinAndLeaveAnNpcGuildThenMakeOneWithMembersChatInItAndDestroyIt()
    {
        using (var player = PlayerHarness.ToHome())
        {

            // not in a guild yet: the pre-join screen (its first-access tips closed) offers to make one
            Tap(player, "GameCore/Main/Home/btnGuild");
            Assert.Equal("GuildTopPre", player.SceneName);
            PlayerHarness.CloseHelp(player);

            // an NPC guild found by name (join free): joined as a member, who may leave it
            Tap(player, "GameCore/Main/GuildTopPre/BtnSearch");
            Assert.True(player.Type("GameCore/Main/SearchGuildWindow/GuildNameInput", "Readers"));
            Tap(player, "GameCore/Main/SearchGuildWindow/GuildNameSubmit");
            const string Found = "GameCore/Main/GuildSearchResult/topAnchorObject/ScrollPanel/Objects/ButtonSearchGuildResult/";
            Assert.Contains(Found + "GuildName  \"Readers' Club\"", player.Screen());
            Tap(player, Found + "BtnJoin");
            Assert.Contains(Warning + "Detail  \"You have joined Readers' Club.\"", player.Screen());
            Tap(player, Warning + "Buttons/ButtonOK");
            Assert.Equal("GuildTop", player.SceneName);
            // the info tab chosen: the top opens on it from now on, its chat hidden
            Tap(player, Top + "TabBtnInfo");
            Assert.Contains(Info + "MasterName  \"Alice\"", player.Screen());
            Assert.Equal(0, GuildSelfModel.list[0].jobId);
            Tap(player, Info + "BtnLeave");
            Tap(player, Warning + "Buttons/ButtonOK");
            Tap(player, Warning + "Buttons/ButtonOK");
            Assert.Equal("GuildTopPre", player.SceneName);

            // an NPC guild's invite accepted: joined (the message names the guild), and left again
            Tap(player, "GameCore/Main/GuildTopPre/BtnSelfInvite");
            Tap(player, "GameCore/Main/GuildSelfInviteList/topAnchorObject/ScrollPanel/Objects/ButtonSelfInviteList/BtnInviteOk");
            Tap(player, Warning + "Buttons/ButtonOK");
            Assert.Contains(Warning + "Detail  \"You have joined Silent Readers.\"", player.Screen());
            Tap(player, Warning + "Buttons/ButtonOK");
            Assert.Equal("Silent Readers", GuildModel.selfGuild.GuildName);
            Tap(player, Info + "BtnLeave");
            Tap(player, Warning + "Buttons/ButtonOK");
            Tap(player, Warning + "Buttons/ButtonOK");
            Assert.Equal("GuildTopPre", player.SceneName);

            Tap(player, "GameCore/Main/GuildTopPre/BtnCreate");
            Assert.Equal("GuildCreate", player.SceneName);
            Assert.True(player.Type("GameCore/Main/GuildCreate/GuildNameInput", "Owls + Co 100%"));
            Tap(player, "GameCore/Main/GuildCreate/BtnSubmit");
            Assert.Contains(Warning + "Detail  \"Your guild has been created.\"", player.Screen());
            Tap(player, Warning + "Buttons/ButtonOK");

            // the guild top shows it (its chat, no message yet, hidden), the player its master and only member, who may destroy it
            Assert.Equal("GuildTop", player.SceneName);
            string screen = player.Screen();
            Assert.Contains(Info + "GuildName  \"Owls + Co 100%\"", screen);
            Assert.Contains(Info + "MasterName  \"Player\"", screen);
            Assert.Contains(Info + "MemberCount  \"1\"", screen);
            Assert.Contains(Info + "BtnDestroy  [tap]", screen);
            Assert.Equal("Owls + Co 100%", GuildModel.selfGuild.GuildName);
            Assert.Equal(2, GuildSelfModel.list[0].jobId);

            // a helper invited: the guild's invite list shows her
            Tap(player, Info + "BtnSearchInvite");
            Tap(player, "GameCore/Main/GuildSearchInviteResult/topAnchorObject/ScrollPanel/Objects/ButtonSearchInviteResult/BtnInvite");
            Tap(player, Warning + "Buttons/ButtonOK");
            Tap(player, Warning + "Buttons/ButtonOK");
            Tap(player, "GameCore/Main/GuildSearchInviteResult/HeaderAnchor/headerPrefab/backButton");
            Tap(player, Info + "BtnInviteList");
            Assert.Contains("ButtonInviteList/UserName  \"Alice\"", player.Screen());
            Tap(player, "GameCore/Main/GuildInviteList/HeaderAnchor/headerPrefab/backButton");

            // a helper's application accepted: he is a member, whom the master makes sub-master
            Tap(player, Info + "BtnApplyList");
            Assert.Contains("ButtonApplyList/UserName  \"Bob\"", player.Screen());
            Tap(player, "GameCore/Main/GuildApplyList/topAnchorObject/ScrollPanel/Objects/ButtonApplyList/BtnApplyOk");
            Tap(player, Warning + "Buttons/ButtonOK");
            Tap(player, Warning + "Buttons/ButtonOK");
            Assert.Equal("GuildMemberList", player.SceneName);
            Assert.Contains("GuildMemberList/memberCountLabel  \"2/20\"", player.Screen());
            Tap(player, "GameCore/Main/GuildMemberList/topAnchorObject/ScrollPanel/Objects/ButtonGuildMember#2/BtnUpdateJob");
            Tap(player, "GameCore/Main/GuildMemberJobWindow/BtnSubMaster");
            Tap(player, Warning + "Buttons/ButtonOK");
            Tap(player, Warning + "Buttons/ButtonOK");
            Assert.Equal(1, GuildMemberModel.list.Find(m => m.userName == "Bob").jobId);
            Tap(player, "GameCore/Main/GuildMemberList/HeaderAnchor/headerPrefab/backButton");
            Assert.Contains(Info + "MemberCount  \"2\"", player.Screen());

            // the chat tab: the info's rows hidden with its main panel; a message sent shows in the list under the player's name
            Tap(player, Top + "TabBtnChat");
            Assert.DoesNotMatch("GuildTop/(mainPanelObject/)?(Btn|GuildName|MasterName|Emblem)", player.Screen());
            Assert.True(player.Type(Top + "GuildChat/InputChat", "Hello owls"));
            Tap(player, Top + "GuildChat/BtnSendChat");
            screen = player.Screen();
            Assert.Matches("GuildChat/.*/Objects/\\d+/message  \"Hello owls\"", screen);
            Assert.Matches("GuildChat/.*/Objects/\\d+/userName  \"Player\"", screen);

            // a stamp from the picker (the downloaded stamp atlas: 101, 102) shows in the list
            Tap(player, Top + "GuildChat/BtnSendStamp");
            Tap(player, "GameCore/Main/GuildChatStampWindow/grid/GuildChatStamp#2");
            Assert.Matches("GuildChat/.*/Objects/\\d+/stamp  sprite:102", player.Screen());

            // the settings (the info tab's): an emblem chosen in the picker (the downloaded emblem atlas) is the guild's
            Tap(player, Top + "TabBtnInfo");
            Tap(player, Info + "BtnOption");
            Tap(player, "GameCore/Main/GuildSetting/BtnGuildEmblem");
            Tap(player, "GameCore/Main/GuildEmblemWindow/grid/GuildChatStamp#2");
            Tap(player, "GameCore/Main/GuildEmblemWindow/MainPanel/Window/Buttons/ButtonOK");
            Tap(player, "GameCore/Main/GuildSetting/BtnSubmit");
            Assert.Equal("GuildTop", player.SceneName);
            Assert.Contains(Info + "Emblem  sprite:102", player.Screen());

            // destroying it (confirmed) leaves the player without a guild again
            Tap(player, Info + "BtnDestroy");
            Tap(player, Warning + "Buttons/ButtonOK");
            Assert.Contains(Warning + "Detail  \"The guild has been disbanded.\"", player.Screen());
            Tap(player, Warning + "Buttons/ButtonOK");
            Assert.Equal("GuildTopPre", player.SceneName);
            Assert.Empty(player.Exceptions);
        }
    }
}
