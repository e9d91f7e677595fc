using GamePlayerHost;
using Xunit;
using UnityEngine;

/// <summary>
/// The shop jobs (gacha, coin shop, trade shops, items), driven from Home with the taps a person
/// would use, and the rules they rest on (costs, prices, sale values).
/// </summary>
public class ShopTests
{
    const string Footer = "GameCore/Main/Home/FooterAnchor/Footer/";

    [Fact]
    public void GachaDrawPaysItsCostAndShowsTheDrawnUnit()
    {
        using (var player = PlayerHarness.ToHome())
        {
            Assert.True(player.Tap(Footer + "Block5"));
            Assert.Equal("GachaTop", player.SceneName);
            // The first visit explains the gacha; close it.
            PlayerHarness.CloseHelp(player);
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

            // Retry asks to draw again; answered YES, it draws a second time.
            Assert.True(player.Tap("GameCore/Main/GachaNewResultEx/BtnRetry"));
            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Title  \"Hero Gacha\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/skip_animation"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/btnAllSkip/btn_skip"));
            Assert.Equal(40, UserModel.myUser.freeStone);
            Assert.Equal(units + 2, UserUnitModels.Instance.List().Count);

            // A rare 4 unit gets a cut-in, drawn from its art (missing here: blank art). The previous banner, the
            // select gacha (data/info.json 4), draws the chosen Jay Bard (master 10, rare 4).
            Assert.True(player.Tap("GameCore/Main/GachaNewResultEx/BtnBack"));
            Assert.True(player.Tap("GameCore/Main/GachaTop/btnChangeRight"));
            Assert.True(player.Tap("GameCore/Main/GachaTop/formAct/btnFree1/btn"));
            Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
            Assert.True(player.Tap(SelectGoods + "ButtonItemIcon/button"));
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/skip_animation"));
            Assert.Contains("GameCore/Main/GachaEx/tmpSprite  sprite:unitfull_10", player.Screen());
            Assert.True(player.Tap("GameCore/Main/GachaEx/btnAllSkip/btn_skip"));
            Assert.Contains("GachaNewResultEx/UnitDoll0/UnitFrame/view/unitIcon  sprite:unit_10", player.Screen());
            // Back on the top, the banner drawn last is shown.
            Assert.True(player.Tap("GameCore/Main/GachaNewResultEx/BtnBack"));
            Assert.Contains("GameCore/Main/GachaTop/pointGrid/BannerPointer#3  sprite:slidericon_on", player.Screen());
            Assert.Empty(player.Exceptions);
            Assert.False(player.TimedOut);
        }
    }

