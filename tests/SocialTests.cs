using System.Linq;
using GamePlayerHost;
using Xunit;

/// <summary>
/// The social jobs, driven from the start with the taps a person would use: mail, missions, the login
/// bonus on the way to Home, friends, the menu (rename, options, gift code) and the closed features
/// (arena, coop, guild). The server stand-in's seed (stubs/GameServer/data): mail 1 holds 10 stones,
/// mail 2 a unit, mail 3 is a friend request from Bob (an NPC helper's player); the mission "Log in
/// today" clears when the missions load; the login bonus gives 1000 gold on day 1.
/// </summary>
public class SocialTests
{
    const string Home = "GameCore/Main/Home/";
    const string Menu = "GameCore/Main/OtherMenuList/topAnchorObject/ScrollPanel/Objects/";

    static GamePlayer ToHome(bool loginBonus = false)
    {
        var player = new GamePlayer();
        player.Boot(tutorialDone: true, loginBonus: loginBonus);
        Assert.True(player.Tap("GameCore/Main/Title/gameStartObject"));
        Assert.Equal("Home", player.SceneName);
        return player;
    }

    static void Tap(GamePlayer player, string path)
    {
        Assert.True(player.Tap(path), "tap refused: " + path + "\n" + player.Screen());
    }

    [Fact]
    public void MailListOpenAndReceiveGivesTheStones()
    {
        using (var player = ToHome())
        {
            int stones = UserModel.myUser.freeStone;
            Tap(player, Home + "btnMail");
            Assert.Equal("MailList", player.SceneName);
            // the stone tab shows first: the welcome mail and its 10 stones
            const string row = "GameCore/Main/MailList/topAnchorObject/ScrollPanel/Objects/ButtonMail";
            Assert.Contains(row + "/nameLabel  \"STONE×10\"", player.Screen());

            Tap(player, row);
            Assert.Contains("GameCore/Main/MailDetail/_detail  \"Thank you for playing. Here are some stones.\"", player.Screen());
            Assert.True(UserMailModels.Instance.Find(m => m.id == 1).IsOpen);

            // OK receives the present: the reward window shows it, the mail is gone, the stones are added
            Tap(player, "GameCore/Main/MailDetail/MainPanel/Window/Buttons/ButtonOK");
            string screen = player.Screen();
            Assert.Contains("GameCore/Main/ItemGetWindow/grid/ButtonDrop/view/nameLabel  \"STONE×10\"", screen);
            Assert.DoesNotContain(row + "/nameLabel", screen);
            Assert.Null(UserMailModels.Instance.Find(m => m.id == 1));
            Assert.Equal(stones + 10, UserModel.myUser.freeStone);
            Assert.DoesNotContain(player.Exceptions, e => !e.Contains("_BtnLeftArrow"));
        }
    }

    [Fact]
    public void MissionListReceivesTheClearedLoginMission()
    {
        using (var player = ToHome())
        {
            int drinks = UserItemModels.Instance.Find(i => i.masterItemId == 9).count;
            // mission/data_load clears "Log in today" (daily): the list opens on its category and
            // the mission-clear window tells of it
            Tap(player, Home + "btnMission");
            Assert.Equal("MissionList", player.SceneName);
            const string row = "GameCore/Main/MissionList/grid/ButtonOrder/view";
            string screen = player.Screen();
            Assert.Contains(row + "/nameLabel  \"Log in today\"", screen);
            Assert.Contains(row + "/rewardLabel  \"AP Drink×1\"", screen);
            Assert.Contains("GameCore/Front/OrderDetailWindow/missionDetail", screen);
            Tap(player, "GameCore/Front/OrderDetailWindow/MainPanel/Window/Buttons/ButtonNG");

            // the row is the button: the reward is received once and the daily mission leaves the list
            Tap(player, row);
            Assert.Equal(drinks + 1, UserItemModels.Instance.Find(i => i.masterItemId == 9).count);
            Assert.True(UserMissionModels.Instance.FindId(3).IsReceive);
            Assert.Contains("GameCore/Main/MissionList/missionNumLabel  \"0/0\"", player.Screen());
        }
    }

