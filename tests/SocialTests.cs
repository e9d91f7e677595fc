using System.Linq;
using GamePlayerHost;
using Xunit;

/// <summary>
/// The social jobs, driven from the start with the taps a person would use: mail, missions, the login
/// bonus on the way to Home, friends, the menu (rename, options, gift code) and the closed features
/// (guild; the arena opens, CoopTests plays co-op). The server stand-in's seed (stubs/GameServer/data): mail 1 holds 10 stones,
/// mail 2 a unit, mail 3 is a friend request from Bob (an NPC helper's player); the mission "Log in
/// today" clears when the missions load; the login bonus gives 1000 gold on day 1.
/// </summary>
public class SocialTests
{
    const string Home = "GameCore/Main/Home/";
    const string Menu = "GameCore/Main/OtherMenuList/topAnchorObject/ScrollPanel/Objects/";

    static void Tap(GamePlayer player, string path)
    {
        Assert.True(player.Tap(path), "tap refused: " + path + "\n" + player.Screen());
    }

    [Fact]
    public void MailListOpenAndReceiveGivesTheStones()
    {
        using (var player = PlayerHarness.ToHome())
        {
            int stones = UserModel.myUser.freeStone;
            Tap(player, Home + "btnMail");
            Assert.Equal("MailList", player.SceneName);
            // the stone tab shows first: the welcome mail and its 10 stones
            const string row = "GameCore/Main/MailList/topAnchorObject/ScrollPanel/Objects/ButtonMail";
            Assert.Contains(row + "/nameLabel  \"Stones×10\"", player.Screen());

            Tap(player, row);
            Assert.Contains("GameCore/Main/MailDetail/_detail  \"Thank you for playing. Here are some stones.\"", player.Screen());
            Assert.True(UserMailModels.Instance.Find(m => m.id == 1).IsOpen);

            // OK receives the present: the reward window shows it, the mail is gone, the stones are added
            Tap(player, "GameCore/Main/MailDetail/MainPanel/Window/Buttons/ButtonOK");
            string screen = player.Screen();
            Assert.Contains("GameCore/Main/ItemGetWindow/grid/ButtonDrop/view/nameLabel  \"Stones×10\"", screen);
            Assert.DoesNotContain("ItemGetWindow/MainPanel/Window/Buttons/ButtonOK", screen);
            Assert.DoesNotContain(row + "/nameLabel", screen);
            Assert.Null(UserMailModels.Instance.Find(m => m.id == 1));
            Assert.Equal(stones + 10, UserModel.myUser.freeStone);
            Tap(player, "GameCore/Main/ItemGetWindow/MainPanel/Window/Buttons/ButtonNG");

            // "receive all" takes the rest: the unit of mail 2 joins the player's units
            int units = UserUnitModels.Instance.List().Count;
            Tap(player, "GameCore/Main/MailList/receiveBtn");
            Assert.Contains("GameCore/Main/ItemGetWindow/", player.Screen());
            Assert.Equal(units + 1, UserUnitModels.Instance.List().Count);
            Assert.Null(UserMailModels.Instance.Find(m => m.id == 2));
            Assert.DoesNotContain(player.Exceptions, e => !e.Contains("_BtnLeftArrow"));
        }
    }