    /// <summary>The hero gacha's sure-rare count (decision_multi_count 5, looping): a player four 10-draws in sees
    /// one more to go, and that 10-draw's last unit is the rarest goods, Jay Bard (master 10).</summary>
    [Fact]
    public void TheSureRareTenDrawGivesTheRarestUnit()
    {
        using (var player = new GamePlayer())
        {
            player.Boot(tutorialDone: true, loginBonus: false);
            player.Server.UserData["user_gacha"] = System.Text.Json.Nodes.JsonNode.Parse(
                "[{\"info_gacha_id\": 1, \"count\": 4, \"free_count\": 0, \"pay_count\": 0, \"multi_count\": 4, \"draw_date\": \"\"}]");
            PlayerHarness.StartAndDownload(player);
            Assert.True(player.Tap(Footer + "Block5"));
            PlayerHarness.CloseHelp(player);
            Assert.Contains("formAct/free10CountRow/free10Count  \"A rare hero in 1 more 10-draws.\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/GachaTop/formAct/btnFree10/btn"));
            Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/skip_animation"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/btnAllSkip/btn_skip"));
            var owned = UserUnitModels.Instance.List();
            Assert.Equal(10, owned[owned.Count - 1].masterUnitId);
            Assert.Empty(player.Exceptions);
        }
    }

    const string SelectGoods = "GameCore/Main/GachaSelectList/topAnchorObject/ScrollPanel/Objects/";

    [Fact]
    public void SelectGachaDrawsTheChosenGoodsAndGivesItsBonus()
    {
        using (var player = PlayerHarness.ToHome())
        {
            Assert.True(player.Tap(Footer + "Block5"));
            PlayerHarness.CloseHelp(player);
            // The previous banner is the select gacha (data/info.json 4): a draw for 5 stones lists its goods.
            Assert.True(player.Tap("GameCore/Main/GachaTop/btnChangeRight"));
            Assert.True(player.Tap("GameCore/Main/GachaTop/formAct/btnFree1/btn"));
            Assert.Contains("Window/Title  \"Select Gacha\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal("GachaSelectList", player.SceneName);

            // data/gacha.json: Jay Bard (unit 10) or a Leather Shield (item 4); the shield is chosen.
            Assert.Contains(SelectGoods + "ButtonItemIcon#2/icon  sprite:4", player.Screen());
            Assert.True(player.Tap(SelectGoods + "ButtonItemIcon#2/button"));
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/skip_animation"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/btnAllSkip/btn_skip"));

            // The shield is drawn, and the gacha's bonus (bonus_reward_list_json: a Potion) shows in its window.
            string result = player.Screen();
            Assert.Contains("GachaNewResultEx/ItemIcon0/ButtonItemIcon/icon  sprite:4", result);
            Assert.Contains("GameCore/Main/GachaExtraWindow/icon  sprite:1", result);
            Assert.Equal(1, UserItemModels.Instance.GetItemsCount(4));
            Assert.Equal(3 + 1, UserItemModels.Instance.GetItemsCount(1));
            Assert.Equal(45, UserModel.myUser.freeStone);
            Assert.True(player.Tap("GameCore/Main/GachaExtraWindow/MainPanel/Window/Buttons/ButtonNG"));
            Assert.True(player.Tap("GameCore/Main/GachaNewResultEx/BtnBack"));
            Assert.Contains("GameCore/Main/GachaTop/pointGrid/BannerPointer#3  sprite:slidericon_on", player.Screen());
            Assert.Empty(player.Exceptions);
        }
    }
    [Fact]
    public void NextBannerDrawsAnItemForGold()
    {
        using (var player = PlayerHarness.ToHome())
        {
            Assert.True(player.Tap(Footer + "Block5"));
            PlayerHarness.CloseHelp(player);
            // The next banner is the item gacha: one draw for 300 gold.
            Assert.True(player.Tap("GameCore/Main/GachaTop/btnChangeLeft"));
            Assert.Contains("GameCore/Main/GachaTop/formAct/btnFree1/num  \"300\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/GachaTop/formAct/btnFree1/btn"));
            Assert.Contains("Window/Title  \"Item Gacha\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/skip_animation"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/btnAllSkip/btn_skip"));

            // The drawn item's icon is on the result, and the player holds one more of it.
            var match = System.Text.RegularExpressions.Regex.Match(player.Screen(), "GachaNewResultEx/ItemIcon0/ButtonItemIcon/icon  sprite:(\\d+)");
            Assert.True(match.Success);
            int item = int.Parse(match.Groups[1].Value);
            Assert.Contains(item, new[] { 1, 4, 11, 12 });
            int before = new System.Collections.Generic.Dictionary<int, int> { { 1, 3 }, { 4, 0 }, { 11, 0 }, { 12, 0 } }[item];
            Assert.Equal(before + 1, UserItemModels.Instance.GetItemsCount(item));
            Assert.Equal(3000 - 300, UserModel.myUser.money);
            Assert.False(player.TimedOut);
        }
    }

    [Fact]
    public void TicketGachaTakesATicket()
    {
        using (var player = PlayerHarness.ToHome())
        {
            Assert.True(player.Tap(Footer + "Block5"));
            PlayerHarness.CloseHelp(player);
            Assert.True(player.Tap("GameCore/Main/GachaTop/btnChangeTicket"));
            Assert.Equal("GachaTopTicket", player.SceneName);

            // data: the ticket gacha takes one Gacha Ticket (item 13); the player holds one.
            const string form = "GameCore/Main/GachaTopTicket/grid/GachaFormTicket/";
            string top = player.Screen();
            Assert.Contains(form + "name  \"Ticket Gacha\"", top);
            Assert.Contains(form + "nowNum  \"1\"", top);
            int units = UserUnitModels.Instance.List().Count;
            Assert.True(player.Tap(form + "btn1/btn"));
            Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/skip_animation"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/btnAllSkip/btn_skip"));

            string result = player.Screen();
            Assert.Contains("GameCore/Main/GachaNewResultEx/LabelHaveTicket  \"0\"", result);
            Assert.Equal(0, UserItemModels.Instance.GetItemsCount(13));
            Assert.Equal(units + 1, UserUnitModels.Instance.List().Count);
            Assert.False(player.TimedOut);
        }
    }

    [Fact]
    public void TradeShopBuysAnApDrinkForGold()
    {
        using (var player = PlayerHarness.ToHome())
        {
            Assert.True(player.Tap(Footer + "Block4"));
            Assert.Equal("CoinShopTop", player.SceneName);
            PlayerHarness.CloseHelp(player);
            Assert.Contains("GameCore/Main/CoinShopTop/infoStoneAllLabel  \"50\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/CoinShopTop/itemShopBtn"));
            Assert.Equal("CoinShopTradeList", player.SceneName);
            // the first tab's mark is the player's stone count
            Assert.Contains("GameCore/Main/CoinShopTradeList/stone/itemNum  \"50\"", player.Screen());

            // data/master.json: an AP drink (item 9) for 500 gold; the player has 3000 gold and 2 drinks.
            const string drink = "GameCore/Main/CoinShopTradeList/grid/ButtonTradeItem#2";
            Assert.Contains(drink + "/view/_goldLabel  \"500\"", player.Screen());
            Assert.Equal(3000, UserModel.myUser.money);
            Assert.Equal(2, UserItemModels.Instance.GetItemsCount(9));

            Assert.True(player.Tap(drink));
            Assert.Contains("Window/Detail  \"An AP drink for gold.", player.Screen());
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Title  \"Confirm\"", player.Screen());

            Assert.Equal(2500, UserModel.myUser.money);
            Assert.Equal(3, UserItemModels.Instance.GetItemsCount(9));
            Assert.False(player.TimedOut);
        }
    }
    [Fact]
    public void CrystalsOfASoldUnitBuyTheCrystalShopsGoods()
    {
        using (var player = PlayerHarness.ToHome())
        {
            // The first unit outside the party, master unit 7 (crystal 3, no power-ups), sells for 3 crystals.
            Assert.True(player.Tap("GameCore/Main/Home/FooterAnchor/Footer/Block2"));
            PlayerHarness.CloseHelp(player);
            Assert.True(player.Tap("GameCore/Main/UnitTop/UnitSellButton"));
            Assert.True(player.Tap("GameCore/Main/UnitSellPageList/topAnchorObject/ScrollPanel/Objects/0/0/view/buttonObj"));
            // the chosen unit wears the selection badge
            Assert.Contains("batch UISprite", player.Tree("GameCore/Main/UnitSellPageList/topAnchorObject/ScrollPanel/Objects/0/0"));
            Assert.True(player.Tap("GameCore/Main/UnitSellPageList/sellBtn"));
            Assert.Contains("UnitSellWindow/crystalCount  \"3\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/UnitSellWindow/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal(3, UserModel.myUser.UserStatus.crystal);

            // The trade shop's third tab: data/master.json's power stone (item 7) for 2 crystals.
            Assert.True(player.Tap("GameCore/Main/UnitSellPageList/Footer/Footer/Block4"));
            PlayerHarness.CloseHelp(player);
            Assert.True(player.Tap("GameCore/Main/CoinShopTop/itemShopBtn"));
            Assert.True(player.Tap("GameCore/Main/CoinShopTradeList/tab3"));
            const string stone = "GameCore/Main/CoinShopTradeList/grid/ButtonTradeItem";
            string screen = player.Screen();
            Assert.Contains(stone + "/view/_nameLabel  \"A power stone for crystals.\"", screen);
            Assert.Contains(stone + "/view/_goldLabel  \"2\"", screen);
            Assert.Contains("CoinShopTradeList/sell/itemNum  \"3\"", screen);
            Assert.DoesNotContain(stone + "#2", screen);
            int stones = UserItemModels.Instance.GetItemsCount(7);
            Assert.True(player.Tap(stone));
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal(1, UserModel.myUser.UserStatus.crystal);
            Assert.Equal(1, (int)player.Server.UserData["user_status"]["crystal"]);
            Assert.Equal(stones + 1, UserItemModels.Instance.GetItemsCount(7));
            Assert.False(player.TimedOut);
            Assert.Empty(player.Exceptions);
        }
    }
    [Fact]
    public void ItemListShowsWhatThePlayerHoldsAndItsDetail()
    {
        using (var player = PlayerHarness.ToHome())
        {
            Assert.True(player.Tap(Footer + "Block3"));
            PlayerHarness.CloseHelp(player);
            Assert.True(player.Tap("GameCore/Main/TownTop/btnHave"));
            Assert.Equal("ItemHavePage", player.SceneName);

            // data/user.json's items, by master id, with their counts.
            const string list = "GameCore/Main/ItemHavePage/topAnchorObject/ScrollPanel/Objects/";
            string screen = player.Screen();
            Assert.Contains(list + "GoodsButton/view/nameLabel  \"Potion\"", screen);
            Assert.Contains(list + "GoodsButton/view/countLabel  \"×3\"", screen);
            Assert.Contains(list + "GoodsButton#4/view/nameLabel  \"Iron Ore\"", screen);
            Assert.Contains(list + "GoodsButton#4/view/countLabel  \"×4\"", screen);
            Assert.Contains(list + "GoodsButton#5/view/nameLabel  \"AP Drink\"", screen);

            Assert.True(player.Tap(list + "GoodsButton#5"));
            screen = player.Screen();
            Assert.Contains("GameCore/Main/ItemDetail/itemName  \"AP Drink\"", screen);
            Assert.Contains("GameCore/Main/ItemDetail/itemDetail  \"Restores AP.\"", screen);
            Assert.False(player.TimedOut);
        }
    }

    [Fact]
    public void ItemSaleSellsTheSelectionForHalfItsPrice()
    {
        using (var player = PlayerHarness.ToHome())
        {
            Assert.True(player.Tap(Footer + "Block3"));
            Assert.Equal("TownTop", player.SceneName);
            PlayerHarness.CloseHelp(player);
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
        using (var player = PlayerHarness.ToHome())
        {
            Assert.True(player.Tap(Footer + "Block3"));
            PlayerHarness.CloseHelp(player);
            Assert.Contains("GameCore/Main/TownTop/grid/1/Label  \"Workshop\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/TownTop/grid/1"));
            Assert.Equal("ComposeItemList", player.SceneName);

            // data/master.json: a Charm (item 12) from 2 Iron Ore (item 8) and 100 gold.
            const string charm = "GameCore/Main/ComposeItemList/topAnchorObject/ScrollPanel/Objects/ComposeItemButton/_view/";
            Assert.Contains(charm + "_nameLabel  \"Charm\"", player.Screen());
            Assert.True(player.Tap(charm + "button"));
            // The confirm lists the material (its name and icon) and, after it, the gold.
            string confirm = player.Screen();
            Assert.Contains("GameCore/Main/ComposeConfirm/_input  input:\"1\"", confirm);
            Assert.Contains("ComposeConfirm/Materials/Material1/_nameLabel  \"Iron Ore\"", confirm);
            Assert.Contains("ComposeConfirm/Materials/Material1/_itemIconPos/ButtonItemIcon/icon  sprite:8", confirm);
            Assert.Contains("ComposeConfirm/Materials/Material2/_nameLabel  \"Gold\"", confirm);
            Assert.True(player.Tap("GameCore/Main/ComposeConfirm/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Title  \"Confirm\"", player.Screen());

            Assert.Equal(1, UserItemModels.Instance.GetItemsCount(12));
            Assert.Equal(2, UserItemModels.Instance.GetItemsCount(8));
            Assert.Equal(3000 - 100, UserModel.myUser.money);
            Assert.False(player.TimedOut);
        }
    }
    [Fact]
    public void StonePurchaseStaysUnpaidAndGivesNothing()
    {
        using (var player = PlayerHarness.ToHome())
        {
            // One draw leaves 45 stones: too few for ten draws (50), so the gacha offers the stone shop.
            Assert.True(player.Tap(Footer + "Block5"));
            PlayerHarness.CloseHelp(player);
            Assert.True(player.Tap("GameCore/Main/GachaTop/formAct/btnFree1/btn"));
            Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/skip_animation"));
            Assert.True(player.Tap("GameCore/Main/GachaEx/btnAllSkip/btn_skip"));
            Assert.True(player.Tap("GameCore/Main/GachaNewResultEx/BtnBack"));
            Assert.Equal(45, UserModel.myUser.totalStone);
            Assert.True(player.Tap("GameCore/Main/GachaTop/formAct/btnFree10/btn"));
            Assert.Contains("Window/Detail  \"Not enough Stones. Get more?\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));

            // The stone shop (data/master.json master_stone): buy 5 stones.
            const string five = "GameCore/Main/ShopWindow/grid/ButtonCoinShop#2";
            Assert.Contains(five + "/nameLabel  \"5 Stones\"", player.Screen());
            Assert.True(player.Tap(five));
            Assert.Contains("GameCore/Main/CoinShopConfirmWindow/nameLabel  \"5 Stones\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/CoinShopConfirmWindow/MainPanel/Window/Buttons/ButtonOK"));

            // The billing stand-in answers unpaid: the game tells the purchase failed and gives nothing.
            string screen = player.Screen();
            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Title  \"Purchase Error\"", screen);
            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Detail  \"The purchase was not completed.\"", screen);
            Assert.Equal(45, UserModel.myUser.totalStone);
            Assert.Equal(0, UserModel.myUser.payStone);
            Assert.False(player.TimedOut);
        }
    }

    [Fact]
    public void APackageGivesItsDaysReward()
    {
        using (var player = PlayerHarness.ToHome())
        {
            // Billing stays unpaid, so the test itself gives the player a bought Starter Pack (master_package 1,
            // three days from today; day 1: 5 stones) and 150 stones paid in all.
            player.Server.UserData["user_package"].AsArray().Add(System.Text.Json.Nodes.JsonNode.Parse(
                "{\"id\": 1, \"master_package_id\": 1, \"extension_count\": 0, \"start_receive_date\": \"2026-01-01 00:00:00\", \"last_receive_date\": \"\", \"status\": 1}"));
            player.Server.UserData["user_status"]["total_pay_stone"] = 150;
            Assert.True(player.Tap(Footer + "Block4"));
            PlayerHarness.CloseHelp(player);
            // The shop's first banner (info_home_banner 2, ShopPackage) opens the packages.
            Assert.True(player.Tap("GameCore/Main/CoinShopTop"));
            Assert.Contains("GameCore/Main/CoinShopPackageWindow/allReceiveBtn  [tap]", player.Screen());
            // the bought package's card offers no buy again: its follow-on block is hidden
            Assert.DoesNotContain("nextBuyButton", player.Screen());
            Assert.True(player.Tap("GameCore/Main/CoinShopPackageWindow/allReceiveBtn"));
            Assert.Contains("Window/Title  \"Package Reward\"", player.Screen());
            Assert.Equal(55, UserModel.myUser.freeStone);
            Assert.Equal("2026-01-01 12:00:00", (string)player.Server.UserData["user_package"][0]["last_receive_date"]);

            // Today's reward is taken: the window offers no more.
            Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
            Assert.True(player.Tap("GameCore/Main/CoinShopTop"));
            Assert.Contains("GameCore/Main/CoinShopPackageWindow/allReceiveLabel  \"Claimed\"", player.Screen());

            // The next banner (Vip) shows the player's payment bonus tier (master_payment_bonus: VIP 2 from 100
            // paid stones) with its bonuses, rows of 0 hidden, and the stones still needed for VIP 3 (300).
            Assert.True(player.Tap("GameCore/Main/CoinShopPackageWindow/MainPanel/Window/Buttons/ButtonNG"));
            Assert.True(player.Tap("GameCore/Main/CoinShopTop/_BtnRightArrow"));
            Assert.True(player.Tap("GameCore/Main/CoinShopTop"));
            const string bonus = "GameCore/Main/CoinShopPaymentBonusWindow/";
            string window = player.Screen();
            Assert.Contains(bonus + "nowRankName  \"VIP 2\"", window);
            Assert.Contains(bonus + "nextRankLabel  \"150\"", window);
            Assert.Contains(bonus + "Bonus1/value  \"110%\"", window);
            Assert.Contains(bonus + "Bonus2/value  \"105%\"", window);
            Assert.DoesNotContain(bonus + "Bonus3/value", window);
            Assert.Contains(bonus + "Bonus6/value  \"2\"", window);
            Assert.Contains(bonus + "Bonus7/value  \"1\"", window);
            Assert.Empty(player.Exceptions);
        }
    }

    [Fact]
    public void TheRewardVideoGivesStonesOnceInItsWaitTime()
    {
        using (var player = PlayerHarness.ToHome())
        {
            // Home offers the video (master_define NEND_VIDEO_AD_*); watched through, it gives 5 stones
            // (server.json video_ad_stone).
            Assert.Contains("GameCore/Main/MoviePopUpWindow/MainPanel/Window/Detail  \"Watch a video for stones.\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/MoviePopUpWindow/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Contains("Window/Title  \"Video Reward\"", player.Screen());
            Assert.Equal(55, UserModel.myUser.freeStone);

            // Within NEND_VIDEO_AD_WAIT_TIME (an hour) the shop's video banner (its third) tells the time to wait.
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.True(player.Tap(Footer + "Block4"));
            PlayerHarness.CloseHelp(player);
            Assert.True(player.Tap("GameCore/Main/CoinShopTop/_BtnRightArrow"));
            Assert.True(player.Tap("GameCore/Main/CoinShopTop/_BtnRightArrow"));
            Assert.True(player.Tap("GameCore/Main/CoinShopTop"));
            Assert.Contains("Window/Detail  \"You can watch the next video in ", player.Screen());
            Assert.Equal(55, UserModel.myUser.freeStone);
            Assert.Equal(55, (int)player.Server.UserData["user_status"]["free_stone"]);
            Assert.Empty(player.Exceptions);
        }
    }

    [Fact]
    public void AnApDrinkRestoresApWhenADungeonAsksForMore()
    {
        // The server's seed with the player out of AP (a copy of its data, now_ap 0).
        string seed = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "shop-seed-" + System.Guid.NewGuid().ToString("N"));
        System.IO.Directory.CreateDirectory(seed);
        try
        {
            string data = System.IO.Path.Combine(System.AppContext.BaseDirectory, "GameServerData");
            foreach (var file in System.IO.Directory.GetFiles(data)) System.IO.File.Copy(file, System.IO.Path.Combine(seed, System.IO.Path.GetFileName(file)));
            string user = System.IO.Path.Combine(seed, "user.json");
            System.IO.File.WriteAllText(user, System.IO.File.ReadAllText(user).Replace("\"now_ap\": 20", "\"now_ap\": 0"));

            using (var player = new GamePlayer())
            {
                player.Boot(tutorialDone: true, loginBonus: false, serverDataDir: seed);
                Assert.True(player.Tap("GameCore/Main/Title/gameStartObject"));
                Assert.True(player.Tap("GameCore/Main/WarningTerms/MainPanel/Window/Buttons/ButtonOK"));
                Assert.Equal(0, UserModel.myUser.nowAp);
                Assert.True(player.Tap("GameCore/Main/Home/FooterAnchor/Footer/Block7"));
                Assert.True(player.Tap("GameCore/Main/WorldList/_view/_scrollObjects/ButtonWorld"));
                Assert.True(player.Tap("GameCore/Main/DungeonList/_view/_scrollObjects/ButtonDungeon"));

                // The dungeon costs 1 AP: the recovery window offers the AP drink (item 9, 2 held).
                Assert.Contains("GameCore/Main/RecoveryAp/MainPanel/Window/Buttons/ButtonOK  [tap]", player.Screen());
                Assert.True(player.Tap("GameCore/Main/RecoveryAp/MainPanel/Window/Buttons/ButtonOK"));
                Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Detail  \"AP was restored.\"", player.Screen());
                Assert.Equal(1, UserItemModels.Instance.GetItemsCount(9));
                Assert.True(UserModel.myUser.nowAp >= 1);
                Assert.False(player.TimedOut);
            }
        }
        finally
        {
            try { System.IO.Directory.Delete(seed, true); } catch (System.IO.IOException) { }
        }
    }

    // ---- the rules the jobs rest on ----

    static string Date(System.DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss");

    static void SetStones(int free, int pay)
    {
        UserModel.myUser.SetUserStatus(new JsonObject("{\"free_stone\": " + free + ", \"pay_stone\": " + pay + ", \"game_money\": 0, \"level\": 1}").GetDictionary());
    }

    static InfoGachaModel Gacha(int id, string fields)
    {
        return new InfoGachaModel(new JsonObject("{\"id\": " + id + ", \"consume_reward_type\": 3, \"consume_reward_id\": 1, \"consume_reward_value\": 5, "
            + "\"start_date\": \"2020-01-01 00:00:00\", \"end_date\": \"2099-12-31 23:59:59\", " + fields + "}").GetDictionary());
    }

    [Fact]
    public void GachaCostsAndTheirChecks()
    {
        UserGachaModels.Instance.Set(new JsonObject("[]"));
        SetStones(40, 0);

        // A stone gacha: one draw costs 5, ten draws 50; 40 stones pay for one and not for ten.
        var stones = Gacha(901, "\"is_multi\": 1");
        Assert.Equal(5, stones.ConsumeSingle.value);
        Assert.Equal(50, stones.ConsumeMulti.value);
        Assert.True(stones.ConsumeSingle.CheckConsume());
        Assert.False(stones.ConsumeMulti.CheckConsume());
        Assert.False(stones.ConsumeSingle.IsFree || stones.ConsumeSingle.IsPay);
        Assert.Null(Gacha(902, "\"is_multi\": 0").ConsumeMulti);

        // A daily free draw costs nothing until today's free draws are used up.
        var free = Gacha(903, "\"free_count\": 1");
        Assert.True(free.ConsumeSingle.IsFree);
        Assert.Equal(0, free.ConsumeSingle.value);
        Assert.True(free.ConsumeSingle.CheckConsume());
        UserGachaModels.Instance.Set(new JsonObject("[{\"id\": 1, \"info_gacha_id\": 903, \"count\": 1, \"free_count\": 1, \"pay_count\": 1, "
            + "\"draw_date\": \"" + Date(XDate.NowDate) + "\"}, {\"id\": 2, \"info_gacha_id\": 904, \"count\": 1, \"pay_count\": 1, \"draw_date\": \"" + Date(XDate.NowDate) + "\"}]"));
        Assert.False(free.ConsumeSingle.IsFree);
        Assert.Equal(5, free.ConsumeSingle.value);

        // A paid draw takes paid stones only, and only pay_count times a day.
        var paid = Gacha(904, "\"pay_count\": 2, \"consume_pay_stone\": 30");
        Assert.True(paid.ConsumePay.IsPay);
        Assert.Equal(30, paid.ConsumePay.value);
        Assert.False(paid.ConsumePay.CheckConsume());
        SetStones(0, 30);
        Assert.True(paid.ConsumePay.CheckConsume());
        Assert.True(paid.ConsumePay.IsBtnEnabled);
        var once = Gacha(904, "\"pay_count\": 1, \"consume_pay_stone\": 30");
        Assert.False(once.ConsumePay.CheckConsume());
        Assert.False(once.ConsumePay.IsBtnEnabled);

        // A capped gacha is open until the player's draws reach its count.
        Assert.True(Gacha(905, "\"count\": 1").IsOpen);
        Assert.False(Gacha(903, "\"count\": 1").IsOpen);
        UserGachaModels.Instance.Set(new JsonObject("[]"));
    }

    [Fact]
    public void TradeShopLimitsResetWithTheirPeriod()
    {
        MasterItemShopModels.Instance.Set(new JsonObject("[{\"id\": 1, \"count\": 0, \"period_type\": 0, \"consume_reward_type\": 2, \"consume_reward_id\": 1, \"consume_reward_value\": 500},"
            + "{\"id\": 2, \"count\": 5, \"period_type\": 1, \"consume_reward_type\": 8, \"consume_reward_id\": 1, \"consume_reward_value\": 10},"
            + "{\"id\": 3, \"count\": 1, \"period_type\": 2}]"));
        var unlimited = MasterItemShopModels.Instance.Find(x => x.id == 1);
        var daily = MasterItemShopModels.Instance.Find(x => x.id == 2);
        var monthly = MasterItemShopModels.Instance.Find(x => x.id == 3);
        Assert.Equal(500, unlimited.consumeReward.value);

        // Nothing bought yet: every goods can be bought.
        UserItemShopModels.Instance.Set(new JsonObject("[]"));
        Assert.True(unlimited.CheckEnableSell && daily.CheckEnableSell && monthly.CheckEnableSell);

        // 5 of 5 bought today: the daily goods is sold out, the unlimited one never is.
        var now = XDate.NowDate;
        UserItemShopModels.Instance.Set(new JsonObject("[{\"id\": 7, \"master_item_shop_id\": 2, \"count\": 5, \"lastdate\": \"" + Date(now) + "\"},"
            + "{\"id\": 8, \"master_item_shop_id\": 1, \"count\": 99, \"lastdate\": \"" + Date(now) + "\"},"
            + "{\"id\": 9, \"master_item_shop_id\": 3, \"count\": 1, \"lastdate\": \"" + Date(now.AddMonths(-1)) + "\"}]"));
        Assert.False(daily.CheckEnableSell);
        Assert.True(unlimited.CheckEnableSell);
        // Bought last month: the monthly limit has started again.
        Assert.True(monthly.CheckEnableSell);

        // 4 of 5 bought today, or 5 bought yesterday: one more can be bought.
        UserItemShopModels.Instance.Set(new JsonObject("[{\"id\": 7, \"master_item_shop_id\": 2, \"count\": 4, \"lastdate\": \"" + Date(now) + "\"}]"));
        Assert.True(daily.CheckEnableSell);
        UserItemShopModels.Instance.Set(new JsonObject("[{\"id\": 7, \"master_item_shop_id\": 2, \"count\": 5, \"lastdate\": \"" + Date(now.AddDays(-1)) + "\"}]"));
        Assert.True(daily.CheckEnableSell);
        UserItemShopModels.Instance.Set(new JsonObject("[]"));
    }

    [Fact]
    public void ItemSaleValuesAreHalfThePriceAndForbiddenItemsStay()
    {
        MasterItemModels.Instance.Set(new JsonObject("[{\"id\": 1, \"name\": \"A\", \"sell\": 101}, {\"id\": 2, \"name\": \"B\", \"sell\": 80}, {\"id\": 3, \"name\": \"Key\", \"sell\": 0}]"));
        UserItemModels.Instance.Set(new JsonObject("[{\"id\": 11, \"master_item_id\": 2, \"count\": 4}, {\"id\": 10, \"master_item_id\": 1, \"count\": 3},"
            + "{\"id\": 12, \"master_item_id\": 3, \"count\": 1}, {\"id\": 13, \"master_item_id\": 2, \"count\": 0}]"));

        // Held, sellable items only, by master id: the key item (no price) and the empty stack stay out.
        var sellable = UserItemModels.Instance.GetSellList();
        Assert.Equal(new[] { 10, 11 }, sellable.ConvertAll(x => x.id).ToArray());

        // Each piece sells for half its price, rounded down: 50 * 3 + 40 * 4.
        var page = new GameObject("ItemSellPage").AddComponent<BaseTownPageAction>();
        page.selects.AddRange(sellable);
        Assert.Equal(310, page.totalSell);
        UnityEngine.Headless.Engine.Reset();
    }
}
