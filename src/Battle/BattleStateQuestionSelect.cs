/*
 * Shows a question and handles the answer. Three chained coroutines play the genre's start
 * animation, set up the question, answer buttons and attacking units, then play the answer-select
 * animation and enable clicks. A right answer, the PlayAnserSelect callback, or a wrong answer
 * after which IsCheckWrongToNextQuestion says to move on all lead to BattleStateAttack; other
 * wrong answers disable that button and play a feedback animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Battle
{
	public class BattleStateQuestionSelect : BaseBattleState
	{
		public BattleStateQuestionSelect(BattleUIAction battleAction, int num, GameQuestionModel question)
		{
			this.ba = battleAction;
			this.gameQuestion = question;
			this.animNum = num;
			this.elements = question.elements;
		}

		public override void Begin()
		{
			base.Begin();
			this.corUpdate = this.ba.StartCoroutine(this.CorUpdate1());
		}

		public override void Update()
		{
			base.Update();
		}

		public override void End()
		{
			base.End();
			// Translated words go onto every answer button on leaving, pressed or not, and the
			// answer timer is stopped.
			QuestionDataModel question = this.gameQuestion.question;
			if (question != null)
			{
				foreach (BattleAnserButton battleAnserButton in this.ba.GetAnswerButtonList())
				{
					battleAnserButton.SetTranslatedWord(question);
				}
			}
			this.ba.StopAnserTimer();
			if (this.corUpdate != null)
			{
				this.ba.StopCoroutine(this.corUpdate);
			}
		}

		public IEnumerator CorUpdate1()
		{
			GameCore.instance.ActiveClick(false);
			GameBattle.SaveTry();
			BattleUIAction.BattleAnimationData param = this.ba.PlayStartAnim(this.animNum);
			yield return new WaitForSecondsRealtime(param.endTime);
			this.corUpdate = this.ba.StartCoroutine(this.CorUpdate2());
			yield break;
		}

		public IEnumerator CorUpdate2()
		{
			if (this.gameQuestion != null)
			{
				QuestionDataModel qData = this.gameQuestion.question;
				this.ba.InitQuestion(qData.sentence, qData.genre, qData.rightRate, qData.HeaderText, qData);
				this.ba.InitAnser(this.gameQuestion, delegate(BattleAnserButton btn, List<BattleAnserButton> btnList, int countMax)
				{
					btn.SetTranslatedWord(qData);
					string en = qData.Translate2En(btn.answerWord);
					TTSUtil.SelectAnswer(this.gameQuestion.question.sentence, btn.answerWord, en, this.gameQuestion.question.masterQuestionTemplateId, btn.IsRight);
					// A right answer stops the timer, records and saves the answer and goes
					// straight to the attack with this button's index.
					if (btn.IsRight)
					{
						if (UserModel.myUser.IsTutorial)
						{
							GameCore.instance.LoadC<TutorialController>().IsAttacked = true;
						}
						this.ba.StopAnserTimer();
						GameBattle.SystemManager.PushAnser(btn.IsRight);
						GameBattle.QuizSave();
						if (!SoundManager.Instance.isTtsSendAll)
						{
							MasterUnitVoiceModels.Instance.PlayVoice(BaseGameBattle.userParty, 7);
						}
						this.SetNextState(new BattleStateAttack(this.ba, this.gameQuestion, btn.IsRight, btn.Index));
					}
					else
					{
						// A wrong button is disabled so it cannot be picked twice; the answer is
						// still recorded and saved before the next step is chosen.
						UIButton uibutton = btn.getButton;
						if (uibutton != null)
						{
							uibutton.isEnabled = false;
						}
						GameBattle.SystemManager.PushAnser(btn.IsRight);
						GameBattle.QuizSave();
						if (GameBattle.IsCheckWrongToNextQuestion(btnList))
						{
							this.SetNextState(new BattleStateAttack(this.ba, this.gameQuestion, btn.IsRight, btn.Index));
						}
						else
						{
							// Feedback animation numbers follow the button index: index 0 plays 20
							// and index 3 plays 23.
							this.ba.PlayStartAnim(20 + btn.Index);
						}
					}
				});
			}
			else
			{
				base.SetNextState(new BattleStateStart(this.ba, false));
			}
			this.ba.InitAttackUnit(this.elements);
			BattleUIAction.BattleAnimationData param = this.ba.PlayStartAnim(2);
			yield return new WaitForSecondsRealtime(param.endTime);
			this.corUpdate = this.ba.StartCoroutine(this.CorUpdate3());
			yield break;
		}

		public IEnumerator CorUpdate3()
		{
			BattleUIAction.BattleAnimationData param = this.ba.PlayStartAnim(3);
			// Header text adds animation 9 after a 0.3 second pause, and the following wait then
			// uses animation 9's end time instead of animation 3's.
			if (this.gameQuestion != null && !CustomString.IsNullOrEmpty(this.gameQuestion.question.HeaderText))
			{
				yield return new WaitForSecondsRealtime(0.3f);
				param = this.ba.PlayStartAnim(9);
			}
			yield return new WaitForSecondsRealtime(param.endTime);
			GameCore.instance.ActiveClick(true);
			// Clicks come back only after the animations; the callback records a wrong answer and
			// starts BattleStateAttack with false, -1 and null.
			this.ba.PlayAnserSelect(this.gameQuestion, SingletonMonoBehaviour<GameManager>.Instance.IsQuestionShowFast, delegate()
			{
				GameBattle.SystemManager.PushAnser(false);
				GameBattle.QuizSave();
				this.SetNextState(new BattleStateAttack(this.ba, false, -1, null));
			});
			TTSUtil.ShowSentence(this.gameQuestion.question.sentence, this.gameQuestion.question.masterQuestionTemplateId);
			yield break;
		}

		private GameQuestionModel gameQuestion;

		private BattleUIAction ba;

		private Coroutine corUpdate;

		private List<int> elements;

		private int animNum;
	}
}