    [Fact]
    public void MissionListReceivesTheClearedLoginMissionAndSwitchesTab()
    {
        using (var player = PlayerHarness.ToHome())
        {
            int drinks = UserItemModels.Instance.Find(i => i.masterItemId == 9).count;
            // mission/data_load clears "Log in today" (daily): the list opens on its category and
            // the mission-clear window tells of it
            Tap(player, Home + "Main/TopAnchor/Mission/Balloon");
            Assert.Equal("MissionList", player.SceneName);
            const string row = "GameCore/Main/MissionList/grid/ButtonOrder/view";
            string screen = player.Screen();
            Assert.Contains(row + "/nameLabel  \"Log in today\"", screen);
            Assert.Contains(row + "/rewardLabel  \"AP Drink×1\"", screen);
            // (OrderDetailWindowAction keeps in a static that a window is up: a boot before this one in the
            // same process may have left it set, and then no window comes)
            if (screen.Contains("GameCore/Front/OrderDetailWindow/"))
            {
                Assert.Contains("GameCore/Front/OrderDetailWindow/missionDetail  \"Daily mission: Log in today\"", screen);
                Tap(player, "GameCore/Front/OrderDetailWindow/MainPanel/Window/Buttons/ButtonNG");
            }

            // the row is the button: the reward is received once and the daily mission leaves the list
            Tap(player, row);
            Assert.Equal(drinks + 1, UserItemModels.Instance.Find(i => i.masterItemId == 9).count);
            Assert.True(UserMissionModels.Instance.FindId(3).IsReceive);
            Assert.Contains("GameCore/Main/MissionList/missionNumLabel  \"0/0\"", player.Screen());

            // the normal tab: its two missions, neither cleared
            Tap(player, "GameCore/Main/MissionList/Tabs/Tab" + MissionCategory.Normal);
            screen = player.Screen();
            Assert.Contains(row + "/nameLabel  \"Clear a dungeon\"", screen);
            Assert.Contains("GameCore/Main/MissionList/missionNumLabel  \"0/2\"", screen);
            Assert.False(player.Tap("GameCore/Main/MissionList/Tabs/Tab5"));
            Assert.DoesNotContain(player.Exceptions, e => !e.Contains("_BtnLeftArrow"));
        }
    }

    [Fact]
    public void LoginBonusWindowOnTheWayToHomeGivesTheDaysBonus()
    {
        using (var player = PlayerHarness.ToHome(loginBonus: true))
        {
            // day 1 of the daily bonus (7 rewards: the four-a-row window), read once: 1000 gold, told
            // in a pop-up over the window that shows the seven days
            const string window = "GameCore/Main/LoginBonusWindowRow4/";
            const string pop = "GameCore/Main/LoginBonusPopWindow/";
            string screen = player.Screen();
            Assert.Contains(window + "Detail/Row1/Day1/Value  \"x1000\"", screen);
            Assert.Contains(window + "Detail/Row2/Day7/Value  \"x10\"", screen);
            Assert.Contains(pop + "itemName  \"Gold×1000\"", screen);
            Assert.DoesNotContain(pop + "MainPanel/Window/Buttons/ButtonOK", screen);
            Assert.Equal(3000 + 1000, UserModel.myUser.money);
            Assert.Equal(1, UserModel.myUser.UserLogin.loginTotalCount);
            Assert.Equal(1, UserModel.myUser.UserLogin.loginReadCount);

            Tap(player, pop + "MainPanel/Window/Buttons/ButtonNG");
            Tap(player, window + "MainPanel/Window/Buttons/ButtonNG");
            Assert.DoesNotContain(window, player.Screen());
            // then the login notices: the friend request waiting, and the news
            Assert.Contains("GameCore/Main/FriendPointWindow/_detail  \"Friend requests waiting: 1\"", player.Screen());
            Tap(player, "GameCore/Main/FriendPointWindow/MainPanel/Window/Buttons/ButtonNG");
            Assert.Contains("GameCore/Main/NetworkInfo/MainPanel/Window/Title  \"News\"", player.Screen());
            Tap(player, "GameCore/Main/NetworkInfo/closeBtn");
            Assert.DoesNotContain("GameCore/Main/NetworkInfo/", player.Screen());
            Assert.Equal("Home", player.SceneName);
            Assert.Contains(Home + "btnMail  [tap]", player.Screen());
            Assert.Equal(3000 + 1000, UserModel.myUser.money);
            Assert.DoesNotContain(player.Exceptions, e => !e.Contains("_BtnLeftArrow"));
        }
    }

    /// <summary>The daily stamina take, opened on Home: the server's clock (server.json now_date, 12:00) is within
    /// the lunch take's window (12:00 to 13:59:59, 10 AP), not the dinner one's; the lunch one is taken once.</summary>
    [Fact]
    public void DailyStaminaTakeOnHomeGivesTheOpenTakesAp()
    {
        using (var player = PlayerHarness.ToHome())
        {
            const string window = "GameCore/Main/StrengthTakeWindow/MainPanel/Window/";
            int ap = UserModel.myUser.nowAp;
            Tap(player, Home + "btnStrengthTake");
            string screen = player.Screen();
            Assert.Contains(window + "Row1/Take  [tap]", screen);
            Assert.Contains(window + "Row2/Take  [disabled]", screen);

            Tap(player, window + "Row1/Take");
            Assert.Equal(ap + 10, UserModel.myUser.nowAp);
            Assert.Equal(ap + 10, (int)player.Server.UserData["user_status"]["now_ap"]);
            Assert.Contains(window + "Row1/Take  [disabled]", player.Screen());
            Assert.DoesNotContain(player.Exceptions, e => !e.Contains("_BtnLeftArrow"));
        }
    }

