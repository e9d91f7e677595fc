// Stand-in for the Unity player's prefab and scene art (Assets/Resources/**/*.prefab, the scenes' objects): what
// their components hold in arrays and lists, which the engine stand-in's placeholders cannot guess. Each entry
// fills one component type's arrays with placeholder children (Transform.Find on a placeholder makes them), as
// many as the code that reads them expects.
// Also the few prefabs whose content the code relies on beyond a blank placeholder (PrefabRegistry).
// A prefab's tweens call methods of its screen when they finish (set in the prefab, as nothing in the
// code adds them): PrefabEvent is that setting, added to the tween's onFinished on each copy; PrefabChangeEvent
// likewise for a slider's onChange.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;

namespace GamePlayerHost
{
    public static class Prefabs
    {
        /// <summary>The battle's drops (BattleDropAction): the icon turns (Play) and then, at its end,
        /// StartPlayLate; the icon's flight to the counter (tween group EndDrop, PlayLate) ends in
        /// EndPoint, which counts the drop and removes it.</summary>
        public static readonly string[] Drops = { PrefabPath.UIBattleDropItemDrop, PrefabPath.UIBattleDropUnitDrop, PrefabPath.UIBattleDropGoldDrop };

        /// <summary>The pages of each help atlas that the download list serves (download/Android/tutorial).</summary>
        const int HelpPages = 3;

