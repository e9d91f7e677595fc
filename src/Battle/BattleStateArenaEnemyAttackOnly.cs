/*
 * Runs a turn in which only enemies act. Damage rate is set to 1.0, each acting enemy picks a
 * command with PlayerSkillAI(false), and those with a command execute one at a time,
 * attackWaitTime apart. After the battle-end coroutine and dead-unit processing, it queues
 * BattleStateArenaNext with isContinue true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	public class BattleStateArenaEnemyAttackOnly : BaseBattleState
	{
		private BattleUIAction ba;
		private Coroutine corUpdate;

		public BattleStateArenaEnemyAttackOnly(BattleUIAction battleAction)
		{
			this.ba = battleAction;
		}

		public override void Begin()
		{
			// Battle speed applies while this state runs, and End restores the default.
			Time.timeScale = GameBattle.GetBattleSpeed();
			Debug.Log("BattleStateArenaEnemyAttackOnly");
			base.Begin();
			corUpdate = ba.StartCoroutine(CorUpdate1());
		}
		public override void Update()
		{
			base.Update();
		}
		public override void End()
		{
			Time.timeScale = GameBattle.GetDefaultBattleSpeed();
			base.End();
			ba.StopCoroutine(corUpdate);
		}

		public IEnumerator CorUpdate1()
		{
			GameCore.instance.ActiveClick(false);
			yield return null;

			ba.SetDamageRate(1.0f);

			var actUnits = BaseGameBattle.UnitManager.GetUnitByActionEnemies();
			foreach(var unit in actUnits)
			{
				unit.PlayerSkillAI(false);
			}

			int i = 7;
			foreach (GameBattleUnit unit in actUnits)
			{
				if(unit.IsSetCommand())
				{
					GameBattle.ResetBattleEvent();
					GameBattle.ExecuteBattleUnitAction(unit);

					BattleEventProcess process = new BattleEventProcess();
					process.ExecuteBattleEventAction(GameBattle.battleEvents);

					yield return new WaitForSecondsRealtime(ba.BattleParam.attackWaitTime);
				}
				i++;
			}

			yield return null;
			yield return ba.BattleEndCorutine();

			yield return new WaitForSecondsRealtime(ba.BattleParam.attackEndWaitTime);
			GameBattle.BattleProcessDeadUnit();

			// true makes BattleStateArenaNext skip its second MP recovery call.
			SetNextState(new BattleStateArenaNext(ba, true));
            yield break;
        }
    }
}