    [Fact]
    public void FriendsSearchRequestAcceptFavoriteAndMail()
    {
        using (var player = PlayerHarness.ToHome())
        {
            const string list = "GameCore/Main/FriendList/";
            const string rows = list + "topAnchorObject/ScrollPanel/Objects/";
            const string warning = "GameCore/Main/Warning/MainPanel/Window/";
            const string confirm = "GameCore/Main/FriendConfrimWindow/MainPanel/Window/";
            const string detail = "GameCore/Main/FriendDetailWindow/MainPanel/Window/";
            Tap(player, Home + "Main/TopAnchor/Menu");
            Tap(player, Menu + "List0");
            Assert.Equal("FriendList", player.SceneName);
            // no friends yet; one request waits (Bob's)
            Assert.Contains(list + "maxFriendLabel  \"0 / 11\"", player.Screen());
            Assert.Contains(list + "tab2Count/tab2CountLabel  \"1\"", player.Screen());

            // search by id: the player's own id, an id nobody has, then Alice's (an NPC helper's player): a request to her is sent
            Tap(player, list + "tab3");
            Assert.Contains(list + "topInfo/topFrindId  \"200000001\"", player.Screen());
            Assert.True(player.Type(list + "topInfo/friendIdInput", "200000001"));
            Tap(player, list + "topInfo/topButton");
            Assert.Contains(warning + "Detail  \"This is your own ID.\"", player.Screen());
            Tap(player, warning + "Buttons/ButtonOK");
            Assert.True(player.Type(list + "topInfo/friendIdInput", "123456789"));
            Tap(player, list + "topInfo/topButton");
            Assert.Contains(warning + "Detail  \"No player has this ID.\"", player.Screen());
            Tap(player, warning + "Buttons/ButtonOK");
            Assert.True(player.Type(list + "topInfo/friendIdInput", "200009001"));
            Tap(player, list + "topInfo/topButton");
            Assert.Contains(confirm + "HelperPos/ButtonFriend/baseView/playerName  \"Alice\"", player.Screen());
            Tap(player, confirm + "Buttons/ButtonOK");
            Assert.Contains(warning + "Detail  \"Your friend request has been sent.\"", player.Screen());
            Tap(player, warning + "Buttons/ButtonOK");

            // recommended: the NPC helper Alice; a second request to her was sent already
            Tap(player, list + "tab4");
            Assert.Contains(rows + "ButtonFriend/baseView/playerName  \"Alice\"", player.Screen());
            Tap(player, rows + "ButtonFriend/actBtn");
            Assert.Contains(warning + "Detail  \"You have already sent a friend request to this player.\"", player.Screen());
            Tap(player, warning + "Buttons/ButtonOK");

            // Bob's request, accepted: he is a friend and the request is gone
            Tap(player, list + "tab2");
            Assert.Contains(rows + "ButtonFriend/baseView/playerName  \"Bob\"", player.Screen());
            Assert.DoesNotContain("\"Add Friend\"", player.Screen());
            Tap(player, rows + "ButtonFriend");
            Tap(player, confirm + "Buttons/ButtonOK");
            Assert.Contains(warning + "Detail  \"You are now friends.\"", player.Screen());
            Tap(player, warning + "Buttons/ButtonOK");
            Assert.Equal(1, UserModel.myUser.nowFriendCount);
            Assert.Equal("Bob", UserFriendModels.Instance.List()[0].name);
            Assert.Empty(UserMailModels.Instance.GetRequest());
            Assert.DoesNotContain(list + "tab2Count/", player.Screen());
            Tap(player, list + "tab1");
            Assert.Contains(rows + "ButtonFriend/baseView/playerName  \"Bob\"", player.Screen());
            Assert.Contains(list + "maxFriendLabel  \"1 / 11\"", player.Screen());

            // Bob made a favorite: his detail, opened again, offers to undo it
            Tap(player, rows + "ButtonFriend");
            Tap(player, detail + "Favorite/ButtonFavoriteOn");
            Tap(player, rows + "ButtonFriend");
            Assert.Contains(detail + "Favorite/ButtonFavoriteOff  [tap]", player.Screen());

            // a mail to Bob goes out with the typed text
            Tap(player, detail + "Buttons/ButtonMail");
            Assert.True(player.Type("GameCore/Main/MailSendWindow/MainPanel/Window/Input", "Hi Bob!"));
            Tap(player, "GameCore/Main/MailSendWindow/MainPanel/Window/Input/Button");
            var mail = Assert.Single(player.Server.SentMail);
            Assert.Equal(9002, (int)mail["to_user_id"]);
            Assert.Equal("Hi Bob!", (string)mail["text"]);
        }
    }

