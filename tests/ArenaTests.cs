using System.Linq;
using Battle;
using GamePlayerHost;
using Xunit;

/// <summary>
/// The arena job: from Home to the arena top (its one open event, data/master.json), the opponent
/// chosen by the rank to challenge, the arena battle against the NPC user the server stand-in makes
/// from a helper (data/helpers.json), answered right round after round, and the result: the win, the
/// rank points and the medals, which the server and the game now hold; a second battle, lost with wrong
/// answers from Silver's 100 points (the loss's medals, the drop to Bronze); the last season's user and
/// guild rankings (the seed's rows); then a buy in the medal shop, which shows the medals held.
/// </summary>
public class ArenaTests
{
    const string Top = "GameCore/Main/ArenaTop/";
    const string Battle = "GameCore/Main/BattleArena/";

    [Fact]
    public void ArenaFromHomeWinsABattleAndGetsPointsAndMedals()
    {
        using (var player = PlayerHarness.ToHome())
        {
            Assert.True(player.Tap("GameCore/Main/Home/btnArena"));
            Assert.Equal("ArenaTop", player.SceneName);
            PlayerHarness.CloseHelp(player);
            Assert.Contains(Top + "arenaRankLabel  \"Bronze\"", player.Screen());
            // no guild event: the last season's block names the ended season (data/master.json, master_arena_event 2)
            Assert.Contains(Top + "prevSeason  \"2019/12/01 ~ 2019/12/31\"", player.Screen());

            // the opponent: the rank to challenge (Bronze, the only one open at 0 points)
            Assert.True(player.Tap(Top + "changeChallngeBtn"));
            Assert.True(player.Tap("GameCore/Main/ArenaSelectWindow/grid/ButtonArenaSelect/btn"));
            Assert.True(player.Tap(Top + "battleBtn"));
            Assert.True(player.Tap("GameCore/Main/DungeonConfirm/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal("BattleArena", player.SceneName);
            Assert.Contains(Battle + "startAction/enemyName  \"Alice\"", player.Screen());

            // rounds: a genre panel, then the right answer, until the opponent is beaten and the result shows
            for (int rounds = 0; rounds < 20 && player.SceneName == "BattleArena"; rounds++)
            {
                PlayerHarness.TapGenre(player, Battle);
                Assert.Matches("questionLabel  \"What does .+ mean\\?\"", player.Screen());
                int right = BattleUIAction.Instance.GetAnswerButtonList().FindIndex(b => b.IsRight);
                Assert.InRange(right, 0, 3);
                Assert.True(player.Tap(Battle + "BattleAnserButton" + (right + 1) + "/button"));
            }
            Assert.Equal("ArenaResult", player.SceneName);

            // the win: 30 rank points (30% of the way to Silver at 100), 30 event points and Bronze's
            // 10 medals, held by the server and the game
            string result = player.Screen();
            Assert.Contains("grid/ButtonDrop/view/nameLabel  \"Arena Medals×10\"", result);
            Assert.Contains("ArenaResult/addEventPoint  \"30\"", result);
            Assert.Contains("ArenaResult/rankRate  \"30%\"", result);
            var server = player.Server.UserData;
            Assert.Equal(30, (int)server["user_arena_status"]["rank_point"]);
            Assert.Equal(10, (int)server["user_status"]["arena_medal"]);
            Assert.Equal(30, UserModel.myUser.UserArenaStatus.rankPoint);
            Assert.Equal(10, UserModel.myUser.UserStatus.arenaMedal);

            // back to the arena top, which shows the new points
            Assert.True(player.Tap("GameCore/Main/ArenaResult/backBtn"));
            Assert.Equal("ArenaTop", player.SceneName);
            Assert.Contains(Top + "arenaPointLabel  \"30%\"", player.Screen());

            // a battle lost: a wrong answer each round (the question's time runs out as the player waits), while the
            // opponent answers within its tries (safe_wrong_count 2); the loss takes 10 rank points and gives 2 medals.
            // Held at Silver's 100 points, the loss drops the player to Bronze.
            server["user_arena_status"]["rank_point"] = 100;
            server["user_arena_status"]["master_arena_rank_id"] = 2;
            Assert.True(player.Tap(Top + "battleBtn"));
            Assert.True(player.Tap("GameCore/Main/DungeonConfirm/MainPanel/Window/Buttons/ButtonOK"));
            for (int rounds = 0; rounds < 20 && player.SceneName == "BattleArena"; rounds++)
            {
                PlayerHarness.TapGenre(player, Battle);
                int wrong = BattleUIAction.Instance.GetAnswerButtonList().FindIndex(b => !b.IsRight);
                Assert.True(player.Tap(Battle + "BattleAnserButton" + (wrong + 1) + "/button"));
            }
            Assert.Contains("grid/ButtonDrop/view/nameLabel  \"Arena Medals×2\"", player.Screen());
            Assert.Contains("underRankText\n", player.Tree("GameCore/Main/ArenaResult"));
            Assert.Equal(12, (int)server["user_status"]["arena_medal"]);
            Assert.Equal(12, UserModel.myUser.UserStatus.arenaMedal);
            Assert.True(player.Tap("GameCore/Main/ArenaResult/backBtn"));
            Assert.Contains(Top + "arenaPointLabel  \"90%\"", player.Screen());

            // no guild event (is_event 0): the top's rankings are the last season's, as data/helpers.json and
            // data/guilds.json hold them, not this season's points; the list starts at the rank chosen
            const string rows = "GameCore/Main/ArenaRanking/view/grid/ButtonArenaRanking";
            Assert.True(player.Tap(Top + "rankingBtn"));
            string last = player.Screen();
            Assert.Contains(rows + "/playerName  \"Alice\"", last);
            Assert.Contains(rows + "/scoreNum  \"240\"", last);
            Assert.Contains(rows + "/rankNum  \"Silver(70%)\"", last);
            Assert.Contains(rows + "#2/playerName  \"Bob\"", last);
            Assert.Contains(rows + "#2/scoreNum  \"180\"", last);
            Assert.DoesNotContain(rows + "#3", last);
            // the blocks of ARENA_RANKING_GET_COUNT (10) each: the second starts at rank 10, below the season's two players
            Assert.True(player.Tap("GameCore/Main/ArenaRanking/view/rankingSelectBtn"));
            Assert.Contains("ButtonArenaRankingSelect#2/name  \"Rank 10-20\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/ArenaRankingSelectWindow/grid/ButtonArenaRankingSelect#2/btn"));
            last = player.Screen();
            Assert.Contains("GameCore/Main/ArenaRanking/view/rankingSelectLabel  \"Rank 10\"", last);
            Assert.DoesNotContain(rows, last);
            Assert.True(player.Tap("GameCore/Main/ArenaRanking/HeaderAnchor/headerPrefab/backButton"));
            Assert.True(player.Tap(Top + "guildRankingBtn"));
            Assert.Contains("ButtonArenaGuildRanking/guildName  \"Readers' Club\"", player.Screen());
            Assert.Contains("ButtonArenaGuildRanking/eventPoint  \"240\"", player.Screen());
            Assert.Contains("ButtonArenaGuildRanking#2/guildName  \"Silent Readers\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/ArenaGuildRanking/HeaderAnchor/headerPrefab/backButton"));

            // the medal shop (data/master.json: a potion for 5 medals): one bought
            int potions = UserItemModels.Instance.GetItemsCount(1);
            Assert.True(player.Tap(Top + "itemShopBtn"));
            Assert.Equal("CoinShopTradeList", player.SceneName);
            const string potion = "GameCore/Main/CoinShopTradeList/grid/ButtonTradeItem";
            Assert.Contains(potion + "/view/_goldLabel  \"5\"", player.Screen());
            Assert.Contains("CoinShopTradeList/medal/itemNum  \"12\"", player.Screen());
            Assert.True(player.Tap(potion));
            Assert.True(player.Tap("GameCore/Main/Warning/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal(7, UserModel.myUser.UserStatus.arenaMedal);
            Assert.Equal(7, (int)player.Server.UserData["user_status"]["arena_medal"]);
            Assert.Equal(potions + 1, UserItemModels.Instance.GetItemsCount(1));
            Assert.False(player.TimedOut);
            Assert.Empty(player.Exceptions);
        }
    }
}
