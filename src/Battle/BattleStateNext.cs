/*
 * Moves the battle between turns: it recovers MP for both sides unless the turn is a continuation,
 * changes the turn, advances per-unit turn counters, reseeds every unit's random numbers, updates
 * the challenge score, saves and goes to BattleStateStandby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	public class BattleStateNext : BaseBattleState
	{
		public BattleStateNext(BattleUIAction battleAction, bool _isContinue = false)
		{
			this.ba = battleAction;
			this.isContinue = _isContinue;
		}

		public override void Begin()
		{
			base.Begin();
			this.corUpdate = this.ba.StartCoroutine(this.CorUpdate());
		}

		public override void Update()
		{
			base.Update();
		}

		public override void End()
		{
			base.End();
			this.ba.StopCoroutine(this.corUpdate);
		}

		public IEnumerator CorUpdate()
		{
			GameCore.instance.ActiveClick(false);
			yield return null;
			if (!this.isContinue)
			{
				GameBattle.BattleTurnEndMpRecovery(true);
				GameBattle.BattleTurnEndMpRecovery(false);
			}
			GameBattle.ChangeTurn();
			List<GameBattleUnit> battleUnits = BaseGameBattle.GetUnitByAlive();
			foreach (GameBattleUnit gameBattleUnit in battleUnits)
			{
				// A unit still waiting loses one wait turn instead of gaining an act turn; with
				// waitTurn 2, two turn changes only count it down and actTurn grows from the
				// third.
				if (gameBattleUnit.waitTurn > 0)
				{
					gameBattleUnit.waitTurn--;
				}
				else
				{
					gameBattleUnit.actTurn++;
				}
			}
			foreach (GameBattleUnit gameBattleUnit2 in BaseGameBattle.UnitManager.UnitList)
			{
				// Every unit, alive or not, gets two new seeds from Unity's random generator each
				// turn.
				gameBattleUnit2.SetRandomSeed(UnityEngine.Random.Range(0, int.MaxValue), UnityEngine.Random.Range(0, int.MaxValue));
			}
			GameBattle.ChallengeManager.CalcSetScoreTurnEnd();
			GameBattle.SaveTry();
			yield return null;
			base.SetNextState(new BattleStateStandby(this.ba, true, true));
			yield break;
		}

		private BattleUIAction ba;

		private Coroutine corUpdate;

		private bool isContinue;
	}
}
