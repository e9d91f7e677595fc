using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Battle;
using GamePlayerHost;
using Xunit;

/// <summary>
/// The quest job: from Home through the world and dungeon lists, the helper and the party confirm,
/// into the quiz battle (genre panel, then the right answer, round after round), to the result and
/// back; the server stand-in applies the result (exp, gold, the drops, the clear, the answers counted for the user info window).
/// </summary>
public class QuestTests
{
    const string Battle = "GameCore/Main/Battle/";

    /// <summary>What the device's speech (the FreeTts stand-in) was last asked to say; cleared once read.</summary>
    static string Spoken()
    {
        var last = typeof(FreeTts.FreeTtsManager).GetField("lastSpeech", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        var text = (string)last.GetValue(null);
        last.SetValue(null, null);
        return text;
    }

    /// <summary>Reads the talk on show (story: its path, with its slash) line by line, a tap on its next button each,
    /// up to its end or its choice.</summary>
    static void Talk(GamePlayer player, string story = "GameCore/Front/EasyStory/")
    {
        for (int i = 0; i < 10 && player.Screen().Contains(story + "nextButton  [tap]") && !player.Screen().Contains(story + "Select1"); i++)
            Assert.True(player.Tap(story + "nextButton"));
    }

    /// <summary>Plays the battle under way to its end with right answers (a genre panel, then the right answer, round
    /// after round), with the helper's unit (its icon sprite) beside the party's three in each battle; the rounds played.</summary>
    static int WinBattles(GamePlayer player, string helperSprite)
    {
        int rounds = 0;
        for (; rounds < 20 && player.SceneName == "Battle"; rounds++)
        {
            string screen = player.Screen();
            Assert.Contains(Battle + "BattleUnitButton4/unitIcon  sprite:" + helperSprite, screen);
            PlayerHarness.TapGenre(player, Battle);
            Assert.Matches("questionLabel  \"What does .+ mean\\?\"", player.Screen());
            int right = BattleUIAction.Instance.GetAnswerButtonList().FindIndex(b => b.IsRight);
            Assert.InRange(right, 0, 3);
            Assert.True(player.Tap(Battle + "BattleAnserButton" + (right + 1) + "/button"));
        }
        return rounds;
    }

    [Fact]
    public void QuestFromHomeWinsTheBattleAndGetsTheRewards()
    {
        using (var player = PlayerHarness.ToHome())
        {
            int goldBefore = UserModel.myUser.money, stoneBefore = UserModel.myUser.freeStone;
            int potionsBefore = UserItemModels.Instance.GetItemsCount(1);

            // Quest: the first world, its first dungeon (1 AP, two battles, the enemy drops 10 gold
            // each and the last one a potion), the helper Alice, start.
            Assert.True(player.Tap("GameCore/Main/Home/FooterAnchor/Footer/Block7"));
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
            // the genre panels read the questions' rate (quiz.json right_rate 6000, in hundredths) as a percentage
            Assert.Contains(Battle + "BattleGenreButton1/rateLabel  \"Score 60%\"", player.Screen());

            // Rounds: right answers until both battles are won and the result shows; Alice's unit (9) fights
            // beside the party.
            int rounds = WinBattles(player, "unit_9");
            Assert.True(rounds >= 2);
            Assert.Equal("QuestResult", player.SceneName);

            // The result: the player's exp and the units' exp, the dropped potion and the two battles' gold; the
            // server stand-in has added the exp, the gold and the potion.
            string result = player.Screen();
            Assert.Contains("QuestResult/value  \"+ 20\"", result);
            Assert.Contains("QuestResult/unitExpView/value  \"+ 40\"", result);
            Assert.Contains("nameLabel  \"Potion\"", result);
            Assert.Contains("dropNum  \"1\"", result);
            Assert.Contains("goldNum  \"20\"", result);
            Assert.Equal(20, UserModel.myUser.exp);
            Assert.Equal(goldBefore + 20, UserModel.myUser.money);
            Assert.Equal(potionsBefore + 1, UserItemModels.Instance.GetItemsCount(1));

            // Next: the dungeon ends (dungeon/end), first clear: 5 stones; Alice's player is offered as a friend
            // (declined); then back to the dungeons, the next one now open.
            Assert.True(player.Tap("GameCore/Main/QuestResult/mainPanelObject/Button2"));
            Assert.Equal("DungeonResult", player.SceneName);
            Assert.Contains("valueLabel  \"×5\"", player.Screen());
            Assert.Contains("DungeonResult/sel1ApMagni  \"AP x1\"", player.Screen());
            Assert.Contains("DungeonResult/sel3Result  \"5\"", player.Screen());
            Assert.Contains("DungeonResult/sel4Result  \"5\"", player.Screen());
            Assert.Equal(stoneBefore + 5, UserModel.myUser.freeStone);
            Assert.True(UserDungeonModels.Instance.FindDungeonId(1).IsClear);
            Assert.True(player.Tap("GameCore/Main/DungeonResult/button"));
            Assert.Contains("FriendConfrimWindow/MainPanel/Window/Buttons/ButtonNG  [tap]", player.Screen());
            Assert.True(player.Tap("GameCore/Main/FriendConfrimWindow/MainPanel/Window/Buttons/ButtonNG"));
            Assert.Equal("DungeonList", player.SceneName);
            Assert.Contains("_nameLabel  \"Old Tree\"", player.Screen());
            // the dungeon's mission is cleared: its window tells it, and is closed
            Assert.Contains("OrderDetailWindow/missionDetail  \"Normal mission: Clear a dungeon\"", player.Screen());
            Assert.True(player.Tap("GameCore/Front/OrderDetailWindow/MainPanel/Window/Buttons/ButtonNG"));
            Assert.DoesNotContain("OrderDetailWindow", player.Screen());
            // the user info window (the header's name): the answers, all right, counted in their major category
            const string words = "GameCore/Main/UserInfoWindow/grid/UserInfoPartsAchievement/";
            Assert.True(player.Tap("GameCore/Main/DungeonList/HeaderAnchor/playerName"));
            Assert.Contains(words + "categoryName  \"Words\"", player.Screen());
            Assert.Contains(words + "rightCount  \"" + rounds + "\"", player.Screen());
            Assert.Contains(words + "rightRate  \"100.00%\"", player.Screen());
            Assert.DoesNotContain("UserInfoWindow/MainPanel/Window/Buttons/ButtonOK", player.Screen());
            Assert.True(player.Tap("GameCore/Main/UserInfoWindow/MainPanel/Window/Buttons/ButtonNG"));

            // Old Tree (2 AP): two sections of three battles each, with Bob (unit 10); each section plays its own
            // quiz to its own result.
            Assert.True(player.Tap("GameCore/Main/DungeonList/_view/_scrollObjects/ButtonDungeon"));
            Assert.Contains("ButtonHelper#2/playerName  \"Bob\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/HelperList/_view/_scrollObjects/ButtonHelper#2"));
            Assert.True(player.Tap("GameCore/Main/DungeonConfirm/MainPanel/Window/Buttons/ButtonOK"));
            Assert.True(WinBattles(player, "unit_10") >= 3);
            Assert.Equal("QuestResult", player.SceneName);
            Assert.True(player.Tap("GameCore/Main/QuestResult/mainPanelObject/Button2"));
            Assert.Equal("Battle", player.SceneName);
            Assert.True(WinBattles(player, "unit_10") >= 3);
            Assert.Equal("QuestResult", player.SceneName);
            Assert.True(player.Tap("GameCore/Main/QuestResult/mainPanelObject/Button2"));
            Assert.Equal("DungeonResult", player.SceneName);
            Assert.True(UserDungeonModels.Instance.FindDungeonId(2).IsClear);
            Assert.Equal(17, UserModel.myUser.nowAp);

            // Retry from the result: the start confirmation with Bob again, then Old Tree's first battle with him.
            Assert.Contains("DungeonResult/answerListBtn  [tap]", player.Screen());
            Assert.True(player.Tap("GameCore/Main/DungeonResult/retryButton"));
            Assert.Contains("helprerPosObj/ButtonHelper/playerName  \"Bob\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/DungeonConfirm/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal("Battle", player.SceneName);
            Assert.Equal(15, UserModel.myUser.nowAp);
            Assert.Contains(Battle + "BattleUnitButton4/unitIcon  sprite:unit_10", player.Screen());
            Assert.False(player.TimedOut);
            Assert.Empty(player.Exceptions);
        }
    }

    /// <summary>A lost quest, with speech turned on in the options first: only wrong answers, so the enemy is never hurt
    /// and its attacks beat the party; the revive offer is declined, the failed result shows the wrong answers, its retry
    /// and its answer list, whose detail speaks the right answer's word and where a question is reported once (its report
    /// button stays disabled when it is opened again), and the dungeon list follows with nothing gained (the AP stays paid,
    /// the dungeon tried but uncleared); the review world's question list then holds the questions answered (sent with
    /// dungeon/end).</summary>
    [Fact]
    public void QuestLostWithWrongAnswersGoesBackWithNothing()
    {
        using (var player = PlayerHarness.ToHome())
        {
            int goldBefore = UserModel.myUser.money;
            // Speech turned on in the options: its row shows, its switch stays on once the flag is saved, the sample line is spoken.
            const string options = "GameCore/Main/OptionSettingMenu/optionSetting/";
            Assert.True(player.Tap("GameCore/Main/Home/Main/TopAnchor/Menu"));
            Assert.True(player.Tap("GameCore/Main/OtherMenuList/topAnchorObject/ScrollPanel/Objects/List5"));
            Assert.True(player.Tap(options + "ttsBaseObj/ttsToggle/onObj"));
            Assert.Contains(options + "ttsBaseObj/ttsToggle/onObj  [tap]  toggle:on", player.Screen());
            Assert.True(player.Tap(options + "Option11/Line/Max"));
            Assert.Contains(Spoken(), GameSoundDefine.OptionTTSs);
            Assert.True(player.Tap("GameCore/Main/OptionSettingMenu/MainPanel/Window/Buttons/ButtonNG"));
            Assert.True(player.Tap("GameCore/Main/OtherMenuList/FooterAnchor/Footer/Block1"));
            Assert.True(player.Tap("GameCore/Main/Home/FooterAnchor/Footer/Block7"));
            Assert.True(player.Tap("GameCore/Main/WorldList/_view/_scrollObjects/ButtonWorld"));
            Assert.True(player.Tap("GameCore/Main/DungeonList/_view/_scrollObjects/ButtonDungeon"));
            Assert.True(player.Tap("GameCore/Main/HelperList/_view/_scrollObjects/ButtonHelper"));
            Assert.True(player.Tap("GameCore/Main/DungeonConfirm/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal("Battle", player.SceneName);
            int enemyHp = BaseGameBattle.GetUnitByEnemies()[0].nowHp;

            int rounds = 0;
            for (; rounds < 20 && BattleUIAction.Instance.NowBattleState != "BattleStateLose"; rounds++)
            {
                PlayerHarness.TapGenre(player, Battle);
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

            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Title  \"Revive\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonNG"));
            Assert.Equal("DungeonResultFailed", player.SceneName);
            Assert.Contains("DungeonResultFailed/UILabel5  \"" + rounds + "\"", player.Screen());
            Assert.Contains("DungeonResultFailed/retryButton  [tap]", player.Screen());

            // The answer list: the first question's answers, reported once.
            const string detail = "GameCore/Main/DungeonResultAnswerDetailWindow/";
            const string warning = "GameCore/Main/Warning/MainPanel/Window/Buttons/";
            Assert.True(player.Tap("GameCore/Main/DungeonResultFailed/answerListBtn"));
            Assert.True(player.Tap("GameCore/Main/DungeonResultAnswerWindow/grid/DungeonResultAnswerButton/button"));
            Assert.Contains(detail + "Answer4/text", player.Screen());
            // the right answer's row (the first) speaks its English word
            Assert.True(player.Tap(detail + "Answer1/voiceBtn"));
            Assert.Equal("rain", Spoken());
            Assert.True(player.Tap(detail + "reportBtn"));
            Assert.True(player.Tap(warning + "ButtonOK"));
            Assert.Contains("Warning/MainPanel/Window/Detail  \"Thank you. Your report has been sent.\"", player.Screen());
            Assert.True(player.Tap(warning + "ButtonOK"));
            Assert.True(player.Tap(detail + "MainPanel/Window/Buttons/ButtonNG"));
            Assert.True(player.Tap("GameCore/Main/DungeonResultAnswerWindow/grid/DungeonResultAnswerButton/button"));
            Assert.Contains(detail + "reportBtn  [disabled]", player.Screen());
            player.Tap(detail + "reportBtn");
            Assert.DoesNotContain("Report Question", player.Screen());
            Assert.Single(GameBattle.AnswerManger.ReportIdList);
            Assert.True(player.Tap(detail + "MainPanel/Window/Buttons/ButtonNG"));
            Assert.True(player.Tap("GameCore/Main/DungeonResultAnswerWindow/MainPanel/Window/Buttons/ButtonNG"));

            int answered = GameBattle.AnswerManger.PlayerAnswerDataList.Select(a => a.question.question.id).Distinct().Count();
            Assert.True(player.Tap("GameCore/Main/DungeonResultFailed/button"));
            Assert.Equal("DungeonList", player.SceneName);
            Assert.Equal(0, UserModel.myUser.exp);
            Assert.Equal(goldBefore, UserModel.myUser.money);
            Assert.Equal(19, UserModel.myUser.nowAp);
            Assert.False(UserDungeonModels.Instance.FindDungeonId(1).IsClear);

            // the review world (the coin shop's fourth banner): its question list is what was answered
            Assert.True(player.Tap("GameCore/Main/DungeonList/FooterAnchor/Footer/Block4"));
            PlayerHarness.CloseHelp(player);
            for (int i = 0; i < 3; i++) Assert.True(player.Tap("GameCore/Main/CoinShopTop/_BtnRightArrow"));
            Assert.True(player.Tap("GameCore/Main/CoinShopTop"));
            Assert.True(player.Tap("GameCore/Main/ReviewList/reviewListBtn"));
            Assert.True(answered > 0);
            Assert.Contains("DungeonQuestionWindow/questionNum  \"" + answered + "\"", player.Screen());
            Assert.False(player.TimedOut);
            Assert.Empty(player.Exceptions);
        }
    }

    /// <summary>The tutorial job: a new player, from the title through the name entry, the opening
    /// movie and its manga (tutorial point 10), to Home; the transfer step (the menu's transfer entry) ends it.</summary>
    [Fact]
    public void NewPlayerNamesHimselfAndFinishesTheTutorial()
    {
        using (var player = new GamePlayer())
        {
            player.Boot(tutorialDone: false, loginBonus: false);
            PlayerHarness.StartAndDownload(player);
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
            PlayerHarness.CloseHelp(player);
            Assert.Equal("Home", player.SceneName);
            Assert.Equal(10, UserModel.myUser.tutorialPoint);

            // The last step, the transfer: YES points at the menu button, the menu at its transfer entry, whose tap
            // ends the tutorial and asks to issue the transfer password; the window shows it (the server's) and the game id.
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.True(player.Tap("GameCore/Main/Home/Main/TopAnchor/Menu"));
            Assert.Equal("OtherMenuList", player.SceneName);
            Assert.True(player.Tap("GameCore/Main/OtherMenuList/topAnchorObject/ScrollPanel/Objects/List3"));
            Assert.False(UserModel.myUser.IsTutorial);
            Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
            const string Info = "GameCore/Main/ConvertInfoWindow/";
            string password = (string)player.Server.UserData["user_converter"]["password"];
            Assert.Contains(Info + "idInput  input:\"100000001\"", player.Screen());
            Assert.Contains(Info + "passInput  input:\"" + password + "\"", player.Screen());
            Assert.True(player.Tap(Info + "copyBtn"));
            Assert.Equal(password, UniClipboard.GetText());
            // issued again, it is a new one
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.True(player.Tap(Info + "MainPanel/Window/Buttons/ButtonNG"));
            Assert.True(player.Tap("GameCore/Main/OtherMenuList/topAnchorObject/ScrollPanel/Objects/List3"));
            Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
            string second = (string)player.Server.UserData["user_converter"]["password"];
            Assert.NotEqual(password, second);
            Assert.Contains(Info + "passInput  input:\"" + second + "\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/" + player.SceneName + "/FooterAnchor/Footer/Block1"));
            Assert.Equal("Home", player.SceneName);
            Assert.False(player.TimedOut);
            Assert.Empty(player.Exceptions);
        }
    }

    /// <summary>The tutorial's first quest, as a server that plays the opening video during the download
    /// (IS_ACTIVE_VIDEO_BG_DL 1) leads it: after the name, the tutorial battle (its tips are help pages, one
    /// at a time), the result, and Home, whose guidance leads the rest to the tutorial's end: the gacha step
    /// (300 stones: a draw), the units' (the unit tab, the auto party), the quest's, the missions'.</summary>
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
                player.Server.UserData["user_status"]["free_stone"] = 300;
                Assert.True(player.Tap("GameCore/Main/Title/gameStartObject"));
                Assert.True(player.Tap("GameCore/Main/WarningTerms/MainPanel/Window/Buttons/ButtonOK"));
                Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
                // the DownLoad scene plays the movie while the files download (no movie scene follows the name)
                var movies = Transition.SceneLoader.GetRootUIComponent<UINetworkDownloadAction>().GetComponentsInChildren<UnityEngine.Video.VideoPlayer>(true);
                Assert.Contains(movies, m => m.url == GameDefine.AssetBundleUrl + "movie_1" && m.isPrepared);
                Assert.True(player.Tap("GameCore/Main/DownLoad/_nextBtn"));
                Assert.True(player.Type("GameCore/Main/TutorialName/inputName", "Hero"));
                Assert.True(player.Tap("GameCore/Main/TutorialName/btnDecide"));
                Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
                // the talk before the quest tells what it asks, and ends on its choice: the tutorial quest
                Assert.Contains("GameCore/Main/EasyStory/textLabel  \"Battles here are English quizzes.\"", player.Screen());
                Talk(player, "GameCore/Main/EasyStory/");
                Assert.True(player.Tap("GameCore/Main/EasyStory/Select1"));
                Assert.Equal("Battle", player.SceneName);
                Assert.Equal(3, UserModel.myUser.tutorialPoint);

                // the battle: its tips (help pages) are closed, the rounds answered right
                int tips = 0;
                for (int step = 0; step < 20 && player.SceneName == "Battle"; step++)
                {
                    string screen = player.Screen();
                    if (screen.Contains("GameCore/Front/EasyStory/nextButton  [tap]"))
                    {
                        Talk(player);
                        continue;
                    }
                    if (screen.Contains("GameCore/Main/FirstAccess/arrowR  [tap]"))
                    {
                        Assert.DoesNotContain("GameCore/Main/FirstAccess#2/", screen);
                        // its right arrow turns the first page (no left arrow) to the next (the left arrow shows)
                        Assert.DoesNotContain("GameCore/Main/FirstAccess/arrowL", screen);
                        Assert.True(player.Tap("GameCore/Main/FirstAccess/arrowR"));
                        Assert.Contains("GameCore/Main/FirstAccess/arrowL  [tap]", player.Screen());
                        tips++;
                        PlayerHarness.CloseHelp(player);
                        continue;
                    }
                    PlayerHarness.TapGenre(player, Battle);
                    int right = BattleUIAction.Instance.GetAnswerButtonList().FindIndex(b => b.IsRight);
                    Assert.True(player.Tap(Battle + "BattleAnserButton" + (right + 1) + "/button"));
                }
                Assert.True(tips >= 1);
                Assert.Equal("QuestResult", player.SceneName);
                Assert.True(player.Tap("GameCore/Main/QuestResult/mainPanelObject/Button2"));
                Assert.Equal("DungeonResult", player.SceneName);
                Assert.True(player.Tap("GameCore/Main/DungeonResult/button"));
                Assert.Equal("Home", player.SceneName);
                Assert.Equal(5, UserModel.myUser.tutorialPoint);
                // the gacha's pointers: the gacha tab, the draw, the confirm's OK (its pointer's tap draws); clicks stay
                // off on the draw, whose tap is read raw; the result's back goes Home
                Talk(player);
                Assert.True(player.Tap("GameCore/Main/Home/FooterAnchor/Footer/Block5"));
                Talk(player);
                PlayerHarness.CloseHelp(player);
                Assert.True(player.Tap("GameCore/Main/GachaTop/formAct/btnFree1/btn"));
                Assert.True(player.Tap("GameCore/Main/WarningFit/MainPanel/Window/Buttons/ButtonOK"));
                Assert.False(TapNavigator.isPlay);
                Assert.Equal("GachaEx", player.SceneName);
                player.Tap("GameCore/Main/GachaEx/skip_animation");
                Assert.True(player.Tap("GameCore/Main/GachaNewResultEx/BtnBack"));
                Assert.Equal("Home", player.SceneName);
                Assert.Equal(7, UserModel.myUser.tutorialPoint);
                Assert.Contains("headerPrefab/playerName  [tap]  \"Hero\"", player.Screen());

                Talk(player);
                Assert.True(player.Tap("GameCore/Main/Home/FooterAnchor/Footer/Block2"));
                Assert.Equal("UnitTop", player.SceneName);
                Talk(player);
                Assert.True(player.Tap("GameCore/Main/UnitTop/AutoPartyEquipButton"));
                Assert.True(player.Tap("GameCore/Main/AutoPartyAll/MainPanel/Window/Buttons/ButtonOK"));
                Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
                Talk(player);
                PlayerHarness.CloseHelp(player);
                Assert.Equal("Home", player.SceneName);
                Assert.Equal(8, UserModel.myUser.tutorialPoint);
                // the quest's pointer, on the quest tab: it opens the world list, whose story moves the tutorial on, Home
                var scenes = new List<string>();
                UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => scenes.Add(scene.name);
                Talk(player);
                Assert.True(player.Tap("GameCore/Main/Home/FooterAnchor/Footer/Block7"));
                Talk(player);
                Assert.Equal(new[] { "WorldList", "Home" }, scenes);
                Assert.Equal(9, UserModel.myUser.tutorialPoint);
                // the missions' pointer: its tap opens the missions and ends the tutorial (tutorial/end)
                Assert.True(player.Tap("GameCore/Main/Home/Main/TopAnchor/Mission/Balloon"));
                Talk(player);
                Assert.Equal("MissionList", player.SceneName);
                Assert.False(UserModel.myUser.IsTutorial);
                // no pointer is left: the world list's went with its button
                Assert.DoesNotContain("TapNavigator", player.Tree("GameCore/Front"));
                // back Home, the mission the tutorial quest cleared is told
                Assert.True(player.Tap("GameCore/Main/MissionList/FooterAnchor/Footer/Block1"));
                Assert.Contains("OrderDetailWindow/missionDetail  \"Normal mission: Clear a dungeon\"", player.Screen());
                Assert.True(player.Tap("GameCore/Front/OrderDetailWindow/MainPanel/Window/Buttons/ButtonNG"));
                // and the day's login, which the missions' list loaded
                Assert.Contains("OrderDetailWindow/missionDetail  \"Daily mission: Log in today\"", player.Screen());
                Assert.True(player.Tap("GameCore/Front/OrderDetailWindow/MainPanel/Window/Buttons/ButtonNG"));
                Assert.False(player.TimedOut);
                Assert.Empty(player.Exceptions);
            }
        }
        finally { try { Directory.Delete(dir, true); } catch (IOException) { } }
    }

    /// <summary>The talk before the tutorial quest (tutorial point 3, where a new player who left before the quest comes
    /// back) ends on its choice; the second skips the quest: no battle, and the tutorial goes on to Home's guidance.</summary>
    [Fact]
    public void NewPlayerSkipsTheTutorialQuestByTheTalksChoice()
    {
        using (var player = new GamePlayer())
        {
            player.Boot(tutorialDone: false, loginBonus: false);
            player.Server.UserData["user_status"]["tutorial"] = 3;
            PlayerHarness.StartAndDownload(player);
            Talk(player, "GameCore/Main/EasyStory/");
            Assert.Contains("GameCore/Main/EasyStory/Select2/Label  \"Skip the tutorial quest\"", player.Screen());
            var scenes = new List<string>();
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => scenes.Add(scene.name);
            // a tap beside the choices passes nothing over: only a choice ends the talk
            Assert.True(player.Tap("GameCore/Main/EasyStory/nextButton"));
            Assert.Contains("GameCore/Main/EasyStory/Select2  [tap]", player.Screen());
            Assert.True(player.Tap("GameCore/Main/EasyStory/Select2"));
            Assert.DoesNotContain("Battle", scenes);
            Assert.Equal("Home", player.SceneName);
            Assert.Equal(7, UserModel.myUser.tutorialPoint);
            // the seed's 50 stones draw nothing: the gacha step passes on to the unit step, whose talk shows once
            Assert.Contains("GameCore/Front/EasyStory/textLabel  \"Next, set up your party.\"", player.Screen());
            Assert.DoesNotContain("GameCore/Front/EasyStory#2", player.Screen());
            Assert.False(player.TimedOut);
            Assert.Empty(player.Exceptions);
        }
    }

    /// <summary>AP short of a dungeon's cost: the recovery window's second button spends AP stones
    /// (MASTER_ITEM_ID_AP_STONE, one per missing AP), and the dungeon starts on them.</summary>
    [Fact]
    public void ApStonesPayForADungeonWhenApIsShort()
    {
        string dir = SeedWith("\"now_ap\": 20", "\"now_ap\": 0");
        try
        {
            using (var player = new GamePlayer())
            {
                player.Boot(tutorialDone: true, loginBonus: false, serverDataDir: dir);
                PlayerHarness.StartAndDownload(player);
                Assert.Equal(0, UserModel.myUser.nowAp);
                Assert.Equal(2, UserItemModels.Instance.GetApStoneCount());
                Assert.True(player.Tap("GameCore/Main/Home/FooterAnchor/Footer/Block7"));
                Assert.True(player.Tap("GameCore/Main/WorldList/_view/_scrollObjects/ButtonWorld"));
                Assert.True(player.Tap("GameCore/Main/DungeonList/_view/_scrollObjects/ButtonDungeon"));

                // Forest Path costs 1 AP: one AP stone, then the helper and the start.
                Assert.True(player.Tap("GameCore/Main/RecoveryAp/btnOk2"));
                Assert.Equal("HelperList", player.SceneName);
                Assert.True(player.Tap("GameCore/Main/HelperList/_view/_scrollObjects/ButtonHelper"));
                Assert.True(player.Tap("GameCore/Main/DungeonConfirm/MainPanel/Window/Buttons/ButtonOK"));
                Assert.Equal("Battle", player.SceneName);
                Assert.Equal(1, UserItemModels.Instance.GetApStoneCount());
                Assert.Equal(0, UserModel.myUser.nowAp);
                Assert.False(player.TimedOut);
                Assert.Empty(player.Exceptions);
            }
        }
        finally { try { Directory.Delete(dir, true); } catch (IOException) { } }
    }

    /// <summary>The other worlds: Home's tower and event entrances and the coin shop's review banner
    /// open their lists; the event dungeon is played, and the review list's question list then shows
    /// the questions answered in it (get_quiz_data is_review).</summary>
    [Fact]
    public void TowerEventAndReviewWorldsOpenAndAnEventDungeonIsPlayed()
    {
        using (var player = PlayerHarness.ToHome())
        {
            Assert.True(player.Tap("GameCore/Main/Home/btnTower"));
            Assert.Equal("DungeonTowerList", player.SceneName);
            Assert.Contains("_nameLabel  \"Floor 1\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/DungeonTowerList/FooterAnchor/Footer/Block1"));

            Assert.True(player.Tap("GameCore/Main/Home/btnEvent"));
            Assert.Equal("WorldEventList", player.SceneName);
            Assert.True(player.Tap("GameCore/Main/WorldEventList/_view/_scrollObjects/ButtonEvent"));
            Assert.Contains("_nameLabel  \"Fireworks Night\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/DungeonList/_view/_scrollObjects/ButtonDungeon"));
            Assert.True(player.Tap("GameCore/Main/HelperList/_view/_scrollObjects/ButtonHelper"));
            Assert.True(player.Tap("GameCore/Main/DungeonConfirm/MainPanel/Window/Buttons/ButtonOK"));
            var asked = new System.Collections.Generic.HashSet<string>();
            for (int rounds = 0; rounds < 20 && player.SceneName == "Battle"; rounds++)
            {
                PlayerHarness.TapGenre(player, Battle);
                asked.Add(player.Screen().Split('\n').First(l => l.Contains("questionLabel")).Split("questionLabel  ")[1]);
                int right = BattleUIAction.Instance.GetAnswerButtonList().FindIndex(b => b.IsRight);
                Assert.True(player.Tap(Battle + "BattleAnserButton" + (right + 1) + "/button"));
            }
            Assert.True(player.Tap("GameCore/Main/QuestResult/mainPanelObject/Button2"));
            Assert.True(UserDungeonModels.Instance.FindDungeonId(4).IsClear);
            Assert.True(player.Tap("GameCore/Main/DungeonResult/button"));
            Assert.True(player.Tap("GameCore/Main/FriendConfrimWindow/MainPanel/Window/Buttons/ButtonNG"));

            // The coin shop's fourth banner leads to the review world; its question list is what was answered.
            Assert.True(player.Tap("GameCore/Main/DungeonList/FooterAnchor/Footer/Block4"));
            PlayerHarness.CloseHelp(player);
            for (int i = 0; i < 3; i++) Assert.True(player.Tap("GameCore/Main/CoinShopTop/_BtnRightArrow"));
            Assert.True(player.Tap("GameCore/Main/CoinShopTop"));
            Assert.Equal("ReviewList", player.SceneName);
            Assert.Contains("_nameLabel  \"Review Lesson\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/ReviewList/reviewListBtn"));
            string review = player.Screen();
            Assert.Contains("DungeonQuestionWindow/questionNum  \"" + asked.Count + "\"", review);
            Assert.All(asked, q => Assert.Contains("questionName  " + q, review));
            Assert.False(player.TimedOut);
            Assert.Empty(player.Exceptions);
        }
    }

    /// <summary>The score dungeon (the second event world's): its info lists its score rewards; its battle counts the
    /// score and the challenges add theirs; the result's score window shows the score, recorded as the best, and the
    /// reward it passed (a Power Stone at 1000; not the stones at 100000), which dungeon/end gives and a window shows.</summary>
    [Fact]
    public void ScoreDungeonClearedRecordsItsScoreAndGivesItsReward()
    {
        using (var player = PlayerHarness.ToHome())
        {
            int powerStones = UserItemModels.Instance.GetItemsCount(7), stoneBefore = UserModel.myUser.freeStone;
            Assert.True(player.Tap("GameCore/Main/Home/btnEvent"));
            Assert.True(player.Tap("GameCore/Main/WorldEventList/_view/_scrollObjects/ButtonEvent#2"));
            Assert.Contains("_nameLabel  \"Score Attack\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/DungeonList/_view/_scrollObjects/ButtonDungeon/_view/_optionButtonObj"));
            Assert.True(player.Tap("GameCore/Main/DungeonInfoWindow/scoreRewardBtn"));
            Assert.Contains("DungeonInfoScoreWindow/grid/ButtonItemScore/view/nameLabel  \"Power Stone\"", player.Screen());
            Assert.Contains("DungeonInfoScoreWindow/maxScoreLabel  \"0\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/DungeonInfoScoreWindow/MainPanel/Window/Buttons/ButtonNG"));
            Assert.True(player.Tap("GameCore/Main/DungeonInfoWindow/MainPanel/Window/Buttons/ButtonNG"));

            Assert.True(player.Tap("GameCore/Main/DungeonList/_view/_scrollObjects/ButtonDungeon"));
            Assert.True(player.Tap("GameCore/Main/HelperList/_view/_scrollObjects/ButtonHelper"));
            Assert.True(player.Tap("GameCore/Main/DungeonConfirm/MainPanel/Window/Buttons/ButtonOK"));
            WinBattles(player, "unit_9");
            Assert.True(player.Tap("GameCore/Main/QuestResult/mainPanelObject/Button2"));
            Assert.Equal("DungeonResult", player.SceneName);

            // the score (the battle's and the challenges', all right: +500) is the dungeon's best; the reward it passed
            int score = UserDungeonModels.Instance.FindDungeonId(8).score;
            Assert.True(score >= 1000);
            string result = player.Screen();
            Assert.Contains("DungeonResultScoreWindow/scoreNumLabel  \"" + score + "\"", result);
            Assert.Contains("BattlePhaseScoreLabel#4/Value  \"+500\"", result);
            Assert.Contains("DungeonResultScoreRewardWindow/rewardName  \"Power Stone\"", result);
            Assert.Equal(powerStones + 1, UserItemModels.Instance.GetItemsCount(7));
            Assert.Equal(stoneBefore + 5, UserModel.myUser.freeStone);
            Assert.True(player.Tap("GameCore/Main/DungeonResultScoreRewardWindow/MainPanel/Window/Buttons/ButtonNG"));
            Assert.True(player.Tap("GameCore/Main/DungeonResultScoreWindow/MainPanel/Window/Buttons/ButtonOK"));
            Assert.DoesNotContain("DungeonResultScore", player.Screen());
            // on to the dungeon list, Alice's friend offer declined and the cleared mission's window closed
            Assert.True(player.Tap("GameCore/Main/DungeonResult/button"));
            Assert.True(player.Tap("GameCore/Main/FriendConfrimWindow/MainPanel/Window/Buttons/ButtonNG"));
            Assert.True(player.Tap("GameCore/Front/OrderDetailWindow/MainPanel/Window/Buttons/ButtonNG"));
            Assert.False(player.TimedOut);
            Assert.Empty(player.Exceptions);
        }
    }

    /// <summary>A copy of the server stand-in's seed data with one text of user.json replaced.</summary>
    static string SeedWith(string from, string to)
    {
        string seed = Path.Combine(AppContext.BaseDirectory, "GameServerData");
        string dir = Path.Combine(Path.GetTempPath(), "quest-seed-" + Guid.NewGuid().ToString("N"));
        foreach (var f in Directory.GetFiles(seed, "*", SearchOption.AllDirectories))
        {
            var dest = Path.Combine(dir, Path.GetRelativePath(seed, f));
            Directory.CreateDirectory(Path.GetDirectoryName(dest));
            File.Copy(f, dest);
        }
        var user = Path.Combine(dir, "user.json");
        File.WriteAllText(user, File.ReadAllText(user).Replace(from, to));
        return dir;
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
    public void ASkillTakesItsCostFromTheUnitsMpOnce()
    {
        var unit = new GameBattleUnit { hp = 100, nowHp = 100, mp = 100, nowMp = 100 };
        unit.ExecuteConsumeMp(30, 6);
        Assert.Equal(70, unit.nowMp);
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
