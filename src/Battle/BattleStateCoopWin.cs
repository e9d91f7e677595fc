/*
 * Ends a won or timed-out co-op battle through three chained coroutines, each started on the
 * BattleUIAction and stored in corUpdate so End stops whichever is current. CorUpdate1 finishes
 * battle processing, clears the scene and sends the battle damage, CorUpdate2 plays a time-up or
 * win panel, and CorUpdate3 resends any remaining damage before starting the end or result flow. A
 * failed send offers a retry of the same step or a return to the title.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	public class BattleStateCoopWin : BaseBattleState
	{
		public BattleStateCoopWin(BattleUIAction battleAction)
		{
			this.ba = battleAction;
		}

		public override void Begin()
		{
			Debug.Log("BattleStateCoopWin");
			base.Begin();
			this.corUpdate = this.ba.StartCoroutine(this.CorUpdate1());
		}

		public override void End()
		{
			base.End();
			if (this.corUpdate != null)
			{
				this.ba.StopCoroutine(this.corUpdate);
			}
		}

		public IEnumerator CorUpdate1()
		{
			GameCore.instance.ActiveClick(false);
			yield return this.ba.BattleEndCorutine();
			GameBattle.BattleProcessDeadUnit();
			// Every child of Main except the battle UI object is destroyed, which keeps ba and the
			// coroutines running on it alive.
			GameObject[] mainList = CustomGameObject.GetChilds(GameCore.instance.Main);
			foreach (GameObject gameObject in mainList)
			{
				if (!(gameObject == this.ba.gameObject))
				{
					UnityEngine.Object.Destroy(gameObject);
				}
			}
			GameCore.instance.ActiveNowLoad(true, null);
			yield return new WaitForSecondsRealtime(1f);
			IEnumerator croutine = GameCore.instance.LoadC<QuizBattleCoopController>().SendBattleDamage();
			yield return croutine;
			GameCore.instance.ActiveNowLoad(false, null);
			// SendBattleDamage gives its result as the last value it yields; a negative value
			// counts as a failed send.
			if (CustomIEnumrator.CurrentCast<int>(croutine) < 0)
			{
				GameCore.instance.ActiveClick(true);
				AnalyticsManager.Instance.SendEvent("coop_send_battle_damage_error");
				WarningAction.CreateOkAndNg(Localization.Get("NET_ERROR", true), Localization.Get("Warning_ErrorRetryDetail", true), delegate()
				{
					// Retry reruns all of CorUpdate1, including battle end processing and the
					// scene clearing.
					this.corUpdate = this.ba.StartCoroutine(this.CorUpdate1());
				}, delegate()
				{
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
				}, 220);
			}
			else
			{
				GameBattle.SaveTry();
				this.corUpdate = this.ba.StartCoroutine(this.CorUpdate2());
			}
			yield break;
		}

		public IEnumerator CorUpdate2()
		{
			SoundManager.Instance.StopBGM();
			if (BattleUICoopAction.Instance != null)
			{
				BattleUICoopAction.Instance.StopBattleAsync();
			}
			// isTimeup is read once and passed to CorUpdate3, so the panel shown and the final
			// call always match.
			bool isTimeup = GameBattle.CoopManager.IsTimeEnd();
			if (isTimeup)
			{
				BattleFinishPanel act = BattleFinishPanel.CreateTimeup(GameCore.instance.Main);
				yield return act.Play();
			}
			else
			{
				BattleFinishPanel act = BattleFinishPanel.CreateWin(GameCore.instance.Main);
				yield return act.Play();
			}
			this.corUpdate = this.ba.StartCoroutine(this.CorUpdate3(isTimeup));
			yield break;
		}

		public IEnumerator CorUpdate3(bool isTimeup)
		{
			// An empty DicBattleDamage skips the send; on failure the retry restarts only
			// CorUpdate3 with the same isTimeup.
			if (!CustomList.IsEmpty<Dictionary<string, int>>(GameBattle.CoopManager.DicBattleDamage))
			{
				GameCore.instance.ActiveNowLoad(true, null);
				IEnumerator croutine = GameCore.instance.LoadC<QuizBattleCoopController>().SendBattleDamage();
				yield return croutine;
				GameCore.instance.ActiveNowLoad(false, null);
				if (CustomIEnumrator.CurrentCast<int>(croutine) < 0)
				{
					GameCore.instance.ActiveClick(true);
					AnalyticsManager.Instance.SendEvent("coop_send_battle_damage_error");
					WarningAction.CreateOkAndNg(Localization.Get("NET_ERROR", true), Localization.Get("Warning_ErrorRetryDetail", true), delegate()
					{
						this.corUpdate = this.ba.StartCoroutine(this.CorUpdate3(isTimeup));
					}, delegate()
					{
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
					}, 220);
					yield break;
				}
			}
			yield return null;
			// A time-up ends through BattleEnd(5) and a win through BattleResult(1), both run on
			// GameCore rather than on ba.
			if (isTimeup)
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<QuizBattleCoopController>().BattleEnd(5));
			}
			else
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<QuizBattleCoopController>().BattleResult(1));
			}
			yield break;
		}

		private BattleUIAction ba;

		private Coroutine corUpdate;
	}
}
