using GamePlayerHost;
using Xunit;

/// <summary>
/// The units group, reached from Home's footer: the unit list, a unit's detail, the sale, compose,
/// evolution, favourite, party edit and the book; then the rules they rest on (sorting, costs, sale price).
/// </summary>
public class UnitsTests
{
    const string Footer = "GameCore/Main/Home/FooterAnchor/footerPrefab/block2";

    /// <summary>Home -> the unit tab (its first-visit help closed): the unit top screen.</summary>
    static GamePlayer BootToUnitTop()
    {
        var player = new GamePlayer();
        player.Boot(tutorialDone: true, loginBonus: false);
        Assert.True(player.Tap("GameCore/Main/Title/gameStartObject"));
        Assert.True(player.Tap(Footer));
        Assert.Equal("UnitTop", player.SceneName);
        Assert.True(player.Tap("GameCore/Main/FirstAccess/_closeButton"));
        return player;
    }

    [Fact]
    public void SellingAUnitRemovesItAndAddsGold()
    {
        using (var player = BootToUnitTop())
        {
            // The server's player holds 4 units (3 in party 1) and 3000 gold; the unit outside the party,
            // Master unit 7 (rare 2, lv 1), sells for SELL_UNIT_MONEY_2 = 300.
            Assert.True(player.Tap("GameCore/Main/UnitTop/UnitSellButton"));
            Assert.Equal("UnitSellPageList", player.SceneName);
            const string first = "GameCore/Main/UnitSellPageList/topAnchorObject/ScrollPanel/Objects/0/0/view/";
            Assert.Contains(first + "unitIcon  sprite:unit_7", player.Screen());
            Assert.True(player.Tap(first + "buttonObj"));
            Assert.Contains("UnitSellPageList/text2Label  \"300\"", player.Screen());

            Assert.True(player.Tap("GameCore/Main/UnitSellPageList/sellBtn"));
            string window = player.Screen();
            Assert.Contains("UnitSellWindow/goldNum  \"300\"", window);
            Assert.Contains("UnitSellWindow/grid/UnitFrame/unitIcon  sprite:unit_7", window);
            Assert.True(player.Tap("GameCore/Main/UnitSellWindow/MainPanel/Window/Buttons/ButtonOK"));

            string screen = player.Screen();
            Assert.Equal("UnitSellPageList", player.SceneName);
            Assert.Contains("UnitSellPageList/text3Label  \"3300\"", screen);
            Assert.DoesNotContain("sprite:unit_7", screen);
            Assert.Equal(3300, UserModel.myUser.money);
            Assert.Null(UserUnitModels.Instance.FindId(4));
            Assert.Equal(3, UserUnitModels.Instance.GetAllUnits().Count);
            Assert.Equal(3300, (int)player.Server.UserData["user_status"]["game_money"]);
            Assert.DoesNotContain(player.Server.UserData["user_unit"].AsArray(), u => (int)u["id"] == 4);
            Assert.DoesNotContain(player.Exceptions, e => !e.Contains("BannerActionEx"));
        }
    }
}