        /// <summary>Registers every entry with the engine stand-in (again after Engine.Reset()).</summary>
        public static void RegisterAll()
        {
            foreach (var path in Drops) PrefabRegistry.Register(path, BuildDrop);
            // The header's VIP rank label sits in a group of its own, which SetHomeHeader hides.
            // Its stamina gauge (ApAction: bar, count and recovery time) is part of the header art too.
            PrefabContent.Register<CommonHeaderAction>(c =>
            {
                Set(c, "vipRankName", c.transform.Find("VipRank/vipRankName").GetComponent<UILabel>());
                c.transform.Find("Ap").GetComponent<ApAction>();
            });
            // The footer (CommonUIAction.FooterObject finds it as FooterAnchor/Footer) and its tabs Block1 to Block7, by
            // the names the code looks them up by (CommonFooterAction's fallbacks, the tutorial's pointers).
            PrefabContent.Register<CommonFooterAction>(c =>
            {
                c.gameObject.name = "Footer";
                for (int i = 1; i <= 7; i++) ((GameObject)Get(c, "block" + i)).name = "Block" + i;
            });
            // Home's buttons where the tutorial's pointers find them (TutorialController): the menu button is the top
            // anchor's Menu, the mission button the balloon of its Mission; the quest button is Block7 of Home's footer
            // (the quest tab, FooterType.Quest, which CommonFooterAction binds nothing to), so Home holds its footer
            // itself rather than making one from the footer prefab.
            PrefabContent.Register<HomeMainAction>(c =>
            {
                var view = Get(c, "view");
                var top = c.transform.Find("Main/TopAnchor");
                var menu = (GameObject)Get(view, "btnMenu");
                menu.name = "Menu";
                menu.transform.SetParent(top, false);
                var mission = (GameObject)Get(view, "btnMission");
                mission.name = "Balloon";
                mission.transform.SetParent(top.Find("Mission"), false);
                var footer = c.transform.Find("FooterAnchor/Footer").GetComponent<CommonFooterAction>();
                Set(c, "footerPrefab", null);
                UnityEngine.Object.DestroyImmediate((GameObject)Get(view, "btnQuest"));
                Set(view, "btnQuest", Get(footer, "block7"));
            });
            // A story's choice buttons (the EasyStory scene and the UI/Story/EasyStory prefab alike): two, as many as the
            // tutorial's choice offers (tutorial_pre_battle), each with the label that shows its choice.
            PrefabContent.Register<EasyStoryManager>(c =>
            {
                var buttons = Numbered(c, "Select", 2);
                foreach (var b in buttons) b.transform.Find("Label").GetComponent<UILabel>(); // each button's label, made
                Set(Get(c, "view"), "selectButtons", new List<GameObject>(buttons));
            });
            // The footer's banners: three slots that UICenterOnChild centres on; the arrows and the pointers sit
            // beside them, under the scroll view, not among them.
            PrefabContent.Register<BannerActionEx>(c =>
            {
                foreach (var f in new[] { "_BtnLeftArrow", "_BtnRightArrow", "_PointerParent" })
                    ((GameObject)Get(c, f)).transform.SetParent(c.transform.parent, false);
                Set(c, "_Banners", Numbered(c, "Banner", 3));
            });
            // The sort windows (units and book): the orders (one group), the sort keys the lists know (one group:
            // UnitCommonAction 1-15; the book UserModel.Sort), and the filters' toggles with the values their handlers
            // read (rarity 1-5, element 2-6, type 1-4; the book's missing 1 and owned 2).
            PrefabContent.Register<UnitSortWindowAction>(c => SortWindow(c, Range(1, 15), null));
            PrefabContent.Register<UnitSortWindowBookAction>(c => SortWindow(c,
                Array.ConvertAll((UserModel.Sort[])Enum.GetValues(typeof(UserModel.Sort)), v => (int)v), Range(1, 2)));
            // UnitTopAction's buttons, in the order its getters read them (index 3 unused).
            PrefabContent.Register<UnitTopAction>(c => Set(c, "buttons", Children(c, "ComposeButton", "EvolutionButton",
                "SkillExtendButton", "Button3", "UnitAllListButton", "UnitSellButton", "UnitBookButton", "EditButton",
                "LimitOverButton", "PartyEquipButton", "AutoPartyEquipButton")));
            // A party's slots (UserPartyModel.MaxMember): positions under UnitPos (beside its StAllText), power labels
            // and campaign marks.
            PrefabContent.Register<UnitPartyStatusView>(v =>
            {
                int n = UserPartyModel.MaxMember;
                v.unitPosList = Numbered(v, "UnitPos/Pos", n);
                v.unitLabelList = Labels(v, "UnitPos/Power", n);
                v.campaignUnitIconLIst = Numbered(v, "UnitPos/Campaign", n);
            });
            // The unit detail's tabs (passive and skill, skills, profile): each tab's rows sit under its parent, which the tab
            // buttons show or hide; it opens on the first tab.
            PrefabContent.Register<UserUnitDetailUIAction>(c =>
            {
                var view = Get(c, "view");
                foreach (var tab in new[] { "tab1View", "tab2View", "tab4View" })
                {
                    var part = Get(view, tab);
                    foreach (var f in part.GetType().GetFields())
                        if (f.Name != "parent") Under(part, f.Name, "parent");
                    if (tab != "tab1View") ((GameObject)Get(part, "parent")).SetActive(false);
                }
            });
            // The guild top's info rows (its own serialized fields but the two tab buttons) sit under its main panel, which
            // the chat tab hides.
            PrefabContent.Register<GuildTopAction>(c =>
            {
                foreach (var f in typeof(GuildTopAction).GetFields(AnyField | System.Reflection.BindingFlags.DeclaredOnly))
                    if (f.IsDefined(typeof(SerializeField), false) && !f.Name.StartsWith("TabBtn"))
                    {
                        var v = f.GetValue(c);
                        (v is GameObject g ? g.transform : ((Component)v).transform).SetParent(c.MainPanel.transform, false);
                    }
            });
            // The party edit page's slots edit the party: a tap selects a slot, a second tap asks to remove its member.
            PrefabContent.Register<PartyEditPageListAction>(c => Set(Get(c, "unitPartyStatus"), "isPartyEdit", true));
            // The compose animation's material units (ComposeMaterialPageAction takes at most 10).
            PrefabContent.Register<ComposeExecuteAction>(c => Set(c, "materialUnits", Numbered(c, "Materials/Material", 10)));
            // Status rows (UnitStatusValueView: before, after, arrow), as many as each screen indexes; the compose
            // result's messages, one per success type (2, 1, 3).
            PrefabContent.Register<ComposeInfoView>(v => v.unitStatus = StatusRows(v, "Status/Row", 10));
            PrefabContent.Register<ComposeResultView>(v =>
            {
                v.unitStatus = StatusRows(v, "Status/Row", 9);
                v.animTexts = Numbered(v, "AnimTexts/Text", 3);
            });
            // The evolution's status rows and four item slots, and its animation's after-unit pictures.
            PrefabContent.Register<EvolutionInfoAction>(c =>
            {
                Set(Get(c, "view"), "unitStatus", StatusRows(c, "Status/Row", 6));
                Set(Get(c, "view"), "materialItemList", new List<UILabel>(Labels(c, "Items/Item", 4)));
            });
            PrefabContent.Register<EvolutionExecuteAction>(c => Set(c, "afterUnitSprites",
                Array.ConvertAll(Numbered(c, "AfterUnit/Sprite", 2), g => g.GetComponent<UISprite>())));
            // The option sliders: each calls its screen's Action method when it moves (On Value Change).
            PrefabContent.Register<OptionSettingAction>(o =>
            {
                OnChange(o, "Option1", "ActionBGM");
                OnChange(o, "Option2", "ActionSE");
                OnChange(o, "Option9", "ActionVoice");
                OnChange(o, "Option11", "ActionTTS");
                // each on/off pair is its own group of two toggles, under its own row; the speech pair's row sits in the
                // speech block (ttsBaseObj), which the screen shows only where the player may turn speech on or off
                int group = 900;
                foreach (var name in new[] { "ttsToggle", "battlTextToggle", "adVideoToggle", "answerNextToggle" })
                {
                    var pair = Get(o, name);
                    var rows = name == "ttsToggle" ? ((GameObject)Get(o, "ttsBaseObj")).transform : o.transform;
                    foreach (var side in new[] { "onObj", "offObj" })
                    {
                        var shared = (GameObject)Get(pair, side);
                        if (shared != null && shared.transform.parent == o.transform) shared.SetActive(false);
                        var toggle = rows.Find(name + "/" + side).GetComponent<UIToggle>();
                        toggle.group = group;
                        Set(pair, side, toggle.gameObject);
                    }
                    group++;
                }
            });
            // The friend list: the request count's label sits on its badge, the search row (own id, input, button)
            // on its panel, so that hiding the badge or the panel hides them.
            PrefabContent.Register<FriendListPageAction>(c =>
            {
                var view = Get(c, "view");
                Under(view, "tab2CountLabel", "tab2Count");
                foreach (var part in new[] { "topFrindId", "topButton", "friendIdInput" }) Under(view, part, "topInfo");
            });
            // The friend sort window's sort buttons (the window has no fields for them): Sorts/Sort1 calls ActSort(1), last
            // login first, and Sorts/Sort2 ActSort(2), highest rank first. It has no OK button.
            PrefabContent.Register<FriendSortWindowAction>(c =>
            {
                NoButtonOK(c);
                foreach (int type in new[] { 1, 2 })
                    c.transform.Find("MainPanel/Window/Sorts/Sort" + type).GetComponent<UIButton>().onClick.Add(new EventDelegate(() => c.ActSort(type)));
            });
            // The mail window's text input (its send button, Input/Button, sits under it): each change runs its InputSupportAction, which
            // keeps the text in GameValue.tempString for the send. It has no OK button.
            PrefabContent.Register<MailSendAction>(c =>
            {
                NoButtonOK(c);
                var input = c.transform.Find("MainPanel/Window/Input").GetComponent<UIInput>();
                EventDelegate.Add(input.onChange, input.GetComponent<InputSupportAction>().UpdateText);
            });
            // The mission-clear window's characters, one per mission category (1 to 6).
            PrefabContent.Register<OrderDetailWindowAction>(c => Set(Get(c, "view"), "charaList", Numbered(c, "Chara", MissionCategory.MAX - 1)));
            // The mission list's tabs, one per category (index = category; 0 none): a toggle of one group, its badge
            // (rewards waiting) and its button, which calls ActChangeTab(category); the button's collider, which a
            // disabled tab's button turns off, so that the tab takes no tap.
            PrefabContent.Register<OrderListAction>(c =>
            {
                var tabs = new List<ToggleButton> { new ToggleButton() };
                for (int i = 1; i < MissionCategory.MAX; i++)
                {
                    var tab = c.transform.Find("Tabs/Tab" + i);
                    tab.gameObject.AddComponent<BoxCollider>();
                    var toggle = tab.GetComponent<UIToggle>();
                    toggle.group = 700;
                    var button = tab.GetComponent<UIButton>();
                    int category = i;
                    button.onClick.Add(new EventDelegate(() => c.ActChangeTab(category)));
                    tabs.Add(new ToggleButton { toggle = toggle, countObj = tab.Find("Badge").gameObject, button = button });
                }
                Set(Get(c, "view"), "tabList", tabs);
            });
            // The daily stamina take's rows (its layout places one to three): a row's description sits two levels under
            // it, and its take button (with the state label on it) under it too.
            PrefabContent.Register<StrengthTakeWindow>(c =>
            {
                var view = Get(c, "controlView");
                var desc = new UILabel[3];
                var state = new UILabel[3];
                for (int i = 0; i < 3; i++)
                {
                    var row = c.transform.Find("MainPanel/Window/Row" + (i + 1));
                    desc[i] = row.Find("Desc/Label").GetComponent<UILabel>();
                    row.Find("Take").GetComponent<UIButton>();
                    state[i] = row.Find("Take/State").GetComponent<UILabel>();
                }
                Set(view, "descLabel", desc);
                Set(view, "stateLabel", state);
            });
            // The login bonus windows, their reward pop-up and the reward window have one button, the close (ButtonNG):
            // their code sets nothing for an OK button.
            PrefabContent.Register<LoginBonusWindowAction>(NoButtonOK);
            PrefabContent.Register<LoginBonusInfoWindowAction>(NoButtonOK);
            PrefabContent.Register<ItemGetWindowAction>(NoButtonOK);
            // Nor do these windows' classes set a callback for OK, override ActionOK or use the button: they close by
            // ButtonNG or a button of their own (the news window's closeBtn, rename's changeNameBtn), so they have no OK.
            PrefabContent.Register<WebViewWindowAction>(NoButtonOK);
            PrefabContent.Register<UIUserInfoWindowAction>(NoButtonOK);
            PrefabContent.Register<UserInfoChangeNameWindow>(NoButtonOK);
            PrefabContent.Register<UIArenaSelectWindow>(NoButtonOK);
            PrefabContent.Register<UIArenaRankingSelectWindow>(NoButtonOK);
            PrefabContent.Register<UIArenaRankingDetailWindow>(NoButtonOK);
            PrefabContent.Register<UIArenaResultItemWindow>(NoButtonOK);
            PrefabContent.Register<CoopHelpIdWindow>(NoButtonOK);
            PrefabContent.Register<GuildOptionWindowAction>(NoButtonOK);
            PrefabContent.Register<DungeonResultScoreRewardWindowAction>(NoButtonOK);
            PrefabContent.Register<CoinShopPackageRewardWindow>(NoButtonOK);
            PrefabContent.Register<ItemDetailConfirmAction>(NoButtonOK);
            // A friend row's action button (the recommend tab's "Add Friend") holds its label, which goes with it.
            PrefabContent.Register<FriendButtonAction>(c => Under(c, "actBtnLabel", "actBtn"));
            // The settings menu's arena and co-op blocks, which SetUIArena and SetUICoop show in a battle in place of
            // view.baseObj: each an object of its own with its parts under it, hidden until then. It has no OK either.
            PrefabContent.Register<OptionSettingMenuWindow>(c =>
            {
                NoButtonOK(c);
                foreach (var name in new[] { "viewArena", "viewCoop" })
                {
                    var part = Get(c, name);
                    var block = c.transform.Find(name).gameObject;
                    Set(part, "baseObj", block);
                    foreach (var f in part.GetType().GetFields())
                        if (f.Name != "baseObj") Under(part, f.Name, "baseObj");
                    block.SetActive(false);
                }
            });
            // The login bonus windows' day slots, two rows of four (Row4) or five (Row5): each with its icon
            // position, stamp (scaled in) and count.
            PrefabContent.Register<LoginBonusExWindowAction>(c =>
            {
                NoButtonOK(c);
                int perRow = c.gameObject.name.Contains("Row4") ? 4 : 5;
                var slots = new List<LoginBonusExWindowAction.BonusIconView>();
                var grids = new UIGrid[2];
                for (int row = 0; row < 2; row++)
                {
                    var rowObj = c.transform.Find("Detail/Row" + (row + 1));
                    grids[row] = rowObj.GetComponent<UIGrid>();
                    for (int i = 0; i < perRow; i++)
                    {
                        var day = rowObj.Find("Day" + (row * perRow + i + 1));
                        slots.Add(new LoginBonusExWindowAction.BonusIconView
                        {
                            baseObj = day.gameObject,
                            iconPos = day.Find("ItemIconPos").gameObject,
                            stampObj = day.Find("Stamp").gameObject,
                            stampAnim = day.Find("Stamp").GetComponent<TweenScale>(),
                            value = day.Find("Value").GetComponent<UILabel>(),
                        });
                        day.Find("Stamp").gameObject.SetActive(false);
                    }
                }
                Set(c, "bonusIconList", slots);
                Set(c, "gridList", grids);
            });
            // The book's card: its view is made by the field's initializer, so its parts come from here. It shows
            // values, not changes (SetInfo(value, 0)): its status rows have a value label only, no after label or arrow.
            PrefabContent.Register<BookUnitWindowAction>(c =>
            {
                FillParts(Get(c, "view"), c);
                UnitStatusValueView[] ValueRows(string prefix)
                {
                    var rows = new UnitStatusValueView[8];
                    for (int i = 0; i < rows.Length; i++)
                        rows[i] = new UnitStatusValueView { beforeLabel = c.transform.Find(prefix + i + "/before").GetComponent<UILabel>() };
                    return rows;
                }
                Set(Get(c, "view"), "unitStatus", ValueRows("Status/Row"));
                Set(Get(c, "view"), "unitStatusLimit", ValueRows("StatusLimit/Row"));
            });
            // The quiz battle: the party's five slots (four members and the helper), the four answers, the four
            // genre panels and each panel's element band (up to four element sprites), the question's labels.
            PrefabContent.Register<Battle.BattleUIAction>(c =>
            {
                Set(Get(c, "view"), "unitButtons", Comps<BattleUnitButton>(c, "BattleUnitButton", 5));
                Set(Get(c, "view"), "anserButtons", Comps<Battle.BattleAnserButton>(c, "BattleAnserButton", 4));
                Set(Get(c, "genreSelAct"), "genreButtons", Comps<Battle.BattleGenreButton>(c, "BattleGenreButton", 4));
                foreach (var name in new[] { "questionLabel", "questionInfoLabel", "questionHeader" })
                    Set(Get(c, "qustionAct"), name, c.transform.Find(name).GetComponent<UILabel>());
            });
            // The arena's intro: the places of the party's figures (four members and the helper) and the opponent's four;
            // its animation, at its end, tells the screen (AnimEnd). It is part of the battle: no header or footer.
            PrefabContent.Register<ArenaBattleStartAction>(c =>
            {
                Set(c, "headerPrefab", null);
                Set(c, "footerPrefab", null);
                Set(Get(c, "view"), "playerUnitPos", Numbered(c, "playerUnitPos", 5));
                Set(Get(c, "view"), "enemyUnitPos", Numbered(c, "enemyUnitPos", 4));
                var start = (UIPlayTween)Get(Get(c, "view"), "startAnim");
                var fade = start.gameObject.AddComponent<TweenAlpha>();
                fade.duration = 0.5f;
                fade.enabled = false;
                start.onFinished.Add(new EventDelegate(c.AnimEnd));
            });
            // The arena top: the first battles' bonus text sits in a block of its own, which is hidden once they are fought.
            PrefabContent.Register<ArenaTopAction>(c =>
            {
                var block = new GameObject("countBlock");
                block.transform.SetParent(c.transform, false);
                ((UILabel)Get(Get(c, "view"), "countText")).transform.SetParent(block.transform, false);
            });
            // The arena's result: its panels come in with a tween that, at its end, starts the rank bar and the rewards.
            PrefabContent.Register<ArenaResultAction>(c => Intro(c, "OnAnimEnd"));
            PrefabContent.Register<Battle.BattleGenreElementButton>(c => Set(Get(c, "view"), "elements", Comps<UISprite>(c, "UISprite", 4).ToArray()));
            // The quest result: the units' exp label (beside the player's), the dropped units' and items' counts (a label
            // each), the four party members' places, exp gauges and level-up marks.
            PrefabContent.Register<QuestResultAction>(c =>
            {
                Set(Get(c, "unitExpView"), "value", c.transform.Find("unitExpView/value").GetComponent<UILabel>());
                Set(Get(c, "view4"), "dropNum", c.transform.Find("view4/dropNum").GetComponent<UILabel>());
                Set(Get(c, "view5"), "dropNum", c.transform.Find("view5/dropNum").GetComponent<UILabel>());
                Set(Get(c, "unitExpView"), "unitsPos", new List<GameObject>(Numbered(c, "unitsPos", 4)));
                Set(Get(c, "unitExpView"), "unitsExp", Comps<UISlider>(c, "UISlider", 4));
                Set(Get(c, "unitExpView"), "unitsLevelup", new List<GameObject>(Numbered(c, "unitsLevelup", 4)));
            });
            // The dungeon result: its parts (the clear checks, its buttons: next, retry, answer list) and the five answer
            // counts; its panels come in with a tween that, at its end, starts the screen (Play shows the buttons; nothing
            // in the code calls it).
            PrefabContent.Register<DungeonResultAction>(c =>
            {
                var view = Get(c, "view");
                FillParts(view, c);
                Set(view, "answerCountList", Comps<UILabel>(c, "UILabel", 5));
                Intro(c);
            });
            // The lost dungeon's result: its buttons and the five answer counts, and the same intro as the won one's.
            PrefabContent.Register<UIDungeonResultFailedAction>(c =>
            {
                FillParts(Get(c, "view"), c);
                Set(Get(c, "view1"), "answerCountList", Comps<UILabel>(c, "UILabel", 5));
                Intro(c);
            });
            // The answer detail window's four answer rows: each its text, voice and search buttons and the mark of the right one.
            PrefabContent.Register<UIDungeonResultAnswerDetailWindow>(c =>
            {
                var rows = new List<UIDungeonResultAnswerDetailWindow.AnswerView>();
                foreach (var row in Numbered(c, "Answer", 4))
                {
                    var view = new UIDungeonResultAnswerDetailWindow.AnswerView();
                    FillParts(view, row.transform);
                    rows.Add(view);
                }
                c.answerViewList = rows;
            });
            // The dungeon info window and its score rewards' list: their views are made empty by their fields' initializers,
            // so their parts (the drops' places and the score rewards' button; the list's grid and best score) come from here.
            PrefabContent.Register<DungeonInfoWindowAction>(c => FillParts(Get(c, "view"), c));
            PrefabContent.Register<DungeonInfoScoreWindowAction>(c => FillParts(Get(c, "view"), c));
            // The score dungeon's result window: its animation, at its end, shows the score rewards won, one window each
            // (ActPlayScoreList: set in the prefab, nothing in the code calls it).
            PrefabContent.Register<DungeonResultScoreWindowAction>(c =>
            {
                var anim = c.gameObject.AddComponent<TweenAlpha>();
                anim.duration = 0.5f;
                anim.onFinished.Add(new EventDelegate(c.ActPlayScoreList));
            });
            // An item icon's sprites, where the icon sits deeper than the placeholders go (the dungeon result's rewards).
            PrefabContent.Register<ItemIconAction>(c =>
            {
                var view = Get(c, "view");
                foreach (var name in new[] { "icon", "unit", "unitFrame", "frame", "plus1", "plus2" })
                    if (Get(view, name) as UISprite == null) Set(view, name, c.transform.Find(name).GetComponent<UISprite>());
            });
            // The stone shop's buttons: their view is made empty by its field's initializer, which the
            // placeholder filling leaves alone.
            PrefabContent.Register<CoinButtonAction>(c => FillParts(Get(c, "view"), c));
            // The trade shop's stone mark (shown on the first tab) is the stone count: icon and number; its medal mark (the
            // medal tab's) the medal count; its crystal mark (the crystal tab's) the crystal count. Its tabs (coin shop, arena
            // shop, crystal shop) are toggles of one group, each a button that calls OnTabChange(index).
            PrefabContent.Register<CoinShopTradeListAction>(c =>
            {
                var view = Get(c, "view");
                ((GameObject)Get(view, "stone")).AddComponent<StoneNumAction>();
                ((GameObject)Get(view, "medal")).AddComponent<ArenaMedalNumAction>();
                ((GameObject)Get(view, "sell")).AddComponent<CrystalNumAction>();
                for (int i = 0; i < 3; i++)
                {
                    var toggle = (UIToggle)Get(view, "tab" + (i + 1));
                    toggle.group = 710;
                    int tab = i;
                    toggle.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => c.OnTabChange(tab)));
                }
            });
            // A package card's follow-on block (nextObj, shown while the package may be bought again) holds its buy button,
            // price and days left.
            PrefabContent.Register<CoinShopPackageButtonAction>(c =>
            {
                var view = Get(c, "view");
                foreach (var part in new[] { "nextBuyButton", "nextSellNum", "nexeEndDate" })
                    ((Component)Get(view, part)).transform.SetParent(((GameObject)Get(view, "nextObj")).transform, false);
            });
            // The payment bonus window's rows, one a bonus, in TextsType's order (GOLD .. LOGIN_STONE): a note and a value.
            PrefabContent.Register<CoinShopPaymentBonusWindowAction>(c =>
            {
                var rows = (List<CoinShopPaymentBonusWindowAction.Texts>)Get(Get(c, "view"), "textList");
                foreach (var row in Numbered(c, "Bonus", 7))
                    rows.Add(new CoinShopPaymentBonusWindowAction.Texts
                    {
                        noteLabel = row.transform.Find("note").GetComponent<UILabel>(),
                        valueLabel = row.transform.Find("value").GetComponent<UILabel>(),
                    });
            });
            // The co-op help window's parts (room key, the three request buttons and their notes), likewise; no OK button.
            PrefabContent.Register<CoopHelpWindowAction>(c =>
            {
                NoButtonOK(c);
                FillParts(Get(c, "view"), c);
            });
            // The co-op result's reward views come in one after the other (host and MVP, then damage); the stamps stay
            // hidden until each view's animation, at its end, shows those of the rewards the player won (OnView2End,
            // OnView3End: set in the prefab, nothing in the code calls them).
            PrefabContent.Register<UICoopResultAction>(c =>
            {
                foreach (var (view, stamp) in new[] { ("view2", "hostStamp"), ("view2", "mvpStamp"), ("view3", "damageStamp") })
                    ((GameObject)Get(Get(c, view), stamp)).SetActive(false);
                ViewEnd(c, "view2", 0f, "OnView2End");
                ViewEnd(c, "view3", 0.5f, "OnView3End");
            });
            // The co-op key window's digit buttons, 0 to 9 in the list's order (button i adds the digit i); no OK button.
            PrefabContent.Register<CoopCodeWindowAction>(c =>
            {
                NoButtonOK(c);
                Set(Get(c, "view"), "numBtnList", new List<GameObject>(Array.ConvertAll(Range(0, 9), i => c.transform.Find("num" + i).gameObject)));
            });
            // The gacha banners' slide left and right: at its end the form and the banners show the new gacha
            // (OnChageForm, OnChangeGacha: set in the prefab, nothing in the code calls them).
            PrefabContent.Register<GachaUITopAction>(c =>
            {
                foreach (var side in new[] { "animLeft", "animRight" })
                {
                    var slide = c.transform.Find("Slide/" + side).gameObject.GetComponent<UIPlayTween>();
                    slide.onFinished.Add(new EventDelegate(() => { c.OnChageForm(); c.OnChangeGacha(); }));
                    Set(Get(c, "view"), side, new List<UIPlayTween> { slide });
                }
            });
            // The gacha form's bonus and ceiling lines each sit in a row of their own, which the form hides when
            // its line has nothing to tell.
            PrefabContent.Register<GachaUIFormAction>(c =>
            {
                var view = Get(c, "view");
                foreach (var line in new[] { "omakeCount", "free10Count" })
                    ((Component)Get(view, line)).transform.SetParent(c.transform.Find(line + "Row"), false);
            });
            // The confirm window holds its OK button under MainPanel/Window/Buttons; the MainPanel/Buttons/ButtonOK that the
            // gacha's confirm looks up for the tutorial's pointer (GachaController.ConfirmSingle) is not there, so none is made.
            PrefabContent.RegisterMadeByGame<WarningAction>(name => name == "MainPanel/Buttons/ButtonOK");
            // The texture cache's children are the atlases it has loaded: one the download list names it loads from
            // the downloaded file (the stamps, the emblems, the help pages); any other is missing art, a blank placeholder atlas.
            PrefabContent.RegisterMadeByGame<CacheTextureManager>(name => MasterDownloadModels.Instance.FindByKey(name) != null);
            // The help window's pages: hidden sprites in the grid (as many as a help atlas's pages), which UpdateUI shows
            // with the atlas's pictures; the grid sits in the scroll view and centres on its pages (UICenterOnChild). It closes
            // by its own button: no OK button.
            PrefabContent.Register<TutorialFirstAccessAction>(c =>
            {
                NoButtonOK(c);
                var grid = (UIGrid)Get(c, "grid");
                grid.transform.SetParent(((UIScrollView)Get(c, "_scrollView")).transform, false);
                UnityEngine.Object.DestroyImmediate(((UICenterOnChild)Get(c, "centerOnChild")).gameObject);
                Set(c, "centerOnChild", grid.GetComponent<UICenterOnChild>());
                var pages = Comps<UISprite>(grid, "Page", HelpPages);
                foreach (var page in pages) page.gameObject.SetActive(false);
                Set(c, "spriteList", pages);
            });
            // An item's stat labels, in SetStatus's order: HP, ATK, MAT, DEF, MDF.
            PrefabContent.Register<ItemStatusDetailSet>(c => Set(c, "statusLabel", Labels(c, "Status/Label", 5)));
            // The craft confirm's rows: one a material of the recipe (at most three), then the gold; each its name, count
            // needed and count held, and the place its item icon is made at (the confirm makes the icon: the row holds none).
            PrefabContent.Register<ItemComposeConfirmAction>(c => Set(c, "_composeMaterials",
                Array.ConvertAll(Numbered(c, "Materials/Material", 4), g => g.GetComponent<ItemComposeConfirmMaterial>())));
            PrefabContent.Register<ItemComposeConfirmMaterial>(m =>
            {
                UnityEngine.Object.DestroyImmediate(m._itemIconAction.gameObject);
                m._itemIconAction = null;
            });
        }

        // A window without the OK button that the placeholder would make when CommonWindowAction looks it up.
        static void NoButtonOK(Component c) => c.transform.Find("MainPanel/Window/Buttons/ButtonOK").gameObject.SetActive(false);

        // A result screen's panels come in with a tween that, at its end, starts the screen (its Play, or the method named).
        static void Intro(MonoBehaviour c, string start = "Play")
        {
            var intro = c.gameObject.AddComponent<TweenAlpha>();
            intro.from = 0f;
            intro.to = 1f;
            intro.duration = 0.5f;
            On(c.gameObject, intro, c, start);
        }

        // A view's animation (the child named after it, starting after delay) that, at its end, calls the screen's method.
        static void ViewEnd(MonoBehaviour c, string view, float delay, string method)
        {
            var go = c.transform.Find(view).gameObject;
            var anim = go.AddComponent<TweenAlpha>();
            anim.delay = delay;
            anim.duration = 0.5f;
            On(go, anim, c, method);
        }

        static List<T> Comps<T>(Component c, string prefix, int count) where T : Component =>
            new List<T>(Array.ConvertAll(Numbered(c, prefix, count), g => g.GetComponent<T>()));

        static void BuildDrop(GameObject go)
        {
            var type = Scenes.GameType("BattleDropAction");
            if (type == null) return;
            var drop = (MonoBehaviour)(go.GetComponent(type) ?? go.AddComponent(type));
            var icon = new GameObject("Icon");
            icon.transform.SetParent(go.transform, false);
            icon.AddComponent<UISprite>();
            var turn = icon.AddComponent<TweenRotation>();
            turn.duration = 0.5f;
            turn.enabled = false;
            var fly = icon.AddComponent<TweenPosition>();
            fly.tweenGroup = 3;
            fly.duration = 0.3f;
            fly.enabled = false;
            On(icon, turn, drop, "StartPlayLate");
            On(icon, fly, drop, "EndPoint");
        }

        static void On(GameObject go, UITweener tween, MonoBehaviour target, string method)
        {
            var e = go.AddComponent<PrefabEvent>();
            e.tween = tween;
            e.target = target;
            e.method = method;
        }

        // Moves the placeholder of part's field under the object of its parentField.
        static void Under(object part, string field, string parentField)
        {
            var v = Get(part, field);
            var t = v is GameObject g ? g.transform : ((Component)v).transform;
            t.SetParent(((GameObject)Get(part, parentField)).transform, false);
        }

        static int[] Range(int first, int last)
        {
            var list = new int[last - first + 1];
            for (int v = first; v <= last; v++) list[v - first] = v;
            return list;
        }

        static void SortWindow(Component c, int[] sorts, int[] have)
        {
            var view = Get(c, "view");
            var dataType = view.GetType().GetField("orderLow").FieldType;
            Set(view, "orderLow", Toggle(dataType, c, "Order/Low", 0, 2));
            Set(view, "orderHigh", Toggle(dataType, c, "Order/High", 0, 2));
            Set(view, "sorts", Toggles(dataType, c, "Sorts/Sort", sorts, 1));
            Set(view, "filterRareList", Toggles(dataType, c, "Rare/Rare", Range(1, 5), 0));
            Set(view, "filterElementList", Toggles(dataType, c, "Element/Element", Range(2, 6), 0));
            Set(view, "filterOtherList", Toggles(dataType, c, "Type/Type", Range(1, 4), 0));
            if (have != null) Set(view, "filterHaveList", Toggles(dataType, c, "Have/Have", have, 0));
        }

        // A ToggleData of the window's own type: a toggle (in a group, or none) and the value it stands for.
        static object Toggle(Type dataType, Component c, string path, int value, int group)
        {
            var toggle = c.transform.Find(path).GetComponent<UIToggle>();
            toggle.group = group;
            var data = Activator.CreateInstance(dataType);
            Set(data, "toggle", toggle);
            Set(data, "value", value);
            return data;
        }

        static Array Toggles(Type dataType, Component c, string prefix, int[] values, int group)
        {
            var list = Array.CreateInstance(dataType, values.Length);
            for (int i = 0; i < values.Length; i++) list.SetValue(Toggle(dataType, c, prefix + values[i], values[i], group), i);
            return list;
        }

        // The null GameObject and component fields of a [Serializable] part, as children named after them (and
        // its nested parts likewise).
        static void FillParts(object part, Component owner)
        {
            foreach (var f in part.GetType().GetFields(AnyField))
            {
                if (f.GetValue(part) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                var t = f.FieldType;
                if (t == typeof(GameObject)) f.SetValue(part, owner.transform.Find(f.Name).gameObject);
                else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(part, owner.transform.Find(f.Name).GetComponent(t));
                else if (t.IsClass && !t.IsArray && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false)
                         && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var nested = Activator.CreateInstance(t);
                    FillParts(nested, owner.transform.Find(f.Name));
                    f.SetValue(part, nested);
                }
            }
        }

        static void OnChange(Component screen, string option, string method)
        {
            var slider = ((GameObject)Get(screen, option)).transform.Find("Button").GetComponent<UISlider>();
            var e = slider.gameObject.AddComponent<PrefabChangeEvent>();
            e.bar = slider;
            e.target = (MonoBehaviour)screen;
            e.method = method;
        }

        static UnitStatusValueView[] StatusRows(Component c, string prefix, int count)
        {
            var rows = new UnitStatusValueView[count];
            for (int i = 0; i < count; i++)
            {
                var row = c.transform.Find(prefix + i);
                rows[i] = new UnitStatusValueView
                {
                    beforeLabel = row.Find("before").GetComponent<UILabel>(),
                    afterLabel = row.Find("after").GetComponent<UILabel>(),
                    st1 = row.Find("st1").gameObject,
                };
            }
            return rows;
        }

        static UILabel[] Labels(Component c, string prefix, int count) =>
            Array.ConvertAll(Numbered(c, prefix, count), g => g.GetComponent<UILabel>());

        static GameObject[] Children(Component c, params string[] names) =>
            Array.ConvertAll(names, n => c.transform.Find(n).gameObject);

        static GameObject[] Numbered(Component c, string prefix, int count)
        {
            var list = new GameObject[count];
            for (int i = 0; i < count; i++) list[i] = c.transform.Find(prefix + (i + 1)).gameObject;
            return list;
        }

        const System.Reflection.BindingFlags AnyField = System.Reflection.BindingFlags.Instance
            | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;

        static void Set(object target, string field, object value) => target.GetType().GetField(field, AnyField).SetValue(target, value);

        static object Get(object target, string field) => target.GetType().GetField(field, AnyField).GetValue(target);
    }

    /// <summary>A tween's onFinished entry set in a prefab or a scene: target.method() when the tween ends.</summary>
    public class PrefabEvent : MonoBehaviour
    {
        public UITweener tween;
        public MonoBehaviour target;
        public string method;

        void Awake()
        {
            if (tween == null || target == null) return;
            var m = target.GetType().GetMethod(method, Type.EmptyTypes);
            var t = target;
            if (m != null) tween.AddOnFinished(() => m.Invoke(t, null));
        }
    }

    /// <summary>A bar's (slider's) onChange entry set in a prefab: target.method() when its value changes. (The bar is
    /// held as a Component, so that the engine stand-in makes no placeholder bar for it when it is added; the entry is
    /// added on Start, once its fields are set.)</summary>
    public class PrefabChangeEvent : MonoBehaviour
    {
        public Component bar;
        public MonoBehaviour target;
        public string method;

        void Start()
        {
            if (!(bar is UIProgressBar b) || target == null) return;
            var m = target.GetType().GetMethod(method, Type.EmptyTypes);
            var t = target;
            if (m != null) EventDelegate.Add(b.onChange, () => m.Invoke(t, null));
        }
    }
}
