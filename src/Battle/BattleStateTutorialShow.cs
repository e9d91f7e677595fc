/*
 * Short state shown between the start state and standby. Begin starts CorUpdate on the
 * BattleUIAction. CorUpdate starts CorUpdate2 and stores its handle, so End stops the stage that
 * is running. CorUpdate2 waits one frame and then moves to BattleStateStandby with the same
 * arguments BattleStateStart uses.
 */
using UnityEngine;
using System.Collections;

namespace Battle
{
    public class BattleStateTutorialShow : BaseBattleState
    {

        BattleUIAction ba;

        Coroutine corUpdate;

        #region Function

        public BattleStateTutorialShow(BattleUIAction battleAction)
        {
            ba = battleAction;
        }

        public override void Begin()
        {
            base.Begin();
            corUpdate = ba.StartCoroutine(CorUpdate());

        }

        public override void Update()
        {
            base.Update();
        }

        public override void End()
        {
            base.End();
            if(corUpdate != null)
            {
                ba.StopCoroutine(corUpdate);
            }
        }

        public IEnumerator CorUpdate()
        {
            // The second stage starts right away; this coroutine then waits one frame and
            // finishes.
            corUpdate = ba.StartCoroutine(CorUpdate2());

            yield return null;
        }

        public IEnumerator CorUpdate2()
        {
            yield return null;
            SetNextState(new BattleStateStandby(ba, true, true));
        }

        #endregion
    }
}
