using System;
using System.IO;
using System.Linq;
using Battle;
using GamePlayerHost;
using Xunit;

/// <summary>
/// The quest job: from Home through the world and dungeon lists, the helper and the party confirm,
/// into the quiz battle (genre panel, then the right answer, round after round), to the result and
/// back; the server stand-in applies the result (exp, gold, the drops, the clear).
/// </summary>
public class QuestTests
{
    const string Battle = "GameCore/Main/Battle/";

    [Fact]
    public void QuestFromHomeWinsTheBattleAndGetsTheRewards()
    {
        using (var player = new GamePlayer())
        {
            player.Boot(tutorialDone: true, loginBonus: false);
            Assert.True(player.Tap("GameCore/Main/Title/gameStartObject"));
            Assert.Equal("Home", player.SceneName);
            int goldBefore = UserModel.myUser.money, stoneBefore = UserModel.myUser.freeStone;
            int potionsBefore = UserItemModels.Instance.GetItemsCount(1);

            // Quest: the first world, its first dungeon (1 AP, two battles, the enemy drops 10 gold
            // each and the last one a potion), the helper Alice, start.
            Assert.True(player.Tap("GameCore/Main/Home/btnQuest"));
            Assert.Equal("WorldList", player.SceneName);
            Assert.Contains("_nameLabel  \"Green Forest\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/WorldList/_view/_scrollObjects/ButtonWorld"));
            Assert.Equal("DungeonList", player.SceneName);
            Assert.Contains("_nameLabel  \"Forest Path\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/DungeonList/_view/_scrollObjects/ButtonDungeon"));
            Assert.Equal("HelperList", player.SceneName);
            Assert.Contains("playerName  \"Alice\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/HelperList/_view/_scrollObjects/ButtonHelper"));
            Assert.True(player.Tap("GameCore/Main/DungeonConfirm/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal("Battle", player.SceneName);
            Assert.Equal(19, UserModel.myUser.nowAp);

            // Rounds: a genre panel, then the right answer (as one who knows the words would), until
            // both battles are won and the result shows.
            int rounds = 0, enemyHpBefore = -1;
            for (; rounds < 20 && player.SceneName == "Battle"; rounds++)
            {
                string screen = player.Screen();
                var genre = Enumerable.Range(1, 4).Select(i => Battle + "BattleGenreButton" + i + "/button").FirstOrDefault(p => screen.Contains(p + "  [tap]"));
                Assert.NotNull(genre);
                var enemy = BaseGameBattle.GetUnitByAliveEnemies().FirstOrDefault();
                if (enemyHpBefore < 0 && enemy != null) enemyHpBefore = enemy.nowHp;
                Assert.True(player.Tap(genre));

                string question = player.Screen();
                Assert.Matches("questionLabel  \"What does .+ mean\\?\"", question);
                int right = BattleUIAction.Instance.GetAnswerButtonList().FindIndex(b => b.IsRight);
                Assert.InRange(right, 0, 3);
                Assert.Contains(Battle + "BattleAnserButton" + (right + 1) + "/button  [tap]", question);
                Assert.True(player.Tap(Battle + "BattleAnserButton" + (right + 1) + "/button"));
                // the first right answer hurts the first enemy
                if (rounds == 0 && enemy != null) Assert.True(enemy.nowHp < enemyHpBefore);
            }
            Assert.Equal("QuestResult", player.SceneName);

            // The result: the dropped potion and the two battles' gold; the server stand-in has added
            // the exp, the gold and the potion.
            string result = player.Screen();
            Assert.Contains("nameLabel  \"Potion\"", result);
            Assert.Contains("goldNum  \"20\"", result);
            Assert.Equal(20, UserModel.myUser.exp);
            Assert.Equal(goldBefore + 20, UserModel.myUser.money);
            Assert.Equal(potionsBefore + 1, UserItemModels.Instance.GetItemsCount(1));

            // Next: the dungeon ends (dungeon/end), first clear: 5 stones; then back to the dungeons,
            // the next one now open.
            Assert.True(player.Tap("GameCore/Main/QuestResult/mainPanelObject/Button2"));
            Assert.Equal("DungeonResult", player.SceneName);
            Assert.Contains("valueLabel  \"×5\"", player.Screen());
            Assert.Equal(stoneBefore + 5, UserModel.myUser.freeStone);
            Assert.True(UserDungeonModels.Instance.FindDungeonId(1).IsClear);
            Assert.True(player.Tap("GameCore/Main/DungeonResult/button"));
            Assert.Equal("DungeonList", player.SceneName);
            Assert.Contains("_nameLabel  \"Old Tree\"", player.Screen());
            // the dungeon's mission is cleared: its window tells it, and is closed
            Assert.Contains("OrderDetailWindow/missionDetail  \"OrderDetailWindow_MissionDetail_Detail Clear Forest Path\"", player.Screen());
            Assert.True(player.Tap("GameCore/Front/OrderDetailWindow/MainPanel/Window/Buttons/ButtonNG"));
            Assert.DoesNotContain("OrderDetailWindow", player.Screen());
            Assert.False(player.TimedOut);
            Assert.Empty(player.Exceptions);
        }
    }

    /// <summary>A lost quest: only wrong answers, so the enemy is never hurt and its attacks beat the party;
    /// the revive offer is declined, the failed result shows the wrong answers, and Home follows with
    /// nothing gained (the AP stays paid, the dungeon uncleared).</summary>
    [Fact]
    public void QuestLostWithWrongAnswersGoesHomeWithNothing()
    {
        using (var player = new GamePlayer())
        {
            player.Boot(tutorialDone: true, loginBonus: false);
            Assert.True(player.Tap("GameCore/Main/Title/gameStartObject"));
            int goldBefore = UserModel.myUser.money;
            Assert.True(player.Tap("GameCore/Main/Home/btnQuest"));
            Assert.True(player.Tap("GameCore/Main/WorldList/_view/_scrollObjects/ButtonWorld"));
            Assert.True(player.Tap("GameCore/Main/DungeonList/_view/_scrollObjects/ButtonDungeon"));
            Assert.True(player.Tap("GameCore/Main/HelperList/_view/_scrollObjects/ButtonHelper"));
            Assert.True(player.Tap("GameCore/Main/DungeonConfirm/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal("Battle", player.SceneName);
            int enemyHp = BaseGameBattle.GetUnitByEnemies()[0].nowHp;

            int rounds = 0;
            for (; rounds < 20 && BattleUIAction.Instance.NowBattleState != "BattleStateLose"; rounds++)
            {
                string screen = player.Screen();
                var genre = Enumerable.Range(1, 4).Select(i => Battle + "BattleGenreButton" + i + "/button").FirstOrDefault(p => screen.Contains(p + "  [tap]"));
                Assert.NotNull(genre);
                Assert.True(player.Tap(genre));
                var answers = BattleUIAction.Instance.GetAnswerButtonList();
                // every wrong answer, one after the other (each wrong one is then disabled)
                for (int k = 0; k < 3 && BattleUIAction.Instance.NowBattleState == "BattleStateQuestionSelect"; k++)
                {
                    int wrong = answers.FindIndex(b => !b.IsRight && b.getButton.isEnabled);
                    Assert.True(player.Tap(Battle + "BattleAnserButton" + (wrong + 1) + "/button"));
                }
            }
            Assert.Equal("BattleStateLose", BattleUIAction.Instance.NowBattleState);
            Assert.Equal(enemyHp, BaseGameBattle.GetUnitByEnemies()[0].nowHp);
            Assert.All(BaseGameBattle.UnitManager.GetUnitByPlayers(), u => Assert.True(u.IsDead));

            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Title  \"Warning_ReviveCheckConfirmTitle\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonNG"));
            Assert.Equal("DungeonResultFailed", player.SceneName);
            Assert.Contains("DungeonResultFailed/UILabel5  \"" + rounds + "\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/DungeonResultFailed/button"));
            Assert.Equal("Home", player.SceneName);
            Assert.Equal(0, UserModel.myUser.exp);
            Assert.Equal(goldBefore, UserModel.myUser.money);
            Assert.Equal(19, UserModel.myUser.nowAp);
            Assert.Null(UserDungeonModels.Instance.FindDungeonId(1));
            Assert.False(player.TimedOut);
            Assert.Empty(player.Exceptions);
        }
    }

    /// <summary>The tutorial job: a new player, from the title through the name entry, the opening
    /// movie and its manga (tutorial point 10), to Home; the menu's tutorial step ends it.</summary>
    [Fact]
    public void NewPlayerNamesHimselfAndFinishesTheTutorial()
    {
        using (var player = new GamePlayer())
        {
            player.Boot(tutorialDone: false, loginBonus: false);
            Assert.True(player.Tap("GameCore/Main/Title/gameStartObject"));
            Assert.Equal("TutorialName", player.SceneName);
            Assert.True(UserModel.myUser.IsTutorial);
            Assert.True(player.Type("GameCore/Main/TutorialName/inputName", "Hero"));
            Assert.Contains("inputName  input:\"Hero\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/TutorialName/btnDecide"));
            Assert.Contains("WarningFit/MainPanel/Window/Buttons/ButtonOK  [tap]", player.Screen());
            // yes: user/rename, tutorial/next, the movie; its end opens the first help pages
            Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal("Hero", UserModel.myUser.displayName);
            Assert.Equal("VideoPlayer", player.SceneName);
            Assert.True(player.Tap("GameCore/Main/FirstAccess/_closeButton"));
            Assert.Equal("Home", player.SceneName);
            Assert.Equal(10, UserModel.myUser.tutorialPoint);

            // The last step: the menu points at its first entry; tapping it ends the tutorial.
            Assert.True(player.Tap("GameCore/Main/Home/btnMenu"));
            Assert.Equal("OtherMenuList", player.SceneName);
            Assert.True(player.Tap("GameCore/Main/OtherMenuList/topAnchorObject/ScrollPanel/Objects/List0"));
            Assert.False(UserModel.myUser.IsTutorial);
            Assert.True(player.Tap("GameCore/Main/" + player.SceneName + "/FooterAnchor/Footer/Block1"));
            Assert.Equal("Home", player.SceneName);
            Assert.False(player.TimedOut);
            Assert.Empty(player.Exceptions);
        }
    }

    /// <summary>The tutorial's first quest, as a server that plays the opening video during the download
    /// (IS_ACTIVE_VIDEO_BG_DL 1) leads it: after the name, the tutorial battle (its tips are help pages, one
    /// at a time), the result, and Home, whose guidance leads the rest to the tutorial's end: the gacha step
    /// passes (fewer than 300 stones), the units' (the unit tab, the auto party), the quest's, the missions'.</summary>
    [Fact]
    public void NewPlayerPlaysTheTutorialQuestAndHomesGuidanceToItsEnd()
    {
        string dir = Path.Combine(Path.GetTempPath(), "quest-tutorial-" + Guid.NewGuid().ToString("N"));
        string seed = Path.Combine(AppContext.BaseDirectory, "GameServerData");
        foreach (var f in Directory.GetFiles(seed, "*", SearchOption.AllDirectories))
        {
            var to = Path.Combine(dir, Path.GetRelativePath(seed, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        var master = Path.Combine(dir, "master.json");
        File.WriteAllText(master, File.ReadAllText(master).Replace("\"IS_ACTIVE_VIDEO_BG_DL\", \"value\": \"0\"", "\"IS_ACTIVE_VIDEO_BG_DL\", \"value\": \"1\""));
        try
        {
            using (var player = new GamePlayer())
            {
                player.Boot(tutorialDone: false, loginBonus: false, serverDataDir: dir);
                Assert.True(player.Tap("GameCore/Main/Title/gameStartObject"));
                Assert.True(player.Type("GameCore/Main/TutorialName/inputName", "Hero"));
                Assert.True(player.Tap("GameCore/Main/TutorialName/btnDecide"));
                Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
                Assert.Equal("Battle", player.SceneName);
                Assert.Equal(3, UserModel.myUser.tutorialPoint);

                // the battle: its tips (help pages) are closed, the rounds answered right
                int tips = 0;
                for (int step = 0; step < 20 && player.SceneName == "Battle"; step++)
                {
                    string screen = player.Screen();
                    if (screen.Contains("GameCore/Main/FirstAccess/_closeButton  [tap]"))
                    {
                        Assert.DoesNotContain("GameCore/Main/FirstAccess#2/", screen);
                        tips++;
                        Assert.True(player.Tap("GameCore/Main/FirstAccess/_closeButton"));
                        continue;
                    }
                    var genre = Enumerable.Range(1, 4).Select(i => Battle + "BattleGenreButton" + i + "/button").FirstOrDefault(p => screen.Contains(p + "  [tap]"));
                    Assert.NotNull(genre);
                    Assert.True(player.Tap(genre));
                    int right = BattleUIAction.Instance.GetAnswerButtonList().FindIndex(b => b.IsRight);
                    Assert.True(player.Tap(Battle + "BattleAnserButton" + (right + 1) + "/button"));
                }
                Assert.True(tips >= 1);
                Assert.Equal("QuestResult", player.SceneName);
                Assert.True(player.Tap("GameCore/Main/QuestResult/mainPanelObject/Button2"));
                Assert.Equal("DungeonResult", player.SceneName);
                Assert.True(player.Tap("GameCore/Main/DungeonResult/button"));
                Assert.Equal("Home", player.SceneName);
                Assert.Equal(7, UserModel.myUser.tutorialPoint);
                Assert.Contains("headerPrefab/playerName  [tap]  \"Hero\"", player.Screen());

                Assert.True(player.Tap("GameCore/Main/Home/FooterAnchor/Footer/Block2"));
                Assert.Equal("UnitTop", player.SceneName);
                Assert.True(player.Tap("GameCore/Main/UnitTop/AutoPartyEquipButton"));
                Assert.True(player.Tap("GameCore/Main/AutoPartyAll/MainPanel/Window/Buttons/ButtonOK"));
                Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
                Assert.True(player.Tap("GameCore/Main/FirstAccess/_closeButton"));
                Assert.Equal("Home", player.SceneName);
                Assert.Equal(8, UserModel.myUser.tutorialPoint);
                Assert.True(player.Tap("GameCore/Main/Home/FooterAnchor/Footer/Block7"));
                Assert.Equal(9, UserModel.myUser.tutorialPoint);
                // the missions' pointer: its tap ends the tutorial (tutorial/end)
                Assert.True(player.Tap("GameCore/Main/Home/Main/TopAnchor/Mission/Balloon"));
                Assert.False(UserModel.myUser.IsTutorial);
                // back Home, the mission the tutorial quest cleared is told
                Assert.True(player.Tap("GameCore/Main/Home/FooterAnchor/Footer/Block1"));
                Assert.Contains("OrderDetailWindow/missionDetail  \"OrderDetailWindow_MissionDetail_Detail Clear Forest Path\"", player.Screen());
                Assert.True(player.Tap("GameCore/Front/OrderDetailWindow/MainPanel/Window/Buttons/ButtonNG"));
                Assert.False(player.TimedOut);
                Assert.Empty(player.Exceptions);
            }
        }
        finally { try { Directory.Delete(dir, true); } catch (IOException) { } }
    }
}


/// <summary>
/// The rules the quest battle rests on, through the first commit's own classes: the element
/// rule of GameBattleCal (advantage, resistance, its bounds) and the answer judging of a question
/// (GameBattleSystemManager.GameBattleData: the answer's type by tries and time, the combo, the
/// damage rate by tries) with the result's answer counts.
/// </summary>
public class QuestRulesTests
{
    static GameBattleUnit UnitOf(int element, int fireResist = 0)
    {
        var unit = new GameBattleUnit();
        unit.masterUnitId = element;
        unit.passiveValues[100] = fireResist;
        return unit;
    }

    [Fact]
    public void ElementsRaiseOrLowerDamageWithinTheirBounds()
    {
        // one master unit per element: id = element
        MasterUnitModels.Instance.Set("[" + string.Join(",", Enumerable.Range(1, 6).Select(e => "{\"id\":" + e + ",\"element\":" + e + "}")) + "]");
        const int Normal = GameDefines.ElementType.Normal, Fire = GameDefines.ElementType.Fire, Water = GameDefines.ElementType.Water,
            Wood = GameDefines.ElementType.Wood, Light = GameDefines.ElementType.Light, Dark = GameDefines.ElementType.Dark;

        // fire beats wood, loses to water; light and dark beat each other and lose to themselves
        Assert.Equal(1, GameBattleCal.GetElementRate(Fire, UnitOf(Wood)));
        Assert.Equal(-1, GameBattleCal.GetElementRate(Fire, UnitOf(Water)));
        Assert.Equal(1, GameBattleCal.GetElementRate(Water, UnitOf(Fire)));
        Assert.Equal(1, GameBattleCal.GetElementRate(Wood, UnitOf(Water)));
        Assert.Equal(1, GameBattleCal.GetElementRate(Light, UnitOf(Dark)));
        Assert.Equal(-1, GameBattleCal.GetElementRate(Dark, UnitOf(Dark)));
        Assert.Equal(0, GameBattleCal.GetElementRate(Fire, UnitOf(Light)));
        Assert.Equal(0, GameBattleCal.GetElementRate(Normal, UnitOf(Fire)));

        // x1.5 on advantage, x0.5 on disadvantage, rounded up; fire resistance takes its percent off
        Assert.Equal(150, GameBattleCal.DamageLate(null, UnitOf(Wood), 100, Fire));
        Assert.Equal(50, GameBattleCal.DamageLate(null, UnitOf(Water), 100, Fire));
        Assert.Equal(100, GameBattleCal.DamageLate(null, UnitOf(Light), 100, Fire));
        Assert.Equal(17, GameBattleCal.DamageLate(null, UnitOf(Wood), 11, Fire));
        Assert.Equal(100, GameBattleCal.DamageLate(null, UnitOf(Wood, fireResist: 50), 100, Fire));
        // the resistance is fire's only, and the rate never goes under 0.5; at least 1 is dealt
        Assert.Equal(150, GameBattleCal.DamageLate(null, UnitOf(Water, fireResist: 30), 100, Water + 1));
        Assert.Equal(50, GameBattleCal.DamageLate(null, UnitOf(Light, fireResist: 100), 100, Fire));
        Assert.Equal(1, GameBattleCal.DamageLate(null, UnitOf(Water), 1, Fire));
    }

    [Fact]
    public void AnswersAreJudgedByTriesAndTime()
    {
        // the battle settings as the server stand-in has them (GetBattleConfigData keeps the first it reads)
        MasterDefineModel.Set("[{\"key\":\"BATTLE_CONFIG_JSON\",\"value\":\"{\\\"answer_count_damage_rate\\\": [1.0, 1.2, 1.5, 2.0], \\\"base_critical\\\": 5, \\\"base_block\\\": 5, \\\"normal_attack_value\\\": 70}\"},"
            + "{\"key\":\"BATTLE_MASTER_PANEL_BOOST_JSON\",\"value\":\"{\\\"master_panel_boost\\\": []}\"}]");
        GameBattle.AnswerManger = new GameBattleAnswerManager();
        var none = new System.Collections.Generic.List<GameBattleUnit>();
        var data = new GameBattleSystemManager.GameBattleData();
        GameBattleAnswerManager.GameBattleAnswerData Question()
        {
            var q = new GameBattleAnswerManager.GameBattleAnswerData(null, true);
            data.Init(10f, q, none);   // the answer skill's window: 10 seconds
            return q;
        }

        // right at once, within the skill's window: type 1, full damage, the combo goes on
        var q1 = Question();
        data.PushAnswer(true, 3f);
        Assert.Equal(1, data.AnswerType);
        Assert.Equal(1f, data.PushDamageRate);
        Assert.Equal(1, data.comboNum);

        // right at once but late: type 2
        Question();
        data.PushAnswer(true, 12f);
        Assert.Equal(2, data.AnswerType);
        Assert.Equal(2, data.comboNum);

        // wrong, then right: type 3, the combo is broken, the second try's rate
        Question();
        data.PushAnswer(false, 2f);
        Assert.Equal(5, data.AnswerType);
        data.PushAnswer(true, 4f);
        Assert.Equal(3, data.AnswerType);
        Assert.Equal(0, data.comboNum);
        Assert.Equal(1.2f, data.PushDamageRate);

        // right only at the fifth try: counted wrong; the rate stays at the list's last
        Question();
        for (int i = 0; i < 4; i++) data.PushAnswer(false, 1f + i);
        data.PushAnswer(true, 6f);
        Assert.Equal(5, data.AnswerType);
        Assert.Equal(2f, data.PushDamageRate);

        // each question counts once, by its type: [skill, first, later, time bonus, wrong]
        Assert.Equal(4, GameBattle.AnswerManger.AnswerDataList.Count);
        Assert.Equal(new[] { 1, 1, 1, 0, 1 }, GameBattle.AnswerManger.CalcAnswerCountList());
        Assert.Same(q1, GameBattle.AnswerManger.AnswerDataList[0]);
    }
}
