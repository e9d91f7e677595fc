using GamePlayerHost;
using Xunit;

/// <summary>
/// The shop jobs (gacha, coin shop, trade shops, items), driven from Home with the taps a person
/// would use, and the rules they rest on (costs, prices, sale values).
/// </summary>
public class ShopTests
{
    const string Footer = "GameCore/Main/Home/FooterAnchor/footerPrefab/";

    static GamePlayer ToHome()
    {
        var player = new GamePlayer();
        player.Boot(tutorialDone: true, loginBonus: false);
        Assert.True(player.Tap("GameCore/Main/Title/gameStartObject"));
        Assert.Equal("Home", player.SceneName);
        return player;
    }

    [Fact]
    public void GachaDrawPaysItsCostAndShowsTheDrawnUnit()
    {
        using (var player = ToHome())
        {
            Assert.True(player.Tap(Footer + "block5"));
            Assert.Equal("GachaTop", player.SceneName);
            // The first visit explains the gacha; close it.
            Assert.True(player.Tap("GameCore/Main/FirstAccess/_closeButton"));
            // The hero gacha (data/info.json) draws once for 5 stones; the player has 50.
            string top = player.Screen();
            Assert.Contains("GameCore/Main/GachaTop/formAct/btnFree1/num  \"5\"", top);
            Assert.Equal(50, UserModel.myUser.freeStone);
            int units = UserUnitModels.Instance.List().Count;

            Assert.True(player.Tap("GameCore/Main/GachaTop/formAct/btnFree1/btn"));
            Assert.Contains("GameCore/Main/WarningFit/MainPanel/Window/Title  \"Hero Gacha\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal("GachaEx", player.SceneName);

            // Touch to start the draw, then skip it all.
            Assert.True(player.Tap("GameCore/Main/GachaEx/skip_animation"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/btnAllSkip/btn_skip"));
            string result = player.Screen();
            Assert.Contains("GameCore/Main/GachaNewResultEx/LabelCost  \"5\"", result);
            Assert.Contains("GameCore/Main/GachaNewResultEx/BtnBack  [tap]", result);

            // The drawn unit is the player's now, and its icon is on the result.
            Assert.Equal(45, UserModel.myUser.freeStone);
            var owned = UserUnitModels.Instance.List();
            Assert.Equal(units + 1, owned.Count);
            var drawn = owned[owned.Count - 1];
            Assert.Contains("GachaNewResultEx/UnitDoll0/UnitFrame/view/unitIcon  sprite:unit_" + drawn.masterUnitId, result);
            Assert.False(player.TimedOut);
        }
    }
    [Fact]
    public void TradeShopBuysAnApDrinkForGold()
    {
        using (var player = ToHome())
        {
            Assert.True(player.Tap(Footer + "block4"));
            Assert.Equal("CoinShopTop", player.SceneName);
            Assert.True(player.Tap("GameCore/Main/FirstAccess/_closeButton"));
            Assert.Contains("GameCore/Main/CoinShopTop/infoStoneAllLabel  \"50\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/CoinShopTop/itemShopBtn"));
            Assert.Equal("CoinShopTradeList", player.SceneName);

            // data/master.json: an AP drink (item 9) for 500 gold; the player has 3000 gold and 2 drinks.
            const string drink = "GameCore/Main/CoinShopTradeList/grid/ButtonTradeItem#2";
            Assert.Contains(drink + "/view/_goldLabel  \"500\"", player.Screen());
            Assert.Equal(3000, UserModel.myUser.money);
            Assert.Equal(2, UserItemModels.Instance.GetItemsCount(9));

            Assert.True(player.Tap(drink));
            Assert.Contains("Window/Detail  \"An AP drink for gold.", player.Screen());
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Title  \"CONFIRMATION\"", player.Screen());

            Assert.Equal(2500, UserModel.myUser.money);
            Assert.Equal(3, UserItemModels.Instance.GetItemsCount(9));
            Assert.False(player.TimedOut);
        }
    }
    [Fact]
    public void ItemSaleSellsTheSelectionForHalfItsPrice()
    {
        using (var player = ToHome())
        {
            Assert.True(player.Tap(Footer + "block3"));
            Assert.Equal("TownTop", player.SceneName);
            Assert.True(player.Tap("GameCore/Main/FirstAccess/_closeButton"));
            Assert.True(player.Tap("GameCore/Main/TownTop/btnSell"));
            Assert.Equal("ItemSellPage", player.SceneName);

            // 4 Iron Ore (data: sell 80) sell for 40 each.
            const string list = "GameCore/Main/ItemSellPage/topAnchorObject/ScrollPanel/Objects/";
            const string bottom = "GameCore/Main/ItemSellPage/bottomAnchorObject/BottomPanel/";
            Assert.Contains(list + "GoodsButton#4/view/nameLabel  \"Iron Ore\"", player.Screen());
            Assert.True(player.Tap(list + "GoodsButton#4"));
            Assert.Contains(bottom + "Window2/Count2  \"160\"", player.Screen());
            Assert.True(player.Tap(bottom + "Right"));
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));

            // The ore is gone from the list and the player has the gold the screen promised.
            string screen = player.Screen();
            Assert.DoesNotContain("\"Iron Ore\"", screen);
            Assert.Contains(bottom + "Window2/Count2  \"0\"", screen);
            Assert.Equal(0, UserItemModels.Instance.GetItemsCount(8));
            Assert.Equal(3000 + 160, UserModel.myUser.money);
            Assert.False(player.TimedOut);
        }
    }
    [Fact]
    public void TownWorkshopCraftsACharmFromIronOre()
    {
        using (var player = ToHome())
        {
            Assert.True(player.Tap(Footer + "block3"));
            Assert.True(player.Tap("GameCore/Main/FirstAccess/_closeButton"));
            Assert.Contains("GameCore/Main/TownTop/grid/1/Label  \"Workshop\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/TownTop/grid/1"));
            Assert.Equal("ComposeItemList", player.SceneName);

            // data/master.json: a Charm (item 12) from 2 Iron Ore (item 8) and 100 gold.
            const string charm = "GameCore/Main/ComposeItemList/topAnchorObject/ScrollPanel/Objects/ComposeItemButton/_view/";
            Assert.Contains(charm + "_nameLabel  \"Charm\"", player.Screen());
            Assert.True(player.Tap(charm + "button"));
            Assert.Contains("GameCore/Main/ComposeConfirm/_input  input:\"1\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/ComposeConfirm/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Title  \"CONFIRMATION\"", player.Screen());

            Assert.Equal(1, UserItemModels.Instance.GetItemsCount(12));
            Assert.Equal(2, UserItemModels.Instance.GetItemsCount(8));
            Assert.Equal(3000 - 100, UserModel.myUser.money);
            Assert.False(player.TimedOut);
        }
    }
}