    /// <summary>The friend list's sort window: by rank, the highest first. The test gives the player two friends, Bob
    /// (rank 8) before Alice (rank 10), as the server lists them.</summary>
    [Fact]
    public void FriendListSortsByRank()
    {
        using (var player = new GamePlayer())
        {
            player.Boot(tutorialDone: true, loginBonus: false);
            player.Server.UserData["user_friend"] = System.Text.Json.Nodes.JsonNode.Parse(
                "[{\"id\": 1, \"user_id\": 9002, \"friend_user_id\": 9002, \"friend_status\": 1, \"name\": \"Bob\", \"rank\": 8, \"date\": \"2026-01-01 11:00:00\", \"unit\": {\"id\": 9002, \"master_unit_id\": 10, \"lv\": 8}},"
                + " {\"id\": 2, \"user_id\": 9001, \"friend_user_id\": 9001, \"friend_status\": 1, \"name\": \"Alice\", \"rank\": 10, \"date\": \"2026-01-01 10:00:00\", \"unit\": {\"id\": 9001, \"master_unit_id\": 9, \"lv\": 10}}]");
            PlayerHarness.StartAndDownload(player);
            const string rows = "GameCore/Main/FriendList/topAnchorObject/ScrollPanel/Objects/";
            Tap(player, Home + "Main/TopAnchor/Menu");
            Tap(player, Menu + "List0");
            Assert.Contains(rows + "ButtonFriend/baseView/playerName  \"Bob\"", player.Screen());
            Assert.Contains(rows + "ButtonFriend#2/baseView/playerName  \"Alice\"", player.Screen());

            Tap(player, "GameCore/Main/FriendList/sortBtn");
            Tap(player, "GameCore/Main/FriendSortWindow/MainPanel/Window/Sorts/Sort2");
            string screen = player.Screen();
            Assert.DoesNotContain("FriendSortWindow", screen);
            Assert.Contains(rows + "ButtonFriend/baseView/playerName  \"Alice\"", screen);
            Assert.Contains(rows + "ButtonFriend#2/baseView/playerName  \"Bob\"", screen);
            Assert.Empty(player.Exceptions);
        }
    }

