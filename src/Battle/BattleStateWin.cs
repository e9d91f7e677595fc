/*
 * Victory state for the battle. Clicks are turned off, the state waits for battle-end work,
 * refreshes the collected-items UI and shows end-of-battle boss messages. It then plays the win
 * voice, restores the default game speed, plays the winner animation with goal scores, and starts
 * the result screen. Each stage stores its coroutine in corUpdate, so End stops whichever stage is
 * running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
    public class BattleStateWin : BaseBattleState
    {

        BattleUIAction ba;


        Coroutine corUpdate;

        #region Function

        public BattleStateWin(BattleUIAction battleAction)
        {
            ba = battleAction;
        }

        public override void Begin()
        {
            
            Debug.Log("BattleStateWin");
            base.Begin();
            corUpdate = ba.StartCoroutine(CorUpdate1());
        }

        public override void End()
        {
            base.End();
            if(corUpdate != null)
            {
                ba.StopCoroutine(corUpdate);
            }
        }

        public IEnumerator CorUpdate1()
        {
            GameCore.instance.ActiveClick(false);
            yield return ba.BattleEndCorutine();

            if(ba.GetGetsAction() != null)
            {
                ba.GetGetsAction().UpdateGetUI();
            }

            var messageList = GameBattle.QuestManager.BossMessageEnd;

            if (!CustomList.IsEmpty(messageList))
            {
                // Clicks are enabled only while end messages are shown, and CorUpdate2 turns them
                // off again.
                GameCore.instance.ActiveClick(true);
                var act = BattleMessagePanelAction.CreatePlay(ba.GetEnemyPanel(), messageList);
            
                while(act != null)
                {
                    yield return null;
                }
            }

            corUpdate = ba.StartCoroutine(CorUpdate2());

        }



            public IEnumerator CorUpdate2()
        {
            GameCore.instance.ActiveClick(false);

            yield return null;

            // Plays voice 15 for the party currently selected.
            MasterUnitVoiceModels.Instance.PlayVoice(
                UserPartyModels.Instance.GetNowSelect(),
                15);

            yield return new WaitForSecondsRealtime(0.2f);

            // Restores normal speed before the winner animation, since the battle may have changed
            // Time.timeScale.
            Time.timeScale = GameBattle.GetDefaultGameSpeed();

            var act = BattleWinnerAction.CreateDungeonAndPlay(GameCore.instance.Main);

            SetChallenge(act.ScorePos());
            SoundManager.Instance.StopBGM();

            while (act.IsAnimEnd == false)
            {
                yield return null;
            }

            // The result coroutine runs on GameCore, not on the BattleUIAction, so stopping this
            // state's coroutine does not stop it.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<QuizBattleController>().Result(1));

            yield break;
        }

        /// <summary>
        /// 目標達成表示のセット
        /// </summary>
        /// <param name="parent"></param>
        void SetChallenge(GameObject parent)
        {
            BattlePhaseScoreAction.CheckAndCreate(parent, GameBattle.ChallengeManager.CreateScoreResultDic);
            GameBattle.ChallengeManager.ScoreResultDic.Clear();
            GameBattle.SetNowScore();
        }
        #endregion
    }
}
