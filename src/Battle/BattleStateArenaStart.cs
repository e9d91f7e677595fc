/*
 * Plays the arena opening. Begin disables clicks and starts CorUpdate2, which sets up the start
 * UI, waits for the scene transition to finish, plays the start animation, waits one more frame
 * and moves to BattleStateArenaStandby with its animation on. End stops the coroutine if it is
 * still running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Battle
{
    /// <summary>
    /// 戦闘開始演出時
    /// </summary>
    public class BattleStateArenaStart : BaseBattleState
    {
        #region define instance value
        private BattleUIAction ba;
        #endregion

        private Coroutine corUpdate;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BattleStateArenaStart(BattleUIAction battleAction)
        {
            ba = battleAction;
        }

        /// <summary>
        /// 開始演出開始処理
        /// </summary>
        public override void Begin()
        {
            Debug.Log("BattleStateArenaStart");
            base.Begin();
            GameCore.instance.ActiveClick(false);

            corUpdate = ba.StartCoroutine(CorUpdate2());
        }

        /// <summary>
        /// 毎フレーム更新処理
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// 戦闘開始演出終了処理
        /// </summary>
        public override void End()
        {
            base.End();
            if (corUpdate != null)
            {
                ba.StopCoroutine(corUpdate);
            }
        }



        /// <summary>
        /// 更新処理
        /// </summary>
        public IEnumerator CorUpdate2()
        {
            BattleUIArenaAction.Instance.InitStart();

            // UniRx turns the transition-finished signal into a yield instruction, so the start
            // animation begins only after the transition.
            yield return Transition.SceneLoader.OnTransitionFinished
                .ToYieldInstruction();
            yield return BattleUIArenaAction.Instance.PlayStartAnim();
            yield return null;

            // Standby is created with the default animation flag, true.
            this.SetNextState(new BattleStateArenaStandby(ba));
        }
    }
}
