/*
 * Closes one turn and opens the next. It recovers MP, changes the turn, moves each alive unit's
 * wait or action counter forward, reseeds every unit's random values and saves. Then it queues
 * BattleStateArenaStandby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// ターン終了処理
	/// </summary>
	public class BattleStateArenaNext : BaseBattleState
	{
		private BattleUIAction ba;
		private Coroutine corUpdate;
		bool isContinue;

		public BattleStateArenaNext(BattleUIAction battleAction, bool _isContinue=false)
		{
			this.ba = battleAction;
			this.isContinue = _isContinue;
		}

		public override void Begin()
		{
			Debug.Log("BattleStateArenaNext");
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
			ba.StopCoroutine(corUpdate);
		}

		public IEnumerator CorUpdate()
		{
			GameCore.instance.ActiveClick(false);
			yield return null;
			GameBattle.BattleTurnEndMpRecovery(true);
			// The call with true always runs; the call with false is skipped when isContinue is
			// set, as after an enemy-only turn.
			if(!isContinue)
			{
				GameBattle.BattleTurnEndMpRecovery(false);
			}
			GameBattle.ChangeTurn();
			List<GameBattleUnit> battleUnits = BaseGameBattle.GetUnitByAlive();
			foreach (GameBattleUnit unit in battleUnits)
			{
				// A unit with waitTurn 1 drops to 0 this turn; from the next turn on, its actTurn
				// goes up by one each turn instead.
				if(unit.waitTurn > 0) // 行動まで必要なターン数
				{
					unit.waitTurn--;
				}
				else
				{
					unit.actTurn++;
				}
			}
			foreach (GameBattleUnit unit in BaseGameBattle.UnitManager.UnitList)
			{
				// Every unit in the list, dead or alive, gets two new seeds, each in [0,
				// int.MaxValue).
				unit.SetRandomSeed(UnityEngine.Random.Range(0, int.MaxValue), UnityEngine.Random.Range(0, int.MaxValue));
			}
			GameBattle.SaveTry();
			yield return null;
			SetNextState(new BattleStateArenaStandby(ba, true));
            yield break;
		}
	}
}
