/*
 * Plays the enemy side of a coop turn in one coroutine. Each acting enemy chooses a command
 * through EnemyAI, and enemies act in descending priority with a wait after each. Dead units are
 * then processed, the turn closes with BattleTurnEndProcess(false), and the state moves to
 * BattleStateCoopNext. Battle speed drives the time scale while the state runs, and End restores
 * the default and stops the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// 敵から攻撃演出時
    /// </summary>
    public class BattleStateCoopEnemyAttack : BaseBattleState
    {
        #region define instance value
        private BattleUIAction ba;
        #endregion

        private Coroutine corUpdate;

        public BattleStateCoopEnemyAttack(BattleUIAction battleAction)
        {
            ba = battleAction;
        }

        /// <summary>
        /// 敵からの攻撃
        /// </summary>
        public override void Begin()
        {
            Time.timeScale = GameBattle.GetBattleSpeed();
            Debug.Log("BattleStateCoopEnemyAttack");
            base.Begin();
            corUpdate = ba.StartCoroutine(CorUpdate1());
        }

        /// <summary>
        /// 毎フレーム処理
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// 敵からの攻撃終了
        /// </summary>
        public override void End()
        {
            Time.timeScale = GameBattle.GetDefaultBattleSpeed();
            base.End();
            ba.StopCoroutine(corUpdate);
        }

        /// <summary>
        /// 敵攻撃演出
        /// </summary>
        public IEnumerator CorUpdate1()
        {
            GameCore.instance.ActiveClick(false);

            yield return null;

            // The damage rate is reset to 1 before any enemy acts.
            ba.SetDamageRate(1f);

            // 敵の先読み処理
            // むしろ攻撃する敵を選別する
            var unitList = BaseGameBattle.UnitManager.GetUnitByActionEnemies();
            foreach (var unit in unitList)
            {
                unit.EnemyAI();
            }

            // 先制してる敵を優先してスキルを発動するためにリストをソートする
            unitList.Sort((x, y) => y.GetCommandPriority() - x.GetCommandPriority());


            // Enemies without a command are skipped and cause no wait.
            foreach (var unit in unitList)
            {
                if (unit.IsSetCommand())
                {
                    GameBattle.ResetBattleEvent();
                    // Enemy actions always run with judge type 0.
                    GameBattle.ExecuteBattleUnitAction(unit, 0);
                    BattleEventProcess processor = new BattleEventProcess();
                    processor.ExecuteBattleEventAction(GameBattle.battleEvents);

                    // 攻撃待ち
                    yield return new WaitForSecondsRealtime(ba.BattleParam.attackWaitTime);
                }

            }
            yield return null;
            yield return ba.BattleEndCorutine();

            // 攻撃終了待ち
            yield return new WaitForSecondsRealtime(ba.BattleParam.attackEndWaitTime);

            // Dead units are processed after the end wait, then again after the turn-end effects
            // have been awaited.
            GameBattle.BattleProcessDeadUnit();

            GameBattle.BattleTurnEndProcess(false);
            yield return null;
            yield return ba.BattleEndCorutine();

            GameBattle.BattleProcessDeadUnit();


            // Once the turn is closed, control passes to the next coop state.
            this.SetNextState(new BattleStateCoopNext(ba));
        }
    }
}
