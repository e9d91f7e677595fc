using System.Linq;
using System.IO;
using GamePlayerHost;
using Xunit;

/// <summary>
/// The units group, reached from Home's footer: the unit list and its sort, a unit's detail and its lock,
/// the sale, compose, evolution, limit break, party edit, party equipment and the book; then the rules they
/// rest on (sale price, compose exp and levels, list sorting and filters, party equipment limits).
/// </summary>
public class UnitsTests
{
    const string Footer = "GameCore/Main/Home/FooterAnchor/Footer/Block2";

    /// <summary>Home -> the unit tab (its first-visit help closed): the unit top screen. serverData: the
    /// server stand-in's seed data, or null for its own.</summary>
    static GamePlayer BootToUnitTop(string serverData = null)
    {
        var player = new GamePlayer();
        player.Boot(tutorialDone: true, loginBonus: false, serverDataDir: serverData);
        PlayerHarness.StartAndDownload(player);
        Assert.True(player.Tap(Footer));
        Assert.Equal("UnitTop", player.SceneName);
        PlayerHarness.CloseHelp(player);
        return player;
    }

    [Fact]
    public void TheUnitListSortsAndADetailLocksItsUnit()
    {
        using (var player = BootToUnitTop())
        {
            const string list = "GameCore/Main/UnitPageList/topAnchorObject/ScrollPanel/Objects/0/";
            Assert.True(player.Tap("GameCore/Main/UnitTop/UnitAllListButton"));
            Assert.Equal("UnitPageList", player.SceneName);
            // Rarity first (the default sort, largest first): masters 7 (rare 3), 5 (rare 2), then 1 (lv 20), 1 (lv 3) and 3 (lv 2).
            Assert.Equal(new[] { 7, 5, 1, 1, 3 }, Icons(player.Screen(), list));
            // A level label reads its unit's level through the text table.
            Assert.Contains(list + "2/view/levelLabel  \"Lv.20\"", player.Screen());

            // The header's sort: by level, lowest first; ties go by rarity, lowest first.
            Assert.True(player.Tap("GameCore/Main/UnitPageList/HeaderAnchor/headerPrefab/sortButton"));
            Assert.True(player.Tap("GameCore/Main/SortWindow/Sorts/Sort1"));
            Assert.True(player.Tap("GameCore/Main/SortWindow/Order/Low"));
            Assert.True(player.Tap("GameCore/Main/SortWindow/MainPanel/Window/Buttons/ButtonOK"));
            Assert.DoesNotContain("SortWindow", player.Screen());
            Assert.Equal(new[] { 5, 7, 3, 1, 1 }, Icons(player.Screen(), list));
            Assert.Equal(1, UserModel.myUser.GetSortForUnit("list_unit"));
            Assert.Equal(1, UserModel.myUser.GetSortForUnitOrder("list_unit"));

            // The second unit (user unit 4, master 7): its detail, and the header's lock.
            Assert.True(player.Tap(list + "1/view/buttonObj"));
            const string header = "GameCore/Main/UnitDetailNew/HeaderAnchor/headerPrefab/";
            string detail = player.Screen();
            Assert.Contains("UnitDetailNew/unitSprite  sprite:unitfull_7", detail);
            Assert.Contains(header + "Lock/Sprite  [tap]  sprite:unit_lock_off", detail);
            // It opens on its first tab; the second tab shows its own rows only.
            Assert.Contains("/unitSkillName  \"Water Answer\"", detail);
            Assert.DoesNotContain("/unitDetail  \"A brave goat guard.\"", detail);
            Assert.True(player.Tap("GameCore/Main/UnitDetailNew/tab2Btn"));
            string tab2 = player.Screen();
            Assert.Contains("/skill1Name  \"Tidal Wave\"", tab2);
            Assert.DoesNotContain("/unitSkillName", tab2);
            Assert.True(player.Tap(header + "Lock"));
            Assert.Contains(header + "Lock/Sprite  [tap]  sprite:unit_lock", player.Screen());
            Assert.Equal(2, UserUnitModels.Instance.FindId(4).favorite);
            Assert.Contains(player.Server.UserData["user_unit"].AsArray(), u => (int)u["id"] == 4 && (int)u["favorite"] != 0);

            // Back closes the detail onto the list.
            Assert.True(player.Tap(header + "backButton"));
            Assert.DoesNotContain("UnitDetailNew", player.Screen());
            Assert.Equal("UnitPageList", player.SceneName);
            Assert.Empty(player.Exceptions);
        }
    }

