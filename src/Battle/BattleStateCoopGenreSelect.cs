/*
 * Runs the co-op genre-selection step of a quiz battle. On Begin it starts a coroutine with input
 * blocked: when the question manager asks for a reload, it fetches quiz data and rebuilds and
 * shuffles the question set. It then resets the system and answer managers, wires the genre
 * buttons and can play a start animation before input returns. A genre press marks the question
 * used, records it and moves to the co-op question-select state. Update ends the battle as a win
 * or a loss at time-up, or as a win once clear. Enemy status is reapplied on Begin and on each
 * async battle-data event until End.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Linq;
using UniRx;

namespace Battle
{
	public class BattleStateCoopGenreSelect : BaseBattleState
	{
		/// <summary>
		/// False selects start animation 1 and true selects animation 0 in CorUpdate.
		/// </summary>
		bool isStart;
		BattleUIAction ba;
		private Coroutine corUpdate;
		public System.Collections.IEnumerator CorUpdate()
		{
			// Clicks stay disabled until the end of this coroutine, so on a failed fetch
			// CorUpdateError is what turns them back on.
			GameCore.instance.ActiveClick(false);
			
			if(GameBattle.QuestionManager.IsReloadQuestion()){
				var cor = GameCore.instance.LoadC<QuizBattleCoopController>().GetQuizData();
				yield return cor;

				// The fetch coroutine's last yielded value is read as the question count, and zero
				// or below is treated as failure.
				var max = cor.CurrentCast<int>();
				if(max <= 0){
					corUpdate = ba.StartCoroutine(CorUpdateError());
					yield break;
				}

				SaveData2.SetList<QuestionDataModel>("questionDataModel",QuestionModel.Instance.List());



				//問題生成
				var questionList = QuestionModel.Instance.List();
				var param = GameBattle.CoopManager.MasterEvent;
				// Init is sized by the whole list, but only the first max entries become
				// questions, and the loop indexes the list directly, so max must not exceed the
				// list count.
				GameBattle.QuestionManager.QuizCreateInit(questionList.Count, param);
				for (var i = 0; i < max; ++i)
				{
					var data = questionList[i];
					var question = GameBattle.QuestionManager.Create(data.id, param);
					GameBattle.QuestionManager.QuizCreateSub(question);
				}

				GameBattle.QuestionManager.Shuffle();
			}

			GameBattle.SystemManager.Init();
			GameBattle.AnswerManger.Init();

			// Presses are ignored unless this state is still current and all battle event
			// processing has finished, so a late tap cannot change state twice. The next state's
			// animation number is 24 plus the button index, e.g. index 1 gives 25.
			ba.InitGenreButton((question, index)=>{
				if(ba.NowBattleState != typeof(BattleStateCoopGenreSelect).Name){
					return;
				}
				if(!BattleEventProcess.isEndAllProcess){
					return;
				}
				question.IsUsed = true;
				GameBattle.SystemManager.PushGenre(question);
				ba.SetNextState(new BattleStateCoopQuestionSelect(ba, 24+index, question));
			});
			var enemyList = ba.GetEnemyUnitButtons();
			foreach(var btn in enemyList){
				btn.SetNextAttackTurn();
			}

			// SaveTry runs only when the animation plays, and the wait uses real time, so
			// Time.timeScale does not stretch it.
			if(isAnimation){
				int animNum  = 0;
				if(!isStart){
					animNum = 1;
				}
				var data = ba.PlayStartAnim(animNum);
				GameBattle.SaveTry();
				yield return new WaitForSecondsRealtime(data.endTime);
			}
			Debug.Log(CustomString.Formats("問題数{0}",GameBattle.QuestionManager.QuestionList.Count));
			GameCore.instance.ActiveClick(true);

			yield return null;
		}
		/// <summary>
		/// Turns clicks back on so the dialog can be used. OK restarts this state with the same
		/// start and animation flags, NG starts the title coroutine on GameCore, and the coroutine
		/// idles until the panel object is gone.
		/// </summary>
		public System.Collections.IEnumerator CorUpdateError()
		{
			GameCore.instance.ActiveClick(true);
			yield return null;

			var panel = WarningAction.CreateOkAndNg(Localization.Get("NET_ERROR"),
				Localization.Get("Warning_NetErrorDetail_2"), 
				()=>{
				SetNextState(new BattleStateCoopGenreSelect(ba, isStart, isAnimation));
				}, ()=>{
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());

				},7000);
			panel.GetComponent<WarningAction>().UpdateLabelButtonNG(Localization.Get("GO_TITLE"));
			panel.GetComponent<WarningAction>().UpdateLabelButtonOK(Localization.Get("RETRY"));

			while(panel != null){
				yield return null;
			}
		}


		public BattleStateCoopGenreSelect(BattleUIAction battleAction, bool start, bool anim)
		{
			ba = battleAction;
			isStart = start;
			isAnimation = anim;
		}

		private bool isAnimation = true;
		public override void Begin()
		{
			Debug.Log(this.GetType().Name);
			base.Begin();

			ba.SetUnitButtons(true);
			corUpdate = ba.StartCoroutine(CorUpdate());

			GameBattle.CoopManager.ApplyEnemyStatus(true);
			// The subscription is kept so End can dispose it; otherwise enemy status would keep
			// being reapplied after this state ends.
			disposeAsync = GameCore.instance.LoadC<QuizBattleCoopController>().OnAsyncBattleData.AsObservable()
			.Subscribe(__=>{
				GameBattle.CoopManager.ApplyEnemyStatus(true);
			});
		}
		IDisposable disposeAsync;
		public override void Update ()
		{
			base.Update();
			// At time-up the result is a win only if clear, otherwise a loss; before time-up only
			// a clear ends the battle.
			if(GameBattle.CoopManager.IsTimeEnd()){
				if(BaseGameBattle.CheckClear()){
					SetNextState(new BattleStateCoopWin(ba));
				}else{
					SetNextState(new BattleStateCoopLose(ba));
				}
			}else if(BaseGameBattle.CheckClear()){
				SetNextState(new BattleStateCoopWin(ba));
			}
		}
		/// <summary>
		/// Stops the setup coroutine and the async subscription so neither acts after the state
		/// changes.
		/// </summary>
		public override void End()
		{
			ba.SetUnitButtons(false);
			base.End();
			if(corUpdate != null){
				ba.StopCoroutine(corUpdate);
			}
			if(disposeAsync != null){
				disposeAsync.Dispose();
			}
		}
	}
}
