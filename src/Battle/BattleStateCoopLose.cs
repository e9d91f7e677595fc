/*
 * Handles a co-op battle loss in two chained coroutines. CorUpdate1 blocks input, waits for the
 * battle-end routine and processes dead units. It then destroys every child of the main object
 * except the battle UI and sends battle damage behind a loading indicator. A negative result shows
 * a retry dialog. On success it saves and starts CorUpdate2, which stops BGM and async sync, plays
 * a time-up or lose panel, and starts the controller's BattleEnd on GameCore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
	public class BattleStateCoopLose : BaseBattleState
	{
		BattleUIAction ba;
		public BattleStateCoopLose(BattleUIAction battleAction)
		{
			ba = battleAction;
		}
		private Coroutine corUpdate;
		public override void Begin()
		{
			Debug.Log(this.GetType().Name);
			base.Begin();
			corUpdate = ba.StartCoroutine(CorUpdate1());
		}
		public override void End()
		{
			base.End();
			if(corUpdate != null){
				ba.StopCoroutine(corUpdate);
			}
		}

		public System.Collections.IEnumerator CorUpdate1()
		{
			GameCore.instance.ActiveClick(false);

			yield return ba.BattleEndCorutine();
			GameBattle.BattleProcessDeadUnit();

			// The battle UI object is skipped because this coroutine runs on it, and destroying it
			// would stop the coroutine.
			var list = GameCore.instance.Main.GetChilds();
			foreach(var obj in list){
				if(obj == ba.gameObject){
					continue;
				}
			 	GameObject.Destroy(obj);
			}
			GameCore.instance.ActiveNowLoad(true);
			var croutine = GameCore.instance.LoadC<QuizBattleCoopController>().SendBattleDamage();
			yield return croutine;


			GameCore.instance.ActiveNowLoad(false);


			// The send coroutine's last yielded value is read as an int, and below zero means
			// failure.
			if(croutine.CurrentCast<int>() < 0){

				GameCore.instance.ActiveClick(true);
				WarningAction.CreateOkAndNg(Localization.Get("NET_ERROR"),
					Localization.Get("Warning_ErrorRetryDetail"), 
					()=>{
						// Retry restarts CorUpdate1 from the top, so the battle-end wait,
						// dead-unit processing and child cleanup run again before the resend.
						corUpdate = ba.StartCoroutine(CorUpdate1());
						}, ()=>{
							GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
						},220);
				yield break;
			}


			GameBattle.SaveTry();
			corUpdate = ba.StartCoroutine(CorUpdate2());
		}
		public System.Collections.IEnumerator CorUpdate2()
		{
			SoundManager.Instance.StopBGM();
			if(BattleUICoopAction.Instance!=null){
				BattleUICoopAction.Instance.StopBattleAsync();
			}

			// Time-up is read once so the panel shown and the BattleEnd argument (5 for time-up, 2
			// otherwise) agree.
			var isTimeup = GameBattle.CoopManager.IsTimeEnd();
			if(isTimeup){
				var panel = BattleFinishPanel.CreateTimeup(GameCore.instance.Main);
				yield return panel.Play();
				
			}else{
				SoundManager.Instance.PlaySE(101);
				var panel = BattleFinishPanel.CreateLose(GameCore.instance.Main);
				yield return panel.Play();
				
			}

			if(isTimeup){
				// Started on GameCore rather than on the battle UI, so it does not depend on ba's
				// coroutines.
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<QuizBattleCoopController>().BattleEnd(5));
			}else{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<QuizBattleCoopController>().BattleEnd(2));
			}
		}
	}
}
