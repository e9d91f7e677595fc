/*
 * Settles an arena match that reaches the turn limit. The state plays the field animation and
 * scores the alive units in an ArenaTurnEndModel. It then shows the finish panel until the panel
 * ends or a tap is released. Last, it queues the win or lose state from the model's verdict.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// Scores a match that reaches the turn limit. The alive count is compared first. HP is
    /// compared only when both sides have the same number of units alive.
    /// </summary>
    public class ArenaTurnEndModel
    {
        /// <summary>
        /// This is a sum of nowHp/hp over the alive units, not an average: two units at half HP
        /// give 1.0.
        /// </summary>
        public float playerTotalHpRate { get; set; }
        public float enemyTotalHpRate { get; set; }

        public int playerAliveCount { get; set; }
        public int enemyAliveCount { get; set; }

        public string PlayerTotalHpText
        {
            get {
                // The "P" format multiplies by 100 and uses the culture's percent digits; in the
                // invariant culture 0.5 becomes "50.00 %".
                return playerTotalHpRate.ToString("P");
            }
        }
        public string EnemyTotalHpText
        {
            get {
                return enemyTotalHpRate.ToString("P");
            }
        }

        /// <summary>
        /// An alive-count loss is a loss. Only an equal alive count falls through to the HP
        /// comparison.
        /// </summary>
        public bool IsPlayerWin()
        {
            // 残存人数
            if(IsPlayerAliveWin()) return true;
            // Example: 3 alive against 2 wins at once, and 2 against 3 loses at once; 3 against 3
            // goes on to the HP comparison.
            if(playerAliveCount < enemyAliveCount) return false;

            // 残存HP
            if(IsPlayerHpWin()) return true;

            return false;
        }
        public bool IsPlayerAliveWin()
        {
            return playerAliveCount > enemyAliveCount;
        }
        public bool IsPlayerHpWin()
        {
            // Equal totals count as a player win.
            return playerTotalHpRate >= enemyTotalHpRate;
        }

        public static ArenaTurnEndModel Check()
        {
			ArenaTurnEndModel ret = new ArenaTurnEndModel();

			// プレイヤー残存数
			List<GameBattleUnit> alivePlayers = BaseGameBattle.UnitManager.GetUnitByAlivePlayers();
			List<GameBattleUnit> aliveEnemies = BaseGameBattle.UnitManager.GetUnitByAliveEnemies();
			ret.playerAliveCount = alivePlayers.Count;
			ret.enemyAliveCount = aliveEnemies.Count;

			float plRate = 0.0f;
			foreach (var unit in alivePlayers)
			{
				// プレイヤー残存HP率
				plRate = (float)unit.nowHp/(float)unit.hp;
				ret.playerTotalHpRate += plRate;
			}

			float enRate = 0.0f;
			foreach (var unit in aliveEnemies)
			{
				// エネミー残存HP率
				enRate = (float)unit.nowHp/(float)unit.hp;
				ret.enemyTotalHpRate += enRate;
			}

            // 表示上同率の場合
            if(ret.PlayerTotalHpText == ret.EnemyTotalHpText)
            {
                ret.playerTotalHpRate += 0.01f;
            }

            return ret;
        }
    }

    public class BattleStateArenaCheckMaxTurn : BaseBattleState
    {
        private BattleUIAction ba;
        private Coroutine corUpdate;

        public BattleStateArenaCheckMaxTurn(BattleUIAction battleAction)
        {
            this.ba = battleAction;
        }

        public override void Begin()
        {
            Debug.Log("BattleStateArenaCheckMaxTurn");
            base.Begin();
            corUpdate = ba.StartCoroutine(CorUpdate1());
        }
        public override void Update()
        {
            base.Update();
        }
        public override void End()
        {
            base.End();
            if(corUpdate != null) ba.StopCoroutine(corUpdate);
        }
        
        public IEnumerator CorUpdate1()
        {
            GameCore.instance.ActiveClick(false);

            int animNum = 0; // フィールド

            BattleUIAction.BattleAnimationData animData = ba.PlayStartAnim(animNum);
			// Scoring starts after 60% of the field animation's endTime, in real time.
			yield return new WaitForSecondsRealtime(animData.endTime * 0.6f);


            ArenaTurnEndModel checkModel = ArenaTurnEndModel.Check();


            BattleArenaFnishAction act = BattleArenaFnishAction.Create(GameCore.instance.Main, checkModel);
            // The wait ends when the finish panel reports IsEnd or a tap is released, whichever
            // comes first.
            while(!act.IsEnd)
            {
                if(SingletonMonoBehaviour<ClickManager>.Instance.IsRelease)
                {
                    break;
                }

				yield return null;
            }

            if(checkModel.IsPlayerWin())
            {
                // 勝利
                SetNextState(new BattleStateArenaWin(ba));
            }
            else
            {
                // 敗北
                SetNextState(new BattleStateArenaLose(ba));
            }
            yield break;
        }
    }
}
