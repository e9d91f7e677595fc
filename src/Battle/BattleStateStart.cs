/*
 * First battle state: it prepares a new enemy wave and then passes control on. Three coroutines
 * run in sequence on the BattleUIAction. Each stage starts the next and overwrites corUpdate, so
 * End stops the stage that is running. The first stage waits for the previous battle-end work,
 * hides the enemy panel, creates enemies, saves the attempt, starts the start phase and reloads
 * effect atlases. The second stage shows boss messages once the start phase ends. The third picks
 * the tutorial or standby state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
    public class BattleStateStart : BaseBattleState
    {

        BattleUIAction ba;

        Coroutine corUpdate;

        BattleStartPhaseProcess startPhase = null;

        bool firstFlg = false;

        #region Function

        public BattleStateStart(BattleUIAction battleAction, bool first)
        {
            ba = battleAction;
            firstFlg = first;
        }

        public override void Begin()
        {
            // Clicks stay off during setup and are turned back on in CorUpdate2 before boss
            // messages and in CorUpdate3.
            GameCore.instance.ActiveClick(false);
            Debug.Log("BattleStateStart");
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
            yield return ba.BattleEndCorutine();
            // Sets the enemy panel's alpha to zero before the enemies are created.
            ba.UpdateAlphaByEnemyPanel(0);
            yield return null;
            // Enemy units are generated before the start phase runs on the enemy panel and before
            // the per-enemy UI is created.
            BaseGameBattle.GenerateEnemyUnits();

            GameBattle.SaveTry();

            startPhase = new BattleStartPhaseProcess();
            startPhase.Execute(ba.GetEnemyPanel(), firstFlg);

            ba.GenerateUnitsForEnemies(0);

            // The old preloaded effect atlases are deleted before the enemy ones are loaded, and
            // both finish before the wait.
            yield return GameBattle.DeletePreLoadEffectAtlas();
            yield return GameBattle.PreLoadEnemyEffectAtlas();
            // Real-time wait of the start phase's before and after delays added together, so it is
            // not affected by Time.timeScale.
            yield return new WaitForSecondsRealtime(GameManager.Instance.BattleData.battleStartPhasePrevWait + GameManager.Instance.BattleData.battleStartPhaseNextWait);

            corUpdate = ba.StartCoroutine(CorUpdate2());

        }

        public IEnumerator CorUpdate2()
        {
            var messageList = GameBattle.QuestManager.BossMessage;
            
            if(!CustomList.IsEmpty(messageList))
            {
                // Boss messages wait until the start phase process reports it has ended.
                while(startPhase != null && startPhase.IsEnd == false)
                {
                    yield return null;
                }

                GameCore.instance.ActiveClick(true);
                var act = BattleMessagePanelAction.CreatePlay(ba.GetEnemyPanel(), messageList);

                while(act != null)
                {
                    yield return null;
                }
            }

            corUpdate = ba.StartCoroutine(CorUpdate3());
        }

        public IEnumerator CorUpdate3()
        {
            yield return null;
            // User flag 106 picks the tutorial state; otherwise the battle goes straight to
            // standby.
            var flg = UserFlagModels.Instance.IsFindFirstKey(106);
            if(flg)
            {
                SetNextState(new BattleStateTutorialShow(ba));
            }
            else
            {
                SetNextState(new BattleStateStandby(ba, true, true));
            }
            
            GameCore.instance.ActiveClick(true);
        }

        #endregion
    }
}
