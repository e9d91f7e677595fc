/*
 * Plays the arena victory: clicks are disabled, pending battle effects are awaited, and a win
 * panel is created under the main object and played. ArenaBattleController's Result is then
 * started on GameCore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// 勝利演出時
    /// </summary>
    public class BattleStateArenaWin : BaseBattleState
    {
        #region define instance value
        private BattleUIAction ba;
        #endregion

        private Coroutine corUpdate;

        public BattleStateArenaWin(BattleUIAction battleAction)
        {
            ba = battleAction;
        }

        /// <summary>
        /// 開始
        /// </summary>
        public override void Begin()
        {
            Debug.Log("BattleStateArenaWin");
            base.Begin();
            corUpdate = ba.StartCoroutine(CorUpdate1());
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public override void End()
        {
            base.End();
            if (corUpdate != null)
            {
                ba.StopCoroutine(corUpdate);
            }
        }

        public IEnumerator CorUpdate1()
        {
            GameCore.instance.ActiveClick(false);

            // Pending effects finish before the win panel appears.
            yield return ba.BattleEndCorutine();
            var script = BattleFinishPanel.CreateWin(GameCore.instance.Main);
            yield return script.Play();

            yield return null;
            // Result runs as a coroutine of GameCore, not of ba, so stopping corUpdate in End does
            // not stop it.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaBattleController>().Result(1)); //勝ち
        }
    }
}