    /// <summary>The master unit ids of a list's icons, in screen order.</summary>
    static int[] Icons(string screen, string list) =>
        System.Text.RegularExpressions.Regex.Matches(screen, System.Text.RegularExpressions.Regex.Escape(list) + @"\d+/view/unitIcon  sprite:unit_(\d+)")
            .Select(m => int.Parse(m.Groups[1].Value)).ToArray();

    [Fact]
    public void SellingAUnitRemovesItAndAddsGold()
    {
        using (var player = BootToUnitTop())
        {
            // The server's player holds 5 units (3 in party 1) and 3000 gold; the first unit outside the party,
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
            Assert.Equal(4, UserUnitModels.Instance.GetAllUnits().Count);
            Assert.Equal(3300, (int)player.Server.UserData["user_status"]["game_money"]);
            Assert.DoesNotContain(player.Server.UserData["user_unit"].AsArray(), u => (int)u["id"] == 4);
            Assert.Empty(player.Exceptions);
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
            PlayerHarness.CloseHelp(player);
            const string list = "/topAnchorObject/ScrollPanel/Objects/0/";
            // Unit 1 comes after the seed's other master 1 (unit 5, lv 20).
            Assert.Contains("ComposeBasePageList" + list + "3/view/unitIcon  sprite:unit_1", player.Screen());
            Assert.True(player.Tap("GameCore/Main/ComposeBasePageList" + list + "3/view/buttonObj"));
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
            // the power the preview promises (row 8's after value), which the result must show
            string power = System.Text.RegularExpressions.Regex.Match(info, "view/Status/Row8/after  \"[^\"]+\"").Value;
            Assert.NotEmpty(power);
            Assert.True(player.Tap("GameCore/Main/ComposeInfo/view/bottomDetail/buttonOk"));
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal("ComposeExecute", player.SceneName);
            // A tap on the animation skips it.
            Assert.True(player.Tap("GameCore/Main/ComposeExecute/_bgSprite"));
            Assert.Equal("ComposeResult", player.SceneName);
            Assert.Contains("view/Status/Row7/after  \"5\"", player.Screen());
            Assert.Contains(power, player.Screen());

            var unit = UserUnitModels.Instance.FindId(1);
            Assert.Equal(5, unit.lv);
            Assert.Equal(30, unit.exp);
            Assert.Null(UserUnitModels.Instance.FindId(4));
            Assert.Equal(3000 - 480, UserModel.myUser.money);
            var server = player.Server.UserData;
            Assert.Equal(2520, (int)server["user_status"]["game_money"]);
            Assert.Equal(4, server["user_unit"].AsArray().Count);
            Assert.Empty(player.Exceptions);
        }
    }

    [Fact]
    public void PartyEditPutsAUnitIntoSlotThreeAndRemovesOne()
    {
        using (var player = BootToUnitTop())
        {
            // Party 1 holds units 1, 2, 3; a tap on slot 3 selects it, and a tap on unit 4 (master 7, in no
            // party) puts it there.
            Assert.True(player.Tap("GameCore/Main/UnitTop/EditButton"));
            Assert.Equal("UnitEditPageList", player.SceneName);
            const string slot3 = "GameCore/Main/UnitEditPageList/unitPartyStatus/view/UnitPos/Pos3/UnitFrame/";
            const string first = "GameCore/Main/UnitEditPageList/topAnchorObject/ScrollPanel/Objects/0/0/view/";
            string before = player.Screen();
            Assert.Contains(slot3 + "unitIcon  sprite:unit_5", before);
            Assert.Contains(first + "unitIcon  sprite:unit_7", before);
            Assert.DoesNotContain(first + "centerText", before);
            Assert.True(player.Tap(slot3 + "buttonObj"));
            Assert.True(player.Tap(first + "buttonObj"));

            string after = player.Screen();
            Assert.Contains(slot3 + "unitIcon  sprite:unit_7", after);
            Assert.Contains(first + "centerText  \"Party\"", after);
            var party = UserPartyModels.Instance.GetNowSelect();
            Assert.Equal(1, party.GetMemeber(1).id);
            Assert.Equal(4, party.GetMemeber(3).id);
            var server = player.Server.UserData["user_party"].AsArray()[0];
            Assert.Equal(4, (int)server["member_3"]);

            // a second tap on the selected slot asks to remove its member; yes empties the slot
            Assert.True(player.Tap(slot3 + "buttonObj"));
            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Detail  \"Take Goat Guard out of the party?\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.DoesNotContain(slot3 + "unitIcon", player.Screen());
            Assert.Null(UserPartyModels.Instance.GetNowSelect().GetMemeber(3));
            Assert.Equal(0, (int)player.Server.UserData["user_party"].AsArray()[0]["member_3"]);
            Assert.Empty(player.Exceptions);
        }
    }

