/*
 * Runs the enemy turn at battle speed, restoring the default speed in End. CorMessage first plays
 * quest messages for each living enemy whose damage rate differs from the previous turn's;
 * CorUpdate1 then records enemy HP, lets each acting enemy choose a command, executes those
 * commands from highest priority down with a pause after each, runs turn-end and dead-unit
 * processing, and moves to BattleStateNext with the same isContinue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	public class BattleStateEnemyAttack : BaseBattleState
	{
		public BattleStateEnemyAttack(BattleUIAction battleAction, bool _isContinue = false)
		{
			this.ba = battleAction;
			this.isContinue = _isContinue;
		}

		public override void Begin()
		{
			Time.timeScale = GameBattle.GetBattleSpeed();
			Debug.Log("BattleStateEnemyAttack");
			base.Begin();
			this.corUpdate = this.ba.StartCoroutine(this.CorMessage());
		}

		public override void Update()
		{
			base.Update();
		}

		public override void End()
		{
			Time.timeScale = GameBattle.GetDefaultBattleSpeed();
			base.End();
			this.ba.StopCoroutine(this.corUpdate);
		}

		public IEnumerator CorMessage()
		{
			GameCore.instance.ActiveClick(false);
			List<GameBattleUnit> enemyUnits = BaseGameBattle.UnitManager.GetUnitByAliveEnemies();
			foreach (GameBattleUnit gameBattleUnit in enemyUnits)
			{
				int dRate = gameBattleUnit.DamageRate;
				int preDRate = gameBattleUnit.PreTurnDamageRate;
				if (dRate != preDRate)
				{
					List<string> list = MasterQuestMessageModels.Instance.GetTexts(GameBattle.QuestManager.MasterQuest.id, BaseGameBattle.phase, preDRate, dRate, gameBattleUnit.masterUnitId);
					if (!CustomList.IsEmpty<string>(list))
					{
						// Clicks are enabled while a message panel plays, and the loop keeps
						// yielding until act compares equal to null.
						GameCore.instance.ActiveClick(true);
						BattleMessagePanelAction act = BattleMessagePanelAction.CreatePlay(this.ba.GetEnemyPanel(), list);
						while (act != null)
						{
							yield return null;
						}
					}
				}
			}
			yield return null;
			this.corUpdate = this.ba.StartCoroutine(this.CorUpdate1());
			yield break;
		}

		public IEnumerator CorUpdate1()
		{
			GameCore.instance.ActiveClick(false);
			yield return null;
			this.ba.SetDamageRate(1f);
			List<GameBattleUnit> enemies = BaseGameBattle.UnitManager.GetUnitByEnemies();
			foreach (GameBattleUnit gameBattleUnit in enemies)
			{
				// preTurnHp is taken before any enemy acts, so it is each enemy's HP at the start
				// of this turn, dead ones included.
				gameBattleUnit.preTurnHp = gameBattleUnit.nowHp;
			}
			List<GameBattleUnit> enemyUnits = BaseGameBattle.UnitManager.GetUnitByActionEnemies();
			foreach (GameBattleUnit gameBattleUnit2 in enemyUnits)
			{
				gameBattleUnit2.EnemyAI();
			}
			// Subtracting x from y sorts higher priority first: for priorities 5 and 2 the
			// comparison gives 2 - 5 = -3, so the unit with 5 acts first.
			enemyUnits.Sort((GameBattleUnit x, GameBattleUnit y) => y.GetCommandPriority() - x.GetCommandPriority());
			foreach (GameBattleUnit gameBattleUnit3 in enemyUnits)
			{
				if (gameBattleUnit3.IsSetCommand())
				{
					// Each action clears the shared battle events, adds this unit's action and
					// plays them before the wait; units without a command get no wait.
					GameBattle.ResetBattleEvent();
					GameBattle.ExecuteBattleUnitAction(gameBattleUnit3, 0);
					BattleEventProcess process = new BattleEventProcess();
					process.ExecuteBattleEventAction(GameBattle.battleEvents, null);
					yield return new WaitForSecondsRealtime(this.ba.BattleParam.attackWaitTime);
				}
			}
			yield return null;
			yield return this.ba.BattleEndCorutine();
			yield return new WaitForSecondsRealtime(this.ba.BattleParam.attackEndWaitTime);
			GameBattle.BattleProcessDeadUnit();
			// End and dead-unit processing run again after BattleTurnEndProcess, so its results
			// pass through the same checks before the next state.
			GameBattle.BattleTurnEndProcess(false);
			yield return null;
			yield return this.ba.BattleEndCorutine();
			GameBattle.BattleProcessDeadUnit();
			base.SetNextState(new BattleStateNext(this.ba, this.isContinue));
			yield break;
		}

		private BattleUIAction ba;

		private Coroutine corUpdate;

		private bool isContinue;
	}
}
