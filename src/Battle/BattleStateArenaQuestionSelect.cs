/*
 * Runs the arena question phase: it plays the intro, shows the question and answer buttons, opens
 * answering, and reveals the enemy's answer once the timer reaches it. Stages run as the chained
 * coroutines CorUpdate1 to CorUpdate4, each storing its handle in corUpdate so End can stop it.
 * End also stops the answer timer and refreshes the buttons' translated words. Player taps come
 * through the callback given to InitAnser, which records each answer with PushAnser. A right
 * answer moves on to BattleStateArenaCheckAnswer at once; a wrong one moves on only when
 * IsCheckWrongToNextQuestion allows it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Battle
{
    /// <summary>
    /// 問題選択時
    /// </summary>
    public class BattleStateArenaQuestionSelect : BaseBattleState
    {
        #region define instance value
        private BattleUIAction ba;
        #endregion

        private Coroutine corUpdate;
        /// <summary> 問題情報 </summary>
        private GameQuestionModel gameQuestion;
        private List<int> elements;
        /// <summary>
        /// Selects the intro animation played in CorUpdate1.
        /// </summary>
        private int animNum;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BattleStateArenaQuestionSelect(BattleUIAction battleAction, int num,GameQuestionModel question)
        {
            ba = battleAction;
            gameQuestion = question;
            animNum = num;
            // question must not be null, since its elements are read here.
            elements = question.elements;
        }

        /// <summary>
        /// 選択処理
        /// </summary>
        public override void Begin()
        {
            Debug.Log("BattleStateArenaQuestionSelect");
            base.Begin();
            corUpdate = ba.StartCoroutine(CorUpdate1());
        }

        /// <summary>
        /// 毎フレーム更新処理
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public override void End()
        {
            base.End();
            // When the state is left, every answer button shows its translated word, provided
            // question data exists.
            QuestionDataModel o = gameQuestion.question;
            if (o !=null)
            {
                var btnList = ba.GetAnswerButtonList();
                foreach (var btn in btnList)
                {
                    btn.SetTranslatedWord(o);
                }
            }
            ba.StopAnserTimer();
            if (corUpdate != null)
            {
                ba.StopCoroutine(corUpdate);
            }
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public IEnumerator CorUpdate1()
        {
            GameCore.instance.ActiveClick(false);
            // The try is saved before the intro plays, and clicks stay off until CorUpdate3.
            GameBattle.SaveTry();

            var anim = ba.PlayStartAnim(animNum);

            yield return new WaitForSecondsRealtime(anim.endTime);

            corUpdate = ba.StartCoroutine(CorUpdate2());
        }

        /// <summary>
        /// 回答ボタン反映
        /// </summary>
        public IEnumerator CorUpdate2()
        {
            if (gameQuestion != null)
            {
                var qData = gameQuestion.question;
                ba.InitQuestion(qData.sentence, qData.genre, qData.rightRate, qData.HeaderText);
                ba.InitAnser(gameQuestion, (btn, btnList , countMax) =>
                {
                    btn.SetTranslatedWord(qData);

                    // Each tapped answer is sent to TTS with its English meaning and whether it is
                    // right.
                    var meaning = qData.Translate2En(btn.answerWord);
                    TTSUtil.SelectAnswer(gameQuestion.question.sentence, btn.answerWord, meaning,
                        gameQuestion.question.masterQuestionTemplateId, btn.IsRight);
                    if (btn.IsRight)
                    {
                        // On a right answer the timer stops first, then the answer is recorded and
                        // the check state follows. The right-answer voice is skipped when TTS
                        // sends everything.
                        ba.StopAnserTimer();
                        GameBattle.SystemManager.PushAnser(btn.IsRight);
                        if (!SoundManager.Instance.isTtsSendAll)
                        {
                            MasterUnitVoiceModels.Instance.PlayVoice(BaseGameBattle.userParty, MasterUnitVoice.VoiceID.QuizRight);
                        }
                        SetNextState(new BattleStateArenaCheckAnswer(ba, gameQuestion, btn.IsRight, btn.Index));
                    }
                    else
                    {
                        var image = btn.getButton;
                        if (image != null)
                        {
                            // The wrong button is disabled so it cannot be picked again.
                            image.isEnabled = false;
                        }
                        GameBattle.SystemManager.PushAnser(btn.IsRight);
                        if (GameBattle.IsCheckWrongToNextQuestion(btnList))
                        {
                            SetNextState(new BattleStateArenaCheckAnswer(ba, gameQuestion, btn.IsRight, btn.Index));
                        }
                        else
                        {
                            // Otherwise answering goes on and animation 20 plus the button index
                            // plays; for example, index 2 plays 22.
                            ba.PlayStartAnim(20 + btn.Index);
                        }
                    }
                });
      
            }
            else
            {
                // Without a question the state goes to BattleStateStart; the steps below run in
                // both cases.
                this.SetNextState(new BattleStateStart(ba, false));
            }

            ba.InitAttackUnit(elements);

            var anim = ba.PlayStartAnim(2);

            yield return new WaitForSecondsRealtime(anim.endTime);

            corUpdate = ba.StartCoroutine(CorUpdate3());
        }

        /// <summary>
        /// 回答選択可能
        /// </summary>
        public IEnumerator CorUpdate3()
        {
            // Animation 3 opens answering. When the question has header text, animation 9 follows
            // after 0.3 s, and its endTime is the one waited on.
            var anim = ba.PlayStartAnim(3);
            //問題文で回答選択を促す。
            if (gameQuestion != null && !CustomString.IsNullOrEmpty(gameQuestion.question.HeaderText))
            {
                yield return new WaitForSecondsRealtime(0.3f);

                anim = ba.PlayStartAnim(9);
            }

            yield return new WaitForSecondsRealtime(anim.endTime);

            GameCore.instance.ActiveClick(true);

            // The callback passed here records a wrong answer and goes to the check state with
            // index -1 and no question.
            ba.PlayAnserSelect(gameQuestion, SingletonMonoBehaviour<GameManager>.Instance.IsQuestionShowFast, () =>
            {
                GameBattle.SystemManager.PushAnser(false);
                SetNextState(new BattleStateArenaCheckAnswer(ba, false, -1));
            });

            // The enemy answer is calculated from the player's current arena rank before
            // CorUpdate4 starts and reads EnemyGameBattleData.
            GameBattle.ArenaManager.CalcEnemyAnswer(UserModel.myUser.UserArenaStatus.nowMasterArenaRank);

            TTSUtil.ShowSentence(gameQuestion.question.sentence, gameQuestion.question.masterQuestionTemplateId);
            
            corUpdate = ba.StartCoroutine(CorUpdate4());
        }
        /// <summary>
        /// 回答選択可能:敵
        /// </summary>
        public IEnumerator CorUpdate4()
        {
            GameBattleSystemManager.GameBattleData enData = GameBattle.SystemManager.EnemyGameBattleData;
            // answerTime is the enemy's elapsed answer time and QuestionTime the time left, so the
            // answer shows once the time left falls to it. For example, TimerMax 10 and answerTime 7
            // give 3 seconds left.
            float aTime = GameBattle.TimerMax - enData.answerTime;
            float qTime = GameBattle.SystemManager.QuestionTime;
            while (aTime < qTime)
            {
                // Polls every frame while more time is left than at the enemy's answer point.
                yield return null;
                qTime = GameBattle.SystemManager.QuestionTime;
            }
            // If the state ends before this point, End stops the coroutine and the enemy's answer
            // is never shown.
            BattleUIArenaAction.Instance.PlayAnswerAnim(enData.AnswerType);
            BattleUIArenaAction.Instance.PlayStartAnim(0);
            GameBattle.ArenaManager.IsEnemyAnswer = true;
        }
    }
}