    [Fact]
    public void TheBookListsEveryUnitAndOpensTheOwnedOnes()
    {
        using (var player = BootToUnitTop())
        {
            // 12 master units, rarest first (the book's default sort, rarity, largest first); the player
            // has met masters 1, 3, 5 and 7 (user_unit_book).
            Assert.True(player.Tap("GameCore/Main/UnitTop/UnitBookButton"));
            Assert.Equal("BookTop", player.SceneName);
            string book = player.Screen();
            var icons = System.Text.RegularExpressions.Regex.Matches(book, @"BookTop/grid/\d+/view/unitIcon  sprite:unit_(\d+)")
                .Select(m => int.Parse(m.Groups[1].Value)).ToList();
            Assert.Equal(12, icons.Count);
            Assert.Equal(new[] { 11, 12 }, icons.Take(2).OrderBy(x => x));
            Assert.Equal(new[] { 1, 2, 3 }, icons.Skip(9).OrderBy(x => x));

            // Master 11 (never met): a tap opens nothing.
            Assert.True(player.Tap("GameCore/Main/BookTop/grid/" + icons.IndexOf(11) + "/view/buttonObj"));
            Assert.DoesNotContain("BookUnitConfirm", player.Screen());

            // The header's sort: by book number (UserModel.Sort.Num), lowest first, the owned ones only.
            Assert.True(player.Tap("GameCore/Main/BookTop/HeaderAnchor/headerPrefab/sortButton"));
            Assert.True(player.Tap("GameCore/Main/SortWindowBook/Sorts/Sort" + (int)UserModel.Sort.Num));
            Assert.True(player.Tap("GameCore/Main/SortWindowBook/Order/Low"));
            Assert.True(player.Tap("GameCore/Main/SortWindowBook/Have/Have2"));
            Assert.True(player.Tap("GameCore/Main/SortWindowBook/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal(new[] { 1, 3, 5, 7 }, Icons(player.Screen(), "GameCore/Main/BookTop/grid/"));

            // Master 1 (met): its card, with its base stats (hp 245, atk 48).
            Assert.True(player.Tap("GameCore/Main/BookTop/grid/0/view/buttonObj"));
            string card = player.Screen();
            Assert.Contains("BookUnitConfirm/unitFull  sprite:unitfull_1", card);
            Assert.Contains("BookUnitConfirm/profileText  \"A brave apple knight.\"", card);
            Assert.Contains("BookUnitConfirm/Status/Row0/before  \"245\"", card);
            Assert.Contains("BookUnitConfirm/Status/Row2/before  \"48\"", card);
            Assert.Empty(player.Exceptions);
        }
    }

    [Fact]
    public void PartyEquipmentTakesAnItem()
    {
        using (var player = BootToUnitTop())
        {
            // The player holds one Wood Sword (user item 2, master item 3, equip cost 2); party 1 has nothing on.
            Assert.True(player.Tap("GameCore/Main/UnitTop/PartyEquipButton"));
            Assert.Equal("UnitEquipPage", player.SceneName);
            PlayerHarness.CloseHelp(player);
            const string equip = "GameCore/Main/UnitEquipPage/statusPos/UnitStatus/view/partyEquip/";
            string before = player.Screen();
            Assert.Contains(equip + "costLabel  \"0/11\"", before);
            Assert.Contains("UnitEquipPage/grid/ButtonItemIcon/icon  sprite:3", before);
            Assert.True(player.Tap("GameCore/Main/UnitEquipPage/grid/ButtonItemIcon/button"));

            string after = player.Screen();
            Assert.Contains(equip + "grid/ButtonItemIcon/icon  sprite:3", after);
            Assert.Contains(equip + "costLabel  \"2/11\"", after);
            Assert.Equal(new[] { 2 }, UserPartyModels.Instance.GetNowSelect().userItemIdList);
            Assert.Equal("[2]", (string)player.Server.UserData["user_party"].AsArray()[0]["user_item_id_list_json"]);
            Assert.Empty(player.Exceptions);
        }
    }

    [Fact]
    public void LimitBreakTakesASameUnitAsMaterial()
    {
        // A second master 7 (user unit 6) beside unit 4: unit 4's limit break takes it as material.
        string seed = SeedWith(units => units.Add(System.Text.Json.Nodes.JsonNode.Parse(units[3].ToJsonString().Replace("\"id\":4", "\"id\":6"))));
        try
        {
            using (var player = BootToUnitTop(seed))
            {
                Assert.True(player.Tap("GameCore/Main/UnitTop/LimitOverButton"));
                PlayerHarness.CloseHelp(player);
                const string list = "GameCore/Main/ComposeLimitBasePageList/topAnchorObject/ScrollPanel/Objects/0/";
                Assert.Equal(new[] { 7, 7 }, Icons(player.Screen(), list).Take(2));
                Assert.True(player.Tap(list + "0/view/buttonObj"));
                Assert.Equal("ComposeLimitInfoNew", player.SceneName);
                // The other master 7 is offered as material: one of USER_UNIT_UP_COUNT_MAX 5, for
                // LIMIT_BREAK_MONEY_3 1500 gold.
                Assert.True(player.Tap("GameCore/Main/ComposeLimitInfoNew/materialGrid/UnitFrame/buttonObj"));
                string info = player.Screen();
                Assert.Contains("ComposeLimitInfoNew/bottomDetail/expLabel  \"1/5\"", info);
                Assert.Contains("ComposeLimitInfoNew/bottomDetail/goldConsumeLabel  \"1500\"", info);
                Assert.True(player.Tap("GameCore/Main/ComposeLimitInfoNew/bottomDetail/buttonOk"));
                Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
                Assert.Equal("ComposeLimitExecute", player.SceneName);
                Assert.True(player.Tap("GameCore/Main/ComposeLimitExecute/_bgSprite"));
                Assert.Contains("ComposeResult/view/unitSprite  sprite:unitfull_7", player.Screen());

                var baseUnit = UserUnitModels.Instance.GetAllUnits().Single(u => u.masterUnitId == 7);
                Assert.Equal(1, baseUnit.powerUpCount);
                Assert.Equal(1500, UserModel.myUser.money);
                var server = player.Server.UserData;
                Assert.Equal(1500, (int)server["user_status"]["game_money"]);
                Assert.Single(server["user_unit"].AsArray(), u => (int)u["master_unit_id"] == 7 && (int)u["up_count"] == 1);
                Assert.Empty(player.Exceptions);
            }
        }
        finally { Directory.Delete(seed, true); }
    }

    /// <summary>A copy of the server stand-in's seed data with the player's units changed.</summary>
    static string SeedWith(System.Action<System.Text.Json.Nodes.JsonArray> units)
    {
        string from = Path.Combine(System.AppContext.BaseDirectory, "GameServerData");
        string to = Path.Combine(Path.GetTempPath(), "units-seed-" + System.Guid.NewGuid().ToString("N"));
        foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string dest = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(dest));
            File.Copy(file, dest);
        }
        string userFile = Path.Combine(to, "user.json");
        var user = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(userFile)).AsObject();
        units(user["user_unit"].AsArray());
        File.WriteAllText(userFile, user.ToJsonString());
        return to;
    }

    [Fact]
    public void EvolvingAUnitAtItsMaxLevel()
    {
        // The seed's unit 5 (master 1, rare 1) is at its max level 20: it evolves into master 11 with one item 5
        // (held: 1), for EVOLUTION_UNIT_CONSUME_1 gold.
        using (var player = BootToUnitTop())
        {
            Assert.True(player.Tap("GameCore/Main/UnitTop/EvolutionButton"));
            PlayerHarness.CloseHelp(player);
            const string list = "GameCore/Main/EvolutionBasePageList/topAnchorObject/ScrollPanel/Objects/0/";
            Assert.Contains(list + "0/view/unitIcon  sprite:unit_1", player.Screen());
            Assert.True(player.Tap(list + "0/view/buttonObj"));
            Assert.Equal("EvolutionInfo", player.SceneName);
            Assert.Contains("EvolutionInfo/bottomDetail/goldConsumeLabel  \"1000\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/EvolutionInfo/bottomDetail/buttonOk"));
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal("EvolutionExecute", player.SceneName);
            Assert.Contains("EvolutionExecute/AfterUnit/Sprite1  sprite:unitfull_11", player.Screen());
            Assert.True(player.Tap("GameCore/Main/EvolutionExecute/_bgSprite"));
            Assert.Equal("EvolutionResult", player.SceneName);
            string result = player.Screen();
            Assert.Contains("EvolutionResult/view/unitSprite  sprite:unitfull_11", result);
            Assert.Contains("EvolutionResult/view/Status/Row7/before  \"1\"", result);

            var unit = UserUnitModels.Instance.FindId(5);
            Assert.Equal(11, unit.masterUnitId);
            Assert.Equal(1, unit.lv);
            Assert.Equal(0, UserItemModels.Instance.GetItemsCount(5));
            Assert.Equal(2000, UserModel.myUser.money);
            var server = player.Server.UserData;
            Assert.Equal(2000, (int)server["user_status"]["game_money"]);
            Assert.Contains(server["user_unit"].AsArray(), u => (int)u["id"] == 5 && (int)u["master_unit_id"] == 11);
            Assert.Contains(server["user_unit_book"].AsArray(), b => (int)b["master_unit_id"] == 11);
            Assert.Empty(player.Exceptions);
        }
    }

    // ---- the rules the jobs rest on (the masters and the player's units come from a boot to Home) ----

    static UserUnitModel Unit(int id, int master, int lv, int plus = 0, int exp = 0) =>
        new UserUnitModel("{\"id\":" + id + ",\"user_id\":1,\"master_unit_id\":" + master + ",\"lv\":" + lv + ",\"exp\":" + exp
            + ",\"plus\":" + plus + ",\"up_count\":0,\"favorite\":0,\"status\":1}");

    [Fact]
    public void SalePriceGrowsWithLevelAndPlus()
    {
        using (var player = PlayerHarness.ToHome())
        {
            // SELL_UNIT_MONEY_rare * (1 + (lv - 1) * 5%) + plus * 500, floored.
            Assert.Equal(300, Unit(90, 7, 1).Sell);          // rare 3
            Assert.Equal(450, Unit(91, 7, 11).Sell);         // 300 * 1.5
            Assert.Equal(1450, Unit(92, 7, 11, plus: 2).Sell);
            // The seed's units 3 (master 5, rare 2, lv 1) and 4 (master 7): 200 + 300; an unknown id adds nothing.
            Assert.Equal(500, UserUnitModels.Instance.CalcSellTotalGold(new System.Collections.Generic.List<int> { 3, 4, 99 }));
        }
    }

    [Fact]
    public void ComposeExpLevelsAndEvolutionFollowTheMasters()
    {
        using (var player = PlayerHarness.ToHome())
        {
            // UserUnitModel.GetFusionExp: (floor(total exp * 0.2) + FUSION_UNIT_EXP_rare + bonus_exp) * element magnification.
            var material = Unit(90, 7, 1);                    // rare 3, element 3, bonus 150; total exp at lv 1: 150
            Assert.Equal(480, material.GetFusionExp(1));      // other element: 100%
            Assert.Equal(720, material.GetFusionExp(3));      // same element: FUSION_SAME_ELEMENT_EXP_MAG 150%
            Assert.Equal(480, material.GetFusionGold(1));     // COMPOSE_UNIT_CONSUME 100%
            var grown = Unit(91, 7, 3, exp: 40);              // total exp 150 + 300 + 450 + 40 = 940: keeps 188
            Assert.Equal(940, grown.TotalExp);
            Assert.Equal(638, grown.GetFusionExp(1));

            // Levels from total exp (rare 1 needs 50, 100, 150, 200, 250 for levels 1-5): a level counts once its
            // whole need is met.
            var levels = MasterLevelUnitModels.Instance;
            Assert.Equal(300, levels.GetTotalExpCastLv(3, 1));
            Assert.Equal(5, levels.GetLvCastTotalExp(300 + 480, 1));
            Assert.Equal(4, levels.GetLvCastTotalExp(749, 1));
            Assert.Equal(5, levels.GetLvCastTotalExp(750, 1));

            // Evolution: only at the rarity's max level (USER_UNIT_LEVEL_MAX_RARE_1 20), and only a unit that has
            // an evolution (master 1 -> 11; master 7 has none).
            Assert.False(Unit(94, 1, 19).IsEvolution);
            Assert.True(Unit(95, 1, 20).IsEvolution);
            Assert.False(Unit(96, 7, 40).IsEvolution);
            Assert.True(Unit(97, 7, 40).IsMaxNormalLv);
        }
    }

    /// <summary>The unit lists' sorting and filtering (UnitCommonAction.sortUnits), under a prefix of its own.</summary>
    class SortProbe : UnitCommonAction
    {
        public const string Prefix = "units_test_sort";
        protected override string prefix { get { return Prefix; } }
        public int[] MasterIds { get { return sortUnits.Select(x => x.masterId).ToArray(); } }
    }

    [Fact]
    public void UnitListsSortByTheChosenKeyThenLevelRarityElement()
    {
        using (var player = PlayerHarness.ToHome())
        {
            // The seed's units: masters 1 (lv 3 and lv 20, rare 1, element 1), 3 (lv 2, rare 1, element 3),
            // 5 (lv 1, rare 2, element 5), 7 (lv 1, rare 3, element 2).
            var user = UserModel.myUser;
            var probe = new UnityEngine.GameObject("SortProbe").AddComponent<SortProbe>();
            string p = SortProbe.Prefix;

            // Default: rarity (10), largest first; ties by level.
            Assert.Equal(new[] { 7, 5, 1, 1, 3 }, probe.MasterIds);
            // Level (1), lowest first (order 1); ties by rarity, lowest first.
            user.SetSortForUnit(p, 1);
            user.SetSortForUnitOrder(p, 1);
            Assert.Equal(new[] { 5, 7, 3, 1, 1 }, probe.MasterIds);
            // Element (11), high first: the lowest element first (the key is negated).
            user.SetSortForUnit(p, 11);
            user.SetSortForUnitOrder(p, 0);
            Assert.Equal(new[] { 1, 1, 7, 3, 5 }, probe.MasterIds);
            // A rarity filter keeps the rare 1 units only, level high first.
            user.SetSortForUnit(p, 1);
            user.SetFilterForUnit(p, UserModel.Filter.Rare1);
            Assert.Equal(new[] { 1, 1, 3 }, probe.MasterIds);
            // Element filter 3 (Element2) and rarity 3 together: master 7 only.
            user.SetFilterForUnit(p, UserModel.Filter.Rare3 | UserModel.Filter.Element2);
            Assert.Equal(new[] { 7 }, probe.MasterIds);
        }
    }

    [Fact]
    public void PartyEquipmentIsBoundByCountAndCost()
    {
        using (var player = PlayerHarness.ToHome())
        {
            // Party 1: units 1, 2, 3 in slots 1-3, nothing on. User item 2 is a Wood Sword (cost 2).
            var party = UserPartyModels.Instance.GetNowSelect();
            Assert.Equal(2, party.CheckPartyNum(2));
            Assert.Equal(-1, party.CheckPartyNum(4));
            Assert.Null(party.GetMemeber(4));
            int allowed = UserModel.myUser.equipCost;
            Assert.True(allowed >= 2);

            // One sword: within both limits. A removal of an item not on the party is refused.
            Assert.True(party.AddUserItemList(2));
            Assert.False(party.IsMaxEquipUserItem);
            Assert.False(party.IsCheckEquipItemCost);
            Assert.Equal(2, party.CalcTotalUserItemAndTempCost);
            Assert.False(party.SubUserItemList(3));

            // Swords up to the user's equip cost pass the cost check; one more fails it.
            party.TempClear();
            for (int i = 0; i < allowed / 2; i++) party.AddUserItemList(2);
            Assert.False(party.IsCheckEquipItemCost);
            party.AddUserItemList(2);
            Assert.True(party.IsCheckEquipItemCost);

            // Six items are the most a party takes (MaxPartyEquipItem); the seventh is one too many.
            party.TempClear();
            for (int i = 0; i < 6; i++) party.AddUserItemList(2);
            Assert.False(party.IsMaxEquipUserItem);
            party.AddUserItemList(2);
            Assert.True(party.IsMaxEquipUserItem);

            // Dropping the staged changes leaves the party as it was.
            party.TempClear();
            Assert.False(party.IsMaxEquipUserItem);
            Assert.Equal(0, party.CalcTotalUserItemAndTempCost);
        }
    }
}
