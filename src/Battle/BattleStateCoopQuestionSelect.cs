/*
 * Presents one co-op quiz question and collects the answer. CorUpdate1 saves and plays the intro
 * animation given by the constructor's number. CorUpdate2 sets up the question and answer buttons.
 * CorUpdate3 shows the header when there is one, turns input back on, starts answer selection with
 * a fallback callback and speaks the sentence. A right answer, a wrong answer once
 * IsCheckWrongToNextQuestion holds, or the callback moves to the player-attack state. End shows
 * translated words on all buttons and stops the answer timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
	public class BattleStateCoopQuestionSelect : BaseBattleState
	{
		int animNum;
		BattleUIAction ba;
		List<int> elements;
		GameQuestionModel gameQuestion;
		private Coroutine corUpdate;

		public BattleStateCoopQuestionSelect(BattleUIAction battleAction, int num, GameQuestionModel question)
		{
			ba = battleAction;
			gameQuestion = question;
			animNum = num;
			elements = question.elements;
		}
		public override void Begin()
		{
			Debug.Log(this.GetType().Name);
			base.Begin();
			corUpdate = ba.StartCoroutine(CorUpdate1());
		}
		public override void Update ()
		{
			base.Update();
		}
		public override void End()
		{
			base.End();

			// Translated words are set on every button on leaving, including buttons that were
			// never pressed.
			var qData = gameQuestion.question;
			if(qData != null){
				var anserList = ba.GetAnswerButtonList();
				foreach(var anserBtn in anserList){
					anserBtn.SetTranslatedWord(qData);
				}
			}

			ba.StopAnserTimer();


			if(corUpdate != null){
				ba.StopCoroutine(corUpdate);
			}
		}

		public System.Collections.IEnumerator CorUpdate1()
		{
			GameCore.instance.ActiveClick(false);


			GameBattle.SaveTry();
			var data = ba.PlayStartAnim(animNum);
			yield return new WaitForSecondsRealtime(data.endTime);
			corUpdate = ba.StartCoroutine(CorUpdate2());
		}
		public System.Collections.IEnumerator CorUpdate2()
		{

			if(gameQuestion != null){
				var qData = gameQuestion.question;
				ba.InitQuestion(qData.sentence, qData.genre, qData.rightRate, qData.HeaderText, qData);

				ba.InitAnser(gameQuestion, (btn, btnList, countMax)=>{

					btn.SetTranslatedWord(qData);
					var en = qData.Translate2En(btn.answerWord);
					TTSUtil.SelectAnswer(gameQuestion.question.sentence, btn.answerWord, en, gameQuestion.question.masterQuestionTemplateId, btn.IsRight);

					// The timer stops first so its callback cannot also change state.
					if(btn.IsRight){
						ba.StopAnserTimer();
						GameBattle.SystemManager.PushAnser(btn.IsRight);
						if(!SoundManager.Instance.isTtsSendAll){
							MasterUnitVoiceModels.Instance.PlayVoice(BaseGameBattle.userParty, 7);//Z2-XX-710-010 〜一点！
						}
						SetNextState(new BattleStateCoopPlayerAttack(ba, gameQuestion, btn.IsRight, btn.Index));
					}else{
						// A wrong button is disabled so it cannot be pressed again, and the
						// attempt is still recorded.
						var btn2 = btn.getButton;
						if(btn2 != null){
							btn2.isEnabled = false;
						}

						GameBattle.SystemManager.PushAnser(btn.IsRight);

						//4つ目の押下制御
						if(GameBattle.IsCheckWrongToNextQuestion(btnList)){
							SetNextState(new BattleStateCoopPlayerAttack(ba, gameQuestion, btn.IsRight, btn.Index));
						}else{
							
							ba.PlayStartAnim(20+btn.Index);
							GameBattle.QuizSave();
						}

					}
				});
			}else{
				// With no question, the state switches to the co-op start state, and the
				// attack-unit setup and animation below still run.
				SetNextState(new BattleStateCoopStart(ba));
			}


			ba.InitAttackUnit(elements);
			var data = ba.PlayStartAnim(2);
			yield return new WaitForSecondsRealtime(data.endTime);

			corUpdate = ba.StartCoroutine(CorUpdate3());
		}
		public System.Collections.IEnumerator CorUpdate3()
		{
			var data = ba.PlayStartAnim(3);

			if(gameQuestion != null){
				// A header adds a 0.3 s pause and animation 9, and the final wait then uses
				// animation 9's end time instead of animation 3's.
				if(!CustomString.IsNullOrEmpty(gameQuestion.question.HeaderText)){
					yield return new WaitForSecondsRealtime(0.3f);
					data = ba.PlayStartAnim(9);
				}
			}
			yield return new WaitForSecondsRealtime(data.endTime);

			GameCore.instance.ActiveClick(true);
			// The callback records a wrong answer and enters the attack state with index -1 and no
			// elements.
			ba.PlayAnserSelect(gameQuestion,  SingletonMonoBehaviour<GameManager>.Instance.IsQuestionShowFast, ()=>{
				GameBattle.SystemManager.PushAnser(false);
				SetNextState(new BattleStateCoopPlayerAttack(ba, false, -1));
			});
			TTSUtil.ShowSentence(gameQuestion.question.sentence, gameQuestion.question.masterQuestionTemplateId);
		}
	}
}
