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
            // master unit 7 (rare 3, lv 1), sells for SELL_UNIT_MONEY_3 = 300.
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

    [Fact]
    public void ComposingFeedsAMaterialToTheBaseUnit()
    {
        using (var player = BootToUnitTop())
        {
            // Base: unit 1 (master 1, rare 1, lv 3, exp 0); material: unit 4 (master 7, rare 3, lv 1, element 2).
            // UserUnitModel.GetFusionExp: (floor(150 * 0.2) + FUSION_UNIT_EXP_3 300 + bonus 150) * 100% = 480 exp,
            // for 480 gold (COMPOSE_UNIT_CONSUME 100%): lv 3 -> 5 (needs 200 + 250), 30 exp over.
            Assert.True(player.Tap("GameCore/Main/UnitTop/ComposeButton"));
            Assert.True(player.Tap("GameCore/Main/FirstAccess/_closeButton"));
            const string list = "/topAnchorObject/ScrollPanel/Objects/0/";
            Assert.Contains("ComposeBasePageList" + list + "2/view/unitIcon  sprite:unit_1", player.Screen());
            Assert.True(player.Tap("GameCore/Main/ComposeBasePageList" + list + "2/view/buttonObj"));
            Assert.Equal("ComposeInfo", player.SceneName);
            Assert.True(player.Tap("GameCore/Main/ComposeInfo/view/grid/UnitFrame/buttonObj"));
            Assert.Equal("ComposeMaterialPageList", player.SceneName);
            Assert.Contains("ComposeMaterialPageList" + list + "0/view/unitIcon  sprite:unit_7", player.Screen());
            Assert.True(player.Tap("GameCore/Main/ComposeMaterialPageList" + list + "0/view/buttonObj"));
            Assert.True(player.Tap("GameCore/Main/ComposeMaterialPageList/decideBtn"));

            string info = player.Screen();
            Assert.Equal("ComposeInfo", player.SceneName);
            Assert.Contains("bottomDetail/expLabel  \"480\"", info);
            Assert.Contains("bottomDetail/goldConsumeLabel  \"480\"", info);
            Assert.Contains("view/Status/Row7/after  \"5\"", info);
            Assert.True(player.Tap("GameCore/Main/ComposeInfo/view/bottomDetail/buttonOk"));
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal("ComposeExecute", player.SceneName);
            // A tap on the animation skips it.
            Assert.True(player.Tap("GameCore/Main/ComposeExecute/_bgSprite"));
            Assert.Equal("ComposeResult", player.SceneName);
            Assert.Contains("view/Status/Row7/after  \"5\"", player.Screen());

            var unit = UserUnitModels.Instance.FindId(1);
            Assert.Equal(5, unit.lv);
            Assert.Equal(30, unit.exp);
            Assert.Null(UserUnitModels.Instance.FindId(4));
            Assert.Equal(3000 - 480, UserModel.myUser.money);
            var server = player.Server.UserData;
            Assert.Equal(2520, (int)server["user_status"]["game_money"]);
            Assert.Equal(3, server["user_unit"].AsArray().Count);
            Assert.DoesNotContain(player.Exceptions, e => !e.Contains("BannerActionEx"));
        }
    }
}
