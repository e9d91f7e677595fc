using GamePlayerHost;
using Xunit;

/// <summary>
/// The launch job: boot the player in-process with the server stand-in (a fresh data folder), go
/// from the splash through the title to Home with the taps a person would use, and read Home.
/// </summary>
public class LaunchTests
{
    [Fact(Skip = "GameCore and the screens are not in the game build yet (the project does not compile as a whole)")]
    public void SplashTitleToHomeShowsThePlayer()
    {
        using (var player = new GamePlayer())
        {
            // Past the tutorial, with no login bonus or news windows on the way to Home.
            player.Boot(tutorialDone: true, loginBonus: false);
            Assert.Equal("Title", player.SceneName);
            Assert.False(player.TimedOut);

            Assert.True(player.Tap(TitleStart));
            Assert.Equal("Home", player.SceneName);
            Assert.False(player.TimedOut);

            // The server stand-in's player (data/user.json with the tutorial done): name "Player",
            // level 1, stamina 20.
            string screen = player.Screen();
            Assert.Contains("\"Player\"", screen);
            Assert.Matches(LevelLine, screen);
            Assert.Matches(StaminaLine, screen);
            Assert.Empty(player.Errors);
        }
    }

    const string TitleStart = "GameCore/Main/Title/gameStartObject";
    const string LevelLine = "\"(Lv\\.? ?)?1\"";
    const string StaminaLine = "\"20( ?/ ?\\d+)?\"";
}
