using GamePlayerHost;
using Xunit;

/// <summary>
/// The launch job: boot the player in-process with the server stand-in (a fresh data folder), go
/// from the splash through the title and the first download to Home with the taps a person would
/// use, and read Home.
/// </summary>
public class LaunchTests
{
    [Fact]
    public void SplashTitleToHomeShowsThePlayer()
    {
        using (var player = new GamePlayer())
        {
            // Past the tutorial, with no login bonus or news windows on the way to Home. The splash
            // and the title confirmation move on by themselves: the boot ends on the title.
            player.Boot(tutorialDone: true, loginBonus: false);
            Assert.Equal("Title", player.SceneName);
            Assert.False(player.TimedOut);
            // before sign-in there is no header or footer
            Assert.DoesNotContain("Anchor/", player.Screen());

            // "Game start": the sign-in stand-in signs in, user/create, game/data; a new player is asked
            // to accept the terms, and the answer is kept. A fresh data folder
            // has none of the files the server's download list names (a stamp and an emblem atlas), so
            // the game asks to download them, the DownLoad scene fetches them, and its Next logs in to Home.
            Assert.True(player.Tap("GameCore/Main/Title/gameStartObject"));
            Assert.Equal(0, GameSaveManager.LoadInt("TermsOK", 0));
            Assert.True(player.Tap("GameCore/Main/WarningTerms/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal(1, GameSaveManager.LoadInt("TermsOK", 0));
            const string Warning = "GameCore/Main/WarningFit/MainPanel/Window/";
            Assert.Contains(Warning + "Title  \"Download\"", player.Screen());
            Assert.True(player.Tap(Warning + "Buttons/ButtonOK"));
            Assert.Equal("DownLoad", player.SceneName);
            Assert.Contains("GameCore/Main/DownLoad/_totalLabel  \"100.0%", player.Screen());
            // nor on the DownLoad scene, before login
            Assert.DoesNotContain("Anchor/", player.Screen());
            Assert.True(player.Tap("GameCore/Main/DownLoad/_nextBtn"));
            Assert.Equal("Home", player.SceneName);
            Assert.False(player.TimedOut);

            // The server stand-in's player (data/user.json, the tutorial done): "Player", level 1,
            // stamina 20. The header shows the name and the level; the stamina is the game's state
            // (its gauge is art the header prefab would hold).
            string screen = player.Screen();
            Assert.Matches("/playerName  (\\[tap\\]  )?\"Player\"", screen);
            Assert.Matches("/rankValue  \"1\"", screen);
            Assert.Equal("Player", UserModel.myUser.displayName);
            Assert.Equal(1, UserModel.myUser.level);
            Assert.Equal(20, UserModel.myUser.nowAp);
            Assert.Empty(player.Exceptions);
        }
    }
}
