using System.Linq;
using GamePlayerHost;
using Xunit;

// The engine stand-in (frame loop, scenes, objects, clocks) is one per process, so the tests that
// boot the player, or touch the engine in any way, must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the tests that boot the player share.</summary>
public static class PlayerHarness
{
    /// <summary>A first start on the title: "Game start", the terms (yes), then the download the server's
    /// list asks for (Warning_NewDownloadTitle: yes) and the DownLoad scene's Next. Ends on the scene after it (Home
    /// for a player past the tutorial). LaunchTests walks the same way step by step.</summary>
    public static void StartAndDownload(GamePlayer player)
    {
        Assert.True(player.Tap("GameCore/Main/Title/gameStartObject"));
        Assert.True(player.Tap("GameCore/Main/WarningTerms/MainPanel/Window/Buttons/ButtonOK"));
        Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
        Assert.Equal("DownLoad", player.SceneName);
        Assert.True(player.Tap("GameCore/Main/DownLoad/_nextBtn"));
    }

    /// <summary>A help window (FirstAccess) read to its end: its right arrow turns the pages until the last one shows
    /// the close button, whose tap closes it.</summary>
    public static void CloseHelp(GamePlayer player)
    {
        const string Help = "GameCore/Main/FirstAccess/";
        while (!player.Screen().Contains(Help + "_closeButton  [tap]"))
            Assert.True(player.Tap(Help + "arrowR"));
        Assert.True(player.Tap(Help + "_closeButton"));
    }

    /// <summary>A quiz battle's round begins: the first genre panel that can be tapped (battle: the battle screen's path, with
    /// its slash), tapped.</summary>
    public static void TapGenre(GamePlayer player, string battle)
    {
        string screen = player.Screen();
        var genre = Enumerable.Range(1, 4).Select(i => battle + "BattleGenreButton" + i + "/button").FirstOrDefault(p => screen.Contains(p + "  [tap]"));
        Assert.True(genre != null, screen);
        Assert.True(player.Tap(genre));
    }

    /// <summary>A player past the tutorial, booted and started on Home (disposed if it doesn't get there).</summary>
    public static GamePlayer ToHome(bool loginBonus = false)
    {
        var player = new GamePlayer();
        try
        {
            player.Boot(tutorialDone: true, loginBonus: loginBonus);
            StartAndDownload(player);
            Assert.Equal("Home", player.SceneName);
            return player;
        }
        catch
        {
            player.Dispose();
            throw;
        }
    }
}