    [Fact]
    public void LoginBonusWindowOnTheWayToHomeGivesTheDaysBonus()
    {
        using (var player = ToHome(loginBonus: true))
        {
            // day 1 of the daily bonus (7 rewards: the four-a-row window): 1000 gold, read once
            const string window = "GameCore/Main/LoginBonusWindowRow4/";
            Assert.Contains(window + "MainPanel/Window/Buttons/ButtonNG", player.Screen());
            Assert.Equal(3000 + 1000, UserModel.myUser.money);
            Assert.Equal(1, UserModel.myUser.UserLogin.loginTotalCount);
            Assert.Equal(1, UserModel.myUser.UserLogin.loginReadCount);

            Tap(player, window + "MainPanel/Window/Buttons/ButtonNG");
            Assert.DoesNotContain(window, player.Screen());
            Assert.Equal("Home", player.SceneName);
            Assert.Contains(Home + "btnMail  [tap]", player.Screen());
        }
    }

    [Fact]
    public void FriendsSearchRequestAndAccept()
    {
        using (var player = ToHome())
        {
            const string list = "GameCore/Main/FriendList/";
            const string rows = list + "topAnchorObject/ScrollPanel/Objects/";
            const string warning = "GameCore/Main/Warning/MainPanel/Window/";
            Tap(player, Home + "btnMenu");
            Tap(player, Menu + "List0");
            Assert.Equal("FriendList", player.SceneName);
            // no friends yet; one request waits (Bob's)
            Assert.Contains(list + "maxFriendLabel  \"0 / 11\"", player.Screen());
            Assert.Contains(list + "tab2CountLabel  \"1\"", player.Screen());

            // search by id: the player's own id, then an id nobody has
            Tap(player, list + "tab3");
            Assert.Contains(list + "topFrindId  \"200000001\"", player.Screen());
            Assert.True(player.Type(list + "friendIdInput", "200000001"));
            Tap(player, list + "topButton");
            Assert.Contains(warning + "Detail  \"Warning_FriendSearchIdDetail_Mine\"", player.Screen());
            Tap(player, warning + "Buttons/ButtonOK");
            Assert.True(player.Type(list + "friendIdInput", "123456789"));
            Tap(player, list + "topButton");
            Assert.Contains(warning + "Detail  \"Warning_FriendSearchIdDetail_None\"", player.Screen());
            Tap(player, warning + "Buttons/ButtonOK");

            // recommended: the NPC helper Alice; a request to her is sent
            Tap(player, list + "tab4");
            Assert.Contains(rows + "ButtonFriend/baseView/playerName  \"Alice\"", player.Screen());
            Tap(player, rows + "ButtonFriend/actBtn");
            Assert.Contains(warning + "Detail  \"Warning_FriendRequestDetail_End\"", player.Screen());
            Tap(player, warning + "Buttons/ButtonOK");

            // Bob's request, accepted: he is a friend and the request is gone
            Tap(player, list + "tab2");
            Assert.Contains(rows + "ButtonFriend/baseView/playerName  \"Bob\"", player.Screen());
            Tap(player, rows + "ButtonFriend");
            Tap(player, "GameCore/Main/FriendConfrimWindow/MainPanel/Window/Buttons/ButtonOK");
            Assert.Contains(warning + "Detail  \"Warning_FriendApplyDetail_End\"", player.Screen());
            Tap(player, warning + "Buttons/ButtonOK");
            Assert.Equal(1, UserModel.myUser.nowFriendCount);
            Assert.Equal("Bob", UserFriendModels.Instance.List()[0].name);
            Assert.Empty(UserMailModels.Instance.GetRequest());
            Tap(player, list + "tab1");
            Assert.Contains(rows + "ButtonFriend/baseView/playerName  \"Bob\"", player.Screen());
            Assert.Contains(list + "maxFriendLabel  \"1 / 11\"", player.Screen());
        }
    }

