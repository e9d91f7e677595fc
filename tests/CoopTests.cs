using System.Linq;
using Battle;
using GamePlayerHost;
using Xunit;

/// <summary>
/// The co-op job: from Home to the co-op top (its one event, data/master.json), a room made for the event, which
/// the server stand-in fills with NPC users made from the helpers (data/helpers.json) that strike the boss on each
/// sync, the battle answered right round after round to the win, and the result: the host, damage and MVP rewards;
/// then the history lists the room. And the search by a room's key, and the limit of rooms joined at once.
/// </summary>
public class CoopTests
{
    const string Top = "GameCore/Main/CoopTop/";
    const string Battle = "GameCore/Main/CoopBattle/";

    static GamePlayer ToCoopTop()
    {
        var player = PlayerHarness.ToHome();
        Assert.True(player.Tap("GameCore/Main/Home/btnCoop"));
        Assert.Equal("CoopTop", player.SceneName);
        PlayerHarness.CloseHelp(player);
        return player;
    }

    static void Tap(GamePlayer player, string path)
    {
        Assert.True(player.Tap(path), "tap refused: " + path + "\n" + player.Screen());
    }

    /// <summary>Makes a room for the event with the first party; the battle opens with the host's help request window, closed here.</summary>
    static void MakeRoom(GamePlayer player)
    {
        Tap(player, Top + "grid/CoopButton1");
        Tap(player, "GameCore/Main/DungeonConfirm/MainPanel/Window/Buttons/ButtonOK");
        Assert.Equal("CoopBattle", player.SceneName);
        Tap(player, "GameCore/Main/CoopHelpWindow/MainPanel/Window/Buttons/ButtonNG");
    }

    /// <summary>Rounds of the battle: a genre panel, then the right (or a wrong) answer, until the battle ends.</summary>
    static void Fight(GamePlayer player, bool right)
    {
        for (int rounds = 0; rounds < 20 && player.SceneName == "CoopBattle"; rounds++)
        {
            PlayerHarness.TapGenre(player, Battle);
            int answer = BattleUIAction.Instance.GetAnswerButtonList().FindIndex(b => b.IsRight == right);
            Assert.InRange(answer, 0, 3);
            Tap(player, Battle + "BattleAnserButton" + (answer + 1) + "/button");
        }
    }

    /// <summary>The search window: the key tapped in on its digit buttons, then the search.</summary>
    static void Search(GamePlayer player, string key)
    {
        Tap(player, Top + "bottomSearchBtn");
        foreach (char digit in key) Tap(player, "GameCore/Main/CoopCodeWindow/num" + digit);
        Assert.Contains("GameCore/Main/CoopCodeWindow/numInput  input:\"" + key + "\"", player.Screen());
        Tap(player, "GameCore/Main/CoopCodeWindow/searchBtn");
    }

