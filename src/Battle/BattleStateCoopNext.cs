/*
 * Advances a co-op battle to the next turn. After one frame with input blocked it runs end-of-turn
 * MP recovery, called with true and then false. It then sends battle damage to the server; a
 * negative result shows a dialog that retries the send or returns to the title. On success it
 * starts a background sync, changes the turn and updates the living units' turn counters. Finally
 * it reseeds every unit's random values, saves, and moves to standby with animation on.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Battle
{
	public class BattleStateCoopNext : BaseBattleState
	{
		BattleUIAction ba;
		public BattleStateCoopNext(BattleUIAction battleAction)
		{
			ba = battleAction;
		}
		private Coroutine corUpdate;
		public override void Begin()
		{
			base.Begin();
			corUpdate = ba.StartCoroutine(CorUpdate());
		}
		public System.Collections.IEnumerator CorUpdate()
		{
			GameCore.instance.ActiveClick(false);

			yield return null;

			GameBattle.BattleTurnEndMpRecovery(true);
			GameBattle.BattleTurnEndMpRecovery(false);
			corUpdate = ba.StartCoroutine(CorUpdate1());
		}
		public System.Collections.IEnumerator CorUpdate1()
		{
			GameCore.instance.ActiveNowLoad(true);
			var croutine = GameCore.instance.LoadC<QuizBattleCoopController>().SendBattleDamage();
			yield return croutine;

			GameCore.instance.ActiveNowLoad(false);

			if(croutine.CurrentCast<int>() < 0){
				GameCore.instance.ActiveClick(true);
				AnalyticsManager.Instance.SendEvent("coop_send_battle_damage_error");
				WarningAction.CreateOkAndNg(Localization.Get("NET_ERROR"),
					Localization.Get("Warning_ErrorRetryDetail"), 
					()=>{
						corUpdate = ba.StartCoroutine(CorUpdate1());
						}, ()=>{
							GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
						},220);
				yield break;
			}

			// Started on GameCore and not awaited, so the turn change below goes ahead without
			// waiting for the sync.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<QuizBattleCoopController>().SyncBattleData(GameBattle.CoopManager.CoopGameBattle.MaxSyncUserRoomActionId, 2f));


			GameBattle.ChangeTurn();

			//生きてるユニットのみ
			var battleUnits = BaseGameBattle.GetUnitByAlive();
			// A waiting unit loses one wait turn instead of gaining an act turn, e.g. waitTurn 2
			// becomes 1 with actTurn unchanged. Only at waitTurn 0 does actTurn rise.
			foreach(var unit in battleUnits){
				if(unit.waitTurn>0){
					unit.waitTurn--;
				}else{
					unit.actTurn++;
				}
			}


			// Reseeds every unit in the list, not only living ones, with two fresh values each.
			foreach(var unit in BaseGameBattle.UnitManager.UnitList){
				unit.SetRandomSeed(UnityEngine.Random.Range(0, int.MaxValue), UnityEngine.Random.Range(0, int.MaxValue));
			}
			GameBattle.SaveTry();
			yield return null;
			SetNextState(new BattleStateCoopStandby(ba, true));
		}
		public override void Update ()
		{
			base.Update();

		}
		public override void End()
		{
			base.End();

			ba.StopCoroutine(corUpdate);
		}
	}




}