    [Fact]
    public void RenameFromTheUserInfoWindow()
    {
        using (var player = ToHome())
        {
            const string info = "GameCore/Main/UserInfoWindow/";
            const string change = "GameCore/Main/UserInfoChangeNameWindow/";
            Tap(player, Home + "btnMenu");
            Tap(player, Menu + "List1");
            Assert.Contains(info + "playerName  \"Player\"", player.Screen());
            Tap(player, info + "changeNameBtn");
            Assert.True(player.Type(change + "inputName", "Hero Of Words"));
            Tap(player, change + "changeNameBtn");
            // the game asks first; yes sends user/rename
            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Detail  \"Warning_PlayerNameChangeDetail\"", player.Screen());
            Tap(player, "GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK");
            Assert.Equal("Hero Of Words", UserModel.myUser.displayName);
            Assert.Contains(info + "playerName  \"Hero Of Words\"", player.Screen());
        }
    }

    [Fact]
    public void GiftCodeGivesItsRewardByMailOnce()
    {
        using (var player = ToHome())
        {
            const string code = "GameCore/Main/CodeWindow/";
            Tap(player, Home + "btnMenu");
            Tap(player, Menu + "List3");
            Assert.True(player.Type(code + "inputCode", "HELLO"));
            Tap(player, code + "exeBtn");
            // the reward shows, and waits in a new mail (the mail list is reloaded)
            Assert.Contains("GameCore/Main/ItemGetWindow/grid/ButtonDrop/view/nameLabel  \"STONE×10\"", player.Screen());
            var mail = UserMailModels.Instance.Find(m => m.name == "Gift code");
            Assert.NotNull(mail);
            Assert.Equal(3, mail.tempType);
            Assert.Equal(10, mail.tempValue);
            Tap(player, "GameCore/Main/ItemGetWindow/MainPanel/Window/Buttons/ButtonOK");

            // a second try is refused with the server's message, and no second mail comes
            Tap(player, code + "exeBtn");
            Assert.Contains("\"This code is not valid.\"", player.Screen());
            Assert.Single(UserMailModels.Instance.FindAll(m => m.name == "Gift code"));
        }
    }

    [Fact]
    public void ArenaCoopAndGuildAreClosedWithoutACrash()
    {
        using (var player = ToHome())
        {
            const string warning = "GameCore/Main/Warning/MainPanel/Window/";
            // arena: no event is open
            Tap(player, Home + "btnArena");
            Assert.Contains(warning + "Detail  \"Warning_ArenaDetail_None\"", player.Screen());
            Tap(player, warning + "Buttons/ButtonOK");
            Assert.Equal("Home", player.SceneName);

            // coop: no room is listed; the footer's first block goes back Home
            Tap(player, Home + "btnCoop");
            Assert.Equal("CoopTop", player.SceneName);
            Tap(player, "GameCore/Main/FirstAccess/_closeButton");
            Assert.Contains("GameCore/Main/CoopTop/noneLabel  \"CoopList_MainPanel_NoneText_Challenge\"", player.Screen());
            Tap(player, "GameCore/Main/CoopTop/FooterAnchor/footerPrefab/block1");
            Assert.Equal("Home", player.SceneName);

            // guild: not in one; the search is refused by the server, which the game tells as a net error
            Tap(player, Home + "btnGuild");
            Assert.Equal("GuildTopPre", player.SceneName);
            Tap(player, "GameCore/Main/FirstAccess/_closeButton");
            Tap(player, "GameCore/Main/GuildTopPre/BtnSearch");
            Tap(player, "GameCore/Main/SearchGuildWindow/SUBMIT");
            Assert.Contains(warning + "Detail  \"Warning_NetErrorDetail_Update\"", player.Screen());
            Tap(player, warning + "Buttons/ButtonOK");
            Assert.Equal("GuildTopPre", player.SceneName);

            Assert.DoesNotContain(player.Exceptions, e => !e.Contains("_BtnLeftArrow"));
        }
    }
}
