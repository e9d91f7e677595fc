/*
 * Runs an enemy-only attack in coop. It destroys every child of the main object except the battle
 * UI, resets the damage rate, and has each acting enemy pick a command with PlayerSkillAI(false).
 * Enemies with a command act in the order the list returns, with a wait after each. Dead units are
 * then processed, the try is saved, and the state returns to BattleStateCoopStandby. Unlike the
 * full enemy attack, there is no sort and no turn-end processing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// 敵から攻撃演出時
    /// </summary>
    public class BattleStateCoopEnemyAttackOnly : BaseBattleState
    {
        #region define instance value
        private BattleUIAction ba;
        #endregion

        private Coroutine corUpdate;

        public BattleStateCoopEnemyAttackOnly(BattleUIAction battleAction)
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

            // Every child of the main object except ba's own game object is destroyed, which
            // clears any other panels left there.
            var list = CustomGameObject.GetChilds(GameCore.instance.Main);
            foreach (var obj in list)
            {
                // バトルUI以外削除
                if (obj == ba.gameObject)
                {
                    continue;
                }
                GameObject.Destroy(obj);
            }

            ba.SetDamageRate(1f);

            // 敵の先読み処理
            // むしろ攻撃する敵を選別する
            var unitList = BaseGameBattle.UnitManager.GetUnitByActionEnemies();
            foreach (var unit in unitList)
            {
                // Commands come from PlayerSkillAI with the answer skill off, not from EnemyAI.
                unit.PlayerSkillAI(false);
            }

            

            // No sort is applied, so enemies act in the order the list returns.
            foreach (var unit in unitList)
            {
                if (unit.IsSetCommand())
                {
                    GameBattle.ResetBattleEvent();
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

            // Dead units are processed after the end wait, and the try is saved before standby.
            GameBattle.BattleProcessDeadUnit();

            GameBattle.SaveTry();
            this.SetNextState(new BattleStateCoopStandby(ba));
        }
    }
}