    [Fact]
    public void CoopFromHomeMakesARoomWinsTheBattleAndGetsTheRewards()
    {
        using (var player = ToCoopTop())
        {
            int gold = UserModel.myUser.money, stones = UserModel.myUser.freeStone;
            Assert.Contains(Top + "grid/CoopButton1/titleLabel  \"Hare Thief Raid\"", player.Screen());
            MakeRoom(player);
            // the room: the player hosts it, the two helpers' players are in it (3 of 4)
            Assert.Contains(Battle + "roomInfo/allPlayerNum  \"3/4\"", player.Screen());

            // damage dealt while a damage send is under way stays for the next send
            GameBattle.CoopManager.SetBattleDamage(1, 5);
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<QuizBattleCoopController>().SendBattleDamage());
            GameBattle.CoopManager.SetBattleDamage(1, 7);
            player.Wait(1f);
            Assert.Equal(7, GameBattle.CoopManager.DicBattleDamage.Single()["value"]);

            // right answers, round after round, until the boss falls and the result shows
            Fight(player, true);
            Assert.Equal("CoopBattleResult", player.SceneName);

            // the win: the player hosted the room and dealt the most damage: host 500 gold, damage rank 1 5 stones, MVP 10 stones
            const string result = "GameCore/Main/CoopBattleResult/";
            string shown = player.Screen();
            Assert.Contains(result + "hostName  \"Player\"", shown);
            Assert.Contains(result + "hostReward/view/valueLabel  \"×500\"", shown);
            Assert.Contains(result + "damageReward/view/valueLabel  \"×5\"", shown);
            Assert.Contains(result + "mvpName  \"Player\"", shown);
            Assert.Contains(result + "mvpReward/view/valueLabel  \"×10\"", shown);
            foreach (var stamp in new[] { "hostStamp", "mvpStamp", "damageStamp" }) Assert.Contains(result + stamp + "  sprite:login_stamp2", shown);
            Assert.Equal(gold + 500, UserModel.myUser.money);
            Assert.Equal(stones + 15, UserModel.myUser.freeStone);

            // back to the co-op top's history, which lists the won room (its boss beaten, its rewards' time running)
            Tap(player, result + "nextBtn");
            Assert.Equal("CoopTop", player.SceneName);
            shown = player.Screen();
            Assert.Contains(Top + "tab3  [tap]  toggle:on", shown);
            Assert.Contains(Top + "grid/CoopButton1/titleLabel  \"Hare Thief Raid\"", shown);
            Assert.Contains(Top + "grid/CoopButton1/hpSlider  slider:0", shown);
            Assert.Contains(Top + "grid/CoopButton1/timeLimitLabel  \"Claim within ", shown);
            Assert.False(player.TimedOut);
            Assert.Empty(player.Exceptions);
        }
    }

    [Fact]
    public void CoopSearchByKeyFindsNoRoomThenJoinsTheRoomOfTheKey()
    {
        using (var player = ToCoopTop())
        {
            // no room has the key: the client's notice
            Search(player, "00000");
            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Detail  \"There are no co-op battles to join now.\"", player.Screen());
            Tap(player, "GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK");

            // a room made and lost (wrong answers): it stays open, 3 of 4, until its time is up
            MakeRoom(player);
            string key = UserModel.myUser.CoopUserAction.roomKey;
            Fight(player, false);
            Assert.Equal("CoopBattleResultFailed", player.SceneName);
            Tap(player, "GameCore/Main/CoopBattleResultFailed/nextBtn");
            Assert.Equal("CoopTop", player.SceneName);

            // its key finds it (the help tab shows what a search finds); entry joins it and its battle starts again
            Tap(player, Top + "tab2");
            Search(player, key);
            Assert.Contains(Top + "grid/CoopButton1/titleLabel  \"Hare Thief Raid\"", player.Screen());
            Tap(player, Top + "grid/CoopButton1/buttonObj");
            Tap(player, "GameCore/Main/DungeonConfirm/MainPanel/Window/Buttons/ButtonOK");
            Assert.Equal("CoopBattle", player.SceneName);
            Assert.Equal(key, UserModel.myUser.CoopUserAction.roomKey);

            // won now: the helpers, who struck the boss on every sync while the player missed, dealt the most damage, so
            // one of them is the MVP (the result names the MVP); the player's stamps are the host's only
            Fight(player, true);
            Assert.Equal("CoopBattleResult", player.SceneName);
            string shown = player.Screen();
            Assert.Contains("GameCore/Main/CoopBattleResult/mvpName  \"Bob\"", shown);
            Assert.Contains("GameCore/Main/CoopBattleResult/hostStamp  sprite:login_stamp2", shown);
            Assert.DoesNotContain("mvpStamp", shown);
            Assert.DoesNotContain("damageStamp", shown);
            Assert.False(player.TimedOut);
            Assert.Empty(player.Exceptions);
        }
    }

    [Fact]
    public void CoopEntryIsRefusedWhileTheHistoryHoldsTheLimitOfJoinedRooms()
    {
        using (var player = PlayerHarness.ToHome())
        {
            // three rooms the player joined (entry_status 1), as many as SAME_TIME_COOP_BATTLE_COUNT allows
            var rooms = new System.Text.Json.Nodes.JsonArray();
            for (int id = 1; id <= 3; id++)
                rooms.Add(System.Text.Json.Nodes.JsonNode.Parse("{\"id\":" + id + ",\"coop_master_event_id\":1,\"now_hp\":10,\"max_hp\":10,"
                    + "\"room_key\":\"1000" + id + "\",\"start_date\":\"2020-01-01 00:00:00\",\"end_date\":\"2099-01-01 00:00:00\","
                    + "\"valid_date\":\"2099-01-02 00:00:00\",\"help_mode\":0,\"in_history\":true,\"members\":[],\"actions\":[]}"));
            player.Server.UserData["coop_room"] = rooms;
            Assert.True(player.Tap("GameCore/Main/Home/btnCoop"));
            PlayerHarness.CloseHelp(player);

            Tap(player, Top + "grid/CoopButton1");
            const string limit = "You can take part in at most 3 co-op battles at once.";
            Assert.Contains("GameCore/Main/Warning/MainPanel/Window/Detail  \"" + limit + "\"", player.Screen());
            Assert.Null(NGUIInput.Find("GameCore/Main/DungeonConfirm"));
            Assert.Empty(player.Exceptions);
        }
    }
}