    [Fact]
    public void RenameFromTheUserInfoWindow()
    {
        using (var player = PlayerHarness.ToHome())
        {
            const string info = "GameCore/Main/UserInfoWindow/";
            const string change = "GameCore/Main/UserInfoChangeNameWindow/";
            Tap(player, Home + "Main/TopAnchor/Menu");
            Tap(player, Menu + "List1");
            Assert.Contains(info + "playerName  \"Player\"", player.Screen());
            Tap(player, info + "changeNameBtn");
            Assert.True(player.Type(change + "inputName", "Hero Of Words"));
            Tap(player, change + "changeNameBtn");
            // the game asks first; yes sends user/rename
            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Detail  \"Change your name to Hero Of Words?\"", player.Screen());
            Tap(player, "GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK");
            Assert.Equal("Hero Of Words", UserModel.myUser.displayName);
            Assert.Contains(info + "playerName  \"Hero Of Words\"", player.Screen());
        }
    }

    [Fact]
    public void TitleSetFromTheUserInfoWindow()
    {
        using (var player = PlayerHarness.ToHome())
        {
            const string info = "GameCore/Main/UserInfoWindow/";
            const string degrees = "GameCore/Main/UserInfoChangeDegreeWindow/";
            Tap(player, Home + "Main/TopAnchor/Menu");
            Tap(player, Menu + "List1");
            Assert.Contains(info + "beforeDegreeLabel  \"Beginner\"", player.Screen());
            // the front titles the player has: Beginner (set) and Quiz Fan
            Tap(player, info + "changeBeforeDegreeBtn");
            Assert.Contains(degrees + "grid/ButtonUserInfoChangeDegree#2/degreelabel  \"Quiz Fan\"", player.Screen());
            Tap(player, degrees + "grid/ButtonUserInfoChangeDegree#2/btn");
            Tap(player, degrees + "MainPanel/Window/Buttons/ButtonOK");
            Assert.Equal(3, UserModel.myUser.UserStatus.GetTitleId(1));
            Assert.Equal(2, UserModel.myUser.UserStatus.GetTitleId(2));
            Assert.Contains(info + "beforeDegreeLabel  \"Quiz Fan\"", player.Screen());
            Assert.Contains(info + "afterDegreeLabel  \"Word Lover\"", player.Screen());
        }
    }

    [Fact]
    public void OptionsSaveTheSoundVolumesAndSwitches()
    {
        using (var player = PlayerHarness.ToHome())
        {
            const string options = "GameCore/Main/OptionSettingMenu/";
            const string sliders = options + "optionSetting/";
            Tap(player, Home + "Main/TopAnchor/Menu");
            Tap(player, Menu + "List5");
            Assert.DoesNotContain(options + "helpBtn", player.Screen());
            // the saved volumes (defaults on a fresh device)
            Assert.Contains(sliders + "Option1/Button  slider:0.79", player.Screen());
            Assert.Contains(sliders + "Option2/Button  slider:0.63", player.Screen());

            Assert.True(player.Slide(sliders + "Option1/Button", 0.25f));
            Assert.True(player.Slide(sliders + "Option2/Button", 0.5f));
            Assert.Equal(0.25f, UserModel.myUser.OptionBgmVol);
            Assert.Equal(0.5f, UserModel.myUser.OptionSeVol);
            // the battle text switch, off on a fresh device, turned on
            Assert.Contains(sliders + "battlTextToggle/offObj  [tap]  toggle:on", player.Screen());
            Tap(player, sliders + "battlTextToggle/onObj");
            Assert.True(UserModel.myUser.OptionBattleMessage);

            // closed and opened again, the window shows what was saved
            Tap(player, options + "MainPanel/Window/Buttons/ButtonNG");
            Assert.DoesNotContain(options, player.Screen());
            Tap(player, Menu + "List5");
            Assert.Contains(sliders + "Option1/Button  slider:0.25", player.Screen());
            Assert.Contains(sliders + "Option2/Button  slider:0.5", player.Screen());
            Assert.Contains(sliders + "Option9/Button  slider:0.78", player.Screen());
            Assert.Contains(sliders + "battlTextToggle/onObj  [tap]  toggle:on", player.Screen());
            Assert.Contains(sliders + "battlTextToggle/offObj  [tap]  toggle:off", player.Screen());
        }
    }

    [Fact]
    public void GiftCodeGivesItsRewardByMailOnce()
    {
        using (var player = PlayerHarness.ToHome())
        {
            const string code = "GameCore/Main/CodeWindow/";
            Tap(player, Home + "Main/TopAnchor/Menu");
            Tap(player, Menu + "List4");
            Assert.True(player.Type(code + "inputCode", "HELLO"));
            Tap(player, code + "exeBtn");
            // the reward shows, and waits in a new mail (the mail list is reloaded)
            Assert.Contains("GameCore/Main/ItemGetWindow/grid/ButtonDrop/view/nameLabel  \"Stones×10\"", player.Screen());
            var mail = UserMailModels.Instance.Find(m => m.name == "Gift code");
            Assert.NotNull(mail);
            Assert.Equal(3, mail.tempType);
            Assert.Equal(10, mail.tempValue);
            Tap(player, "GameCore/Main/ItemGetWindow/MainPanel/Window/Buttons/ButtonNG");

            // a second try is refused with the server's message, and no second mail comes
            Tap(player, code + "exeBtn");
            Assert.Contains("\"This code is not valid.\"", player.Screen());
            Assert.Single(UserMailModels.Instance.FindAll(m => m.name == "Gift code"));
        }
    }

    [Fact]
    public void ArenaAndGuildOpenWithoutACrash()
    {
        using (var player = PlayerHarness.ToHome())
        {
            // arena: its one event is open (ArenaTests plays it); the footer's first block goes back Home
            Tap(player, Home + "btnArena");
            Assert.Equal("ArenaTop", player.SceneName);
            PlayerHarness.CloseHelp(player);
            Tap(player, "GameCore/Main/ArenaTop/FooterAnchor/Footer/Block1");
            Assert.Equal("Home", player.SceneName);

            // guild: not in one; the search with no preference lists the NPC guilds (data/guilds.json)
            Tap(player, Home + "btnGuild");
            Assert.Equal("GuildTopPre", player.SceneName);
            PlayerHarness.CloseHelp(player);
            Tap(player, "GameCore/Main/GuildTopPre/BtnSearch");
            Tap(player, "GameCore/Main/SearchGuildWindow/SUBMIT");
            Assert.Equal("GuildSearchResult", player.SceneName);
            Assert.Equal(2, GuildModel.list.Count);

            Assert.DoesNotContain(player.Exceptions, e => !e.Contains("_BtnLeftArrow"));
        }
    }

    // ---- the rules the jobs rest on, through the game's own models ----

    static object Json(string json) => MiniJSON.Json.Deserialize(json.Replace('\'', '"'));

    const string Open = "'start_date': '2020-01-01 00:00:00', 'end_date': '2099-12-31 23:59:59'";

    [Fact]
    public void MissionListsShowReceivableFirstAndHideLockedOrReceived()
    {
        // 1 and 2 normal (1 cleared, not received; 2 at 5 of 3, not cleared), 4 normal but locked
        // behind 2, 3 daily (cleared and received)
        MasterMissionModels.Instance.Set(Json("["
            + "{'id': 1, 'category': 1, 'type': 2, 'priority': 2, 'condition_id': 0, 'value1': '1', " + Open + "},"
            + "{'id': 2, 'category': 1, 'type': 2, 'priority': 1, 'condition_id': 0, 'value1': '3', " + Open + "},"
            + "{'id': 3, 'category': 3, 'type': 2, 'priority': 1, 'condition_id': 0, 'value1': '1', " + Open + "},"
            + "{'id': 4, 'category': 1, 'type': 2, 'priority': 1, 'condition_id': 2, 'value1': '1', " + Open + "}]"));
        UserMissionModels.Instance.Set(Json("["
            + "{'id': 11, 'master_mission_id': 1, 'value': 1, 'clear': 1, 'receive_flag': 0, 'status': 1},"
            + "{'id': 12, 'master_mission_id': 2, 'value': 5, 'clear': 0, 'receive_flag': 0, 'status': 1},"
            + "{'id': 13, 'master_mission_id': 3, 'value': 1, 'clear': 1, 'receive_flag': 1, 'status': 1}]"));

        var models = MasterMissionModels.Instance;
        Assert.Equal(new[] { 1, 2 }, models.FindCategoryList(1).Select(m => m.id).OrderBy(x => x));
        Assert.Empty(models.FindCategoryList(3));
        Assert.True(models.IsMissionCategoryNotRecieve(1));
        Assert.False(models.IsMissionCategoryNotRecieve(3));
        Assert.Equal(1, models.GetShowMissionCategoryRecieve());
        // uncleared before cleared
        Assert.Equal(new[] { 2, 1 }, models.FindCategoryListSort(1).Select(m => m.id));
        // progress text stops at the goal, the rate does not
        var two = models.FindId(2);
        Assert.Equal("3/3", two.AchivementText);
        Assert.Equal(5f / 3f, two.AchivementRate, 3);
        Assert.Equal(11, models.FindId(1).UserMissionToId.id);

        // once 1 is received and 2 cleared, 2 is the one left to receive; 4 opens
        UserMissionModels.Instance.Set(Json("["
            + "{'id': 11, 'master_mission_id': 1, 'value': 1, 'clear': 1, 'receive_flag': 1, 'status': 1},"
            + "{'id': 12, 'master_mission_id': 2, 'value': 3, 'clear': 1, 'receive_flag': 0, 'status': 1},"
            + "{'id': 13, 'master_mission_id': 3, 'value': 1, 'clear': 1, 'receive_flag': 1, 'status': 1}]"));
        Assert.Equal(new[] { 1, 2, 4 }, models.FindCategoryList(1).Select(m => m.id).OrderBy(x => x));
        Assert.True(models.IsMissionCategoryNotRecieve(1));
        UserMissionModels.Instance.Set(Json("["
            + "{'id': 11, 'master_mission_id': 1, 'value': 1, 'clear': 1, 'receive_flag': 1, 'status': 1},"
            + "{'id': 12, 'master_mission_id': 2, 'value': 3, 'clear': 1, 'receive_flag': 1, 'status': 1}]"));
        Assert.False(models.IsMissionCategoryNotRecieve(1));
        // nothing to receive: category 1 still has one not received (4), so it shows
        Assert.Equal(1, models.GetShowMissionCategoryRecieve());
    }

    [Fact]
    public void MailRewardsSortIntoTabsAndOperationMailsTellTheirPresent()
    {
        UserMailModels.Instance.Set(Json("["
            + "{'id': 1, 'type': 3, 'name': 'n1', 'text': 'Hello.', 'mail_status': 0, 'temp_type': 3, 'temp_id': 1, 'temp_value': 10, 'temp_status': 0, 'status': 1},"
            + "{'id': 2, 'type': 1, 'name': 'n2', 'text': 'Hi.', 'mail_status': 1, 'temp_type': 5, 'temp_id': 2, 'temp_value': 1, 'temp_status': 0, 'status': 1},"
            + "{'id': 3, 'type': 2, 'name': 'Bob', 'text': '', 'mail_status': 0, 'temp_type': 0, 'status': 1},"
            + "{'id': 4, 'type': 2, 'name': 'Ann', 'text': '', 'mail_status': 0, 'temp_type': 0, 'status': 1},"
            + "{'id': 5, 'type': 3, 'name': 'n5', 'text': 'News.', 'mail_status': 0, 'temp_type': 0, 'status': 1}]"));
        var mails = UserMailModels.Instance;
        var stone = mails.Find(m => m.id == 1);
        // tabs by the present's type: unit, item, stone (free or paid), the rest
        Assert.Equal(MailListType.Stone, MailListType.GetType(stone));
        Assert.Equal(MailListType.Unit, MailListType.GetType(mails.Find(m => m.id == 2)));
        Assert.Equal(MailListType.Other, MailListType.GetType(mails.Find(m => m.id == 3)));
        // an operation mail names its present, then tells that it was received
        Assert.True(stone.IsNew);
        Assert.Equal(stone.GameReward.DisplayName, stone.DisplayName);
        Assert.Equal("Hello." + CustomString.Formats(Localization.Get("MailDetail_Window_Detail_1"), stone.GameReward.DisplayName), stone.DisplayText);
        stone.tempStatus = 1;
        Assert.True(stone.IsPresentOpen);
        Assert.Equal("Hello." + CustomString.Formats(Localization.Get("MailDetail_Window_Detail_2"), stone.GameReward.DisplayName), stone.DisplayText);
        // without a present: the operation title and the plain text
        var news = mails.Find(m => m.id == 5);
        Assert.Equal(Localization.Get("MailDetail_Window_Title_Operation"), news.DisplayName);
        Assert.Equal("News.", news.DisplayText);
        Assert.False(mails.Find(m => m.id == 2).IsNew);
        // friend requests are the type 2 mails, newest (last) first
        Assert.Equal(new[] { 4, 3 }, mails.GetRequest().Select(m => m.id));
    }

    [Fact]
    public void LoginBonusShowsWhileDaysAreUnreadAndWithinItsRewards()
    {
        XDate.Init("2026-01-01 12:00:00");
        MasterLoginBonusModels.Instance.Set(Json("["
            + "{'id': 1, 'name': 'Daily', " + Open + "},"
            + "{'id': 2, 'name': 'Old', 'start_date': '2020-01-01 00:00:00', 'end_date': '2020-12-31 23:59:59'},"
            + "{'id': 3, 'name': 'Short', " + Open + "}]"));
        var rewards = "{'master_login_bonus_id': 1, 'day_count': 2, 'reward_type': 2, 'reward_id': 1, 'reward_value': 200},"
            + "{'master_login_bonus_id': 1, 'day_count': 1, 'reward_type': 2, 'reward_id': 1, 'reward_value': 100},";
        for (int day = 3; day <= 5; day++)
            rewards += "{'master_login_bonus_id': 1, 'day_count': " + day + ", 'reward_type': 3, 'reward_id': 1, 'reward_value': " + day + "},";
        MasterLoginBonusRewardModels.Instance.Set(Json("[" + rewards
            + "{'master_login_bonus_id': 2, 'day_count': 1, 'reward_type': 2, 'reward_id': 1, 'reward_value': 1},"
            + "{'master_login_bonus_id': 3, 'day_count': 1, 'reward_type': 2, 'reward_id': 1, 'reward_value': 1}]"));
        // bonus 1: day 3 counted, day 2 read; bonus 2: closed; bonus 3: one reward, day 2 counted
        UserLoginBonusModels.Instance.Set(Json("["
            + "{'id': 1, 'master_login_bonus_id': 1, 'day_count': 3, 'day_read_count': 2, 'status': 1},"
            + "{'id': 2, 'master_login_bonus_id': 2, 'day_count': 3, 'day_read_count': 2, 'status': 1},"
            + "{'id': 3, 'master_login_bonus_id': 3, 'day_count': 2, 'day_read_count': 1, 'status': 1}]"));

        var masters = MasterLoginBonusModels.Instance;
        var daily = masters.Find(m => m.id == 1);
        // the rewards in day order; five of them take the five-a-row window, one the four-a-row
        Assert.Equal(new[] { 100, 200, 3, 4, 5 }, daily.RewardList.Select(r => r.reward.value));
        Assert.Equal("UI/Window/LoginBonusWindowRow5", daily.UiPrefabName);
        Assert.Equal("UI/Window/LoginBonusWindowRow4", masters.Find(m => m.id == 3).UiPrefabName);
        // to read: the open ones with days unread
        Assert.Equal(new[] { 1, 3 }, masters.GetLoginReadSyncList().Select(m => m.id));
        Assert.True(daily.IsShowLoginBonus);
        Assert.False(masters.Find(m => m.id == 2).IsShowLoginBonus);
        // day 2 of a one-reward bonus: nothing left to show
        Assert.False(masters.Find(m => m.id == 3).IsShowLoginBonus);

        // read up: nothing to sync
        UserLoginBonusModels.Instance.Set(Json("[{'id': 1, 'master_login_bonus_id': 1, 'day_count': 3, 'day_read_count': 3, 'status': 1}]"));
        Assert.Empty(masters.GetLoginReadSyncList());

        // the user's login: a read is due while the total is ahead; the day's first login has equal dates
        var login = new UserLoginModel();
        login.SetData(Json("{'total_count': 4, 'read_count': 3, 'dayfirst_date': '2026-01-01 12:00:00', 'last_login_date': '2026-01-01 12:00:00'}"));
        Assert.True(login.IsLoginReadSync);
        Assert.True(login.isDayFirst);
        login = new UserLoginModel();
        login.SetData(Json("{'total_count': 4, 'read_count': 4, 'dayfirst_date': '2026-01-01 08:00:00', 'last_login_date': '2026-01-01 12:00:00'}"));
        Assert.False(login.IsLoginReadSync);
        Assert.False(login.isDayFirst);
    }

    [Fact]
    public void LoginInfoReplyShowsOnlyForFriendPointsOrAnArenaReset()
    {
        var info = new GameLoginInfo();
        info.SetData(new JsonObject(Json("{'helper_friend_point': 0, 'helper_count': 3, 'is_reset_arena_status': 0}")));
        Assert.Equal(3, info.friendCount);
        Assert.False(info.IsShowLoginInfo());
        info.SetData(new JsonObject(Json("{'helper_friend_point': 20, 'helper_count': 3, 'is_reset_arena_status': 0}")));
        Assert.Equal(20, info.addFrindPoint);
        Assert.True(info.IsShowLoginInfo());
        info.SetData(new JsonObject(Json("{'helper_friend_point': 0, 'helper_count': 0, 'is_reset_arena_status': 1}")));
        Assert.True(info.isResetArenaStatus);
        Assert.True(info.IsShowLoginInfo());
        // no reply object: what was read stays
        info.SetData(null);
        Assert.True(info.isResetArenaStatus);
    }
}
