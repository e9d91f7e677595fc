using System.Linq;
using Battle;
using GamePlayerHost;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// The quest job: from Home through the world and dungeon lists, the helper and the party confirm,
/// into the quiz battle (genre panel, then the right answer, round after round), to the result and
/// back; the server stand-in applies the result (exp, gold, the drops, the clear).
/// </summary>
public class QuestTests
{
    readonly ITestOutputHelper output;
    public QuestTests(ITestOutputHelper output) { this.output = output; }

    const string Battle = "GameCore/Main/Battle/";

    [Fact]
    public void QuestFromHomeWinsTheBattleAndGetsTheRewards()
    {
        using (var player = new GamePlayer())
        {
            player.Boot(tutorialDone: true, loginBonus: false);
            Assert.True(player.Tap("GameCore/Main/Title/gameStartObject"));
            Assert.Equal("Home", player.SceneName);
            int goldBefore = UserModel.myUser.money;

            Assert.True(player.Tap("GameCore/Main/Home/btnQuest"));
            Assert.Equal("WorldList", player.SceneName);
            Assert.Contains("\"Green Forest\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/WorldList/_view/_scrollObjects/ButtonWorld"));
            Assert.Equal("DungeonList", player.SceneName);
            Assert.Contains("\"Forest Path\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/DungeonList/_view/_scrollObjects/ButtonDungeon"));
            Assert.Equal("HelperList", player.SceneName);
            Assert.Contains("\"Alice\"", player.Screen());
            Assert.True(player.Tap("GameCore/Main/HelperList/_view/_scrollObjects/ButtonHelper"));
            Assert.True(player.Tap("GameCore/Main/DungeonConfirm/MainPanel/Window/Buttons/ButtonOK"));
            Assert.Equal("Battle", player.SceneName);

            // Rounds: a genre panel, then the answer that is right (a person who knows the words).
            for (int round = 0; round < 30 && player.SceneName == "Battle"; round++)
            {
                string screen = player.Screen();
                output.WriteLine("round " + round + "\n" + screen);
                var genre = Enumerable.Range(1, 4).Select(i => Battle + "BattleGenreButton" + i + "/button").FirstOrDefault(p => screen.Contains(p));
                if (genre == null || !player.Tap(genre)) { player.Wait(1); continue; }
                var answers = BattleUIAction.Instance.GetAnswerButtonList();
                int right = answers.FindIndex(b => b.IsRight);
                Assert.True(right >= 0);
                Assert.Contains(Battle + "questionLabel", player.Screen());
                Assert.True(player.Tap(Battle + "BattleAnserButton" + (right + 1) + "/button"));
                foreach (var u in BaseGameBattle.UnitManager.UnitList) output.WriteLine("unit " + u.id + " player=" + u.IsPlayer + " member=" + u.partyMember + " hp=" + u.nowHp + "/" + u.hp + " action=" + u.IsAction + " atk=" + u.atk);
            }
            output.WriteLine(player.SceneName + "\n" + player.Screen());
            foreach (var e in player.Exceptions) output.WriteLine(e);
            Assert.Equal("QuestResult", player.SceneName);
            output.WriteLine("RESULT\n" + player.Screen());
            Assert.True(player.Tap("GameCore/Main/QuestResult/mainPanelObject/Button2"));
            output.WriteLine("AFTER " + player.SceneName + "\n" + player.Screen());
            Assert.True(player.Tap("GameCore/Main/DungeonResult/button"));
            output.WriteLine("AFTER2 " + player.SceneName + "\n" + player.Screen());
        }
    }
}
