/*
 * Runs a unit's special skill at battle speed. Begin starts CorUpdate2 only when a skill is given;
 * CorUpdate2 sets the skill as the unit's command, plays a cut-in and executes the action, then
 * CorUpdate3 waits, processes battle end and dead units, saves and returns to BattleStateStandby.
 * CorUpdate12 uses an item on a player unit and also finishes through CorUpdate3. End sets
 * Time.timeScale from GetDefaultGameSpeed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Battle
{
	public class BattleStateSpecialAttack : BaseBattleState
	{
		public BattleStateSpecialAttack(BattleUIAction battleAction, GameBattleUnit unit, GameSkillModel skill)
		{
			this.ba = battleAction;
			this.gameBattleUnit = unit;
			this.gameSkill = skill;
		}

		public override void Begin()
		{
			Time.timeScale = GameBattle.GetBattleSpeed();
			Debug.Log("BattleStateSpecialAttack");
			base.Begin();
			GameCore.instance.ActiveClick(false);
			// With no skill, no coroutine starts and nothing inside this state moves the battle
			// on.
			if (this.gameSkill != null)
			{
				this.corUpdate = this.ba.StartCoroutine(this.CorUpdate2());
			}
		}

		public override void End()
		{
			Time.timeScale = GameBattle.GetDefaultGameSpeed();
			base.End();
			if (this.corUpdate != null)
			{
				this.ba.StopCoroutine(this.corUpdate);
			}
		}

		public IEnumerator CorSkillCutin()
		{
			// Sp1 skills play voice 11, other skills voice 12.
			if (this.gameSkill.IsSp1)
			{
				MasterUnitVoiceModels.Instance.PlayVoice(this.gameBattleUnit.masterUnitId, 11);
			}
			else
			{
				MasterUnitVoiceModels.Instance.PlayVoice(this.gameBattleUnit.masterUnitId, 12);
			}
			this.isQuizSkill = this.gameSkill.IsQuizSkill();
			bool isEnd = false;
			BattleSpecialSkillAction act = null;
			GameObject parent = this.ba.GetSpecialSkillPanel();
			// Quiz skills and cut-in type 2 end on a 0.1 second unscaled timer, while type 1 waits
			// for the cut-in's EndEvent; any other type creates nothing and returns at once.
			if (this.isQuizSkill)
			{
				act = BattleSpecialSkillAction.CreateQuizSkill(parent, this.gameSkill, this.gameBattleUnit);
				TimeSpan start = TimeSpan.FromSeconds(0.1f);
				Observable.Timer(start, Scheduler.MainThreadIgnoreTimeScale).Subscribe(delegate(long _)
				{
					isEnd = true;
				});
			}
			else if (this.gameSkill.masterSkill.cutInType == 1)
			{
				act = BattleSpecialSkillAction.Create(parent, this.gameSkill, this.gameBattleUnit);
				act.EndEvent.AsObservable().Subscribe(delegate(Unit _)
				{
					isEnd = true;
				});
			}
			else if (this.gameSkill.masterSkill.cutInType == 2)
			{
				act = BattleSpecialSkillAction.Create2(parent, this.gameSkill, this.gameBattleUnit);
				TimeSpan start2 = TimeSpan.FromSeconds(0.1f);
				Observable.Timer(start2, Scheduler.MainThreadIgnoreTimeScale).Subscribe(delegate(long _)
				{
					isEnd = true;
				});
			}
			if (act != null)
			{
				if (BattleStateSpecialAttack.specialObj != null)
				{
					// The static specialObj lets a new cut-in destroy the previous one at once,
					// even one left by another instance of this state.
					UnityEngine.Object.DestroyImmediate(BattleStateSpecialAttack.specialObj);
				}
				BattleStateSpecialAttack.specialObj = act.gameObject;
				while (!isEnd)
				{
					yield return null;
				}
			}
			yield break;
		}

		public IEnumerator CorUpdate2()
		{
			this.gameBattleUnit.SetCommandSkill(this.gameSkill);
			yield return null;
			// If the unit does not end up with a command, the cut-in and execution are skipped and
			// CorUpdate3 runs directly.
			if (this.gameBattleUnit.IsSetCommand())
			{
				yield return this.ba.StartCoroutine(this.CorSkillCutin());
				GameBattle.ResetBattleEvent();
				GameBattle.ExecuteBattleUnitAction(this.gameBattleUnit, 0);
				BattleEventProcess process = new BattleEventProcess();
				process.ExecuteBattleEventAction(GameBattle.battleEvents, null);
				Debug.Log(CustomString.Formats("exe{0}", new object[]
				{
					this.gameBattleUnit.DisplayName
				}));
			}
			this.corUpdate = this.ba.StartCoroutine(this.CorUpdate3());
			yield break;
		}

		public IEnumerator CorUpdate3()
		{
			yield return null;
			// Clicks and unit buttons come back during the wait only for non-quiz skills while an
			// enemy is alive.
			if (!this.isQuizSkill)
			{
				List<GameBattleUnit> modelList = BaseGameBattle.GetUnitByAliveEnemies();
				if (!CustomList.IsEmpty<GameBattleUnit>(modelList))
				{
					GameCore.instance.ActiveClick(true);
					this.ba.SetUnitButtons(true);
				}
			}
			yield return new WaitForSecondsRealtime(this.ba.BattleParam.attackWaitTime);
			yield return this.ba.BattleEndCorutine();
			GameBattle.BattleProcessDeadUnit();
			// The turn-end score calculation runs here only when the player has won.
			if (BaseGameBattle.CheckPlayerWin())
			{
				GameBattle.ChallengeManager.CalcSetScoreTurnEnd();
			}
			GameBattle.SaveTry();
			// Standby is entered with animation off and start on.
			this.SetNextState(new BattleStateStandby(this.ba, false, true));
			yield break;
		}

		public IEnumerator CorUpdate11()
		{
			yield return null;
			yield break;
		}

		public IEnumerator CorUpdate12(GameBattleUnit targetUnit, GameItemModel item)
		{
			// Each early exit still goes through CorUpdate3, so a refused item use returns to
			// standby the same way as a finished one.
			if (item == null || targetUnit == null)
			{
				this.corUpdate = this.ba.StartCoroutine(this.CorUpdate3());
				yield break;
			}
			GameCore.instance.ActiveClick(false);
			// A negative saved item id stops the use.
			int useId = item.GetSaveUserItemId();
			if (useId < 0)
			{
				this.corUpdate = this.ba.StartCoroutine(this.CorUpdate3());
				yield break;
			}
			yield return null;
			Time.timeScale = GameBattle.GetBattleSpeed();
			GameBattleUnit usedUnit = targetUnit;
			// A dead or inactive target is kept as the target, but the first alive player that is
			// not dead or can act becomes the user.
			if (targetUnit.IsDead || !targetUnit.IsAction)
			{
				List<GameBattleUnit> values = BaseGameBattle.GetUnitByAlivePlayers();
				foreach (GameBattleUnit gameBattleUnit in values)
				{
					if (!gameBattleUnit.IsDead || gameBattleUnit.IsAction)
					{
						usedUnit = gameBattleUnit;
						break;
					}
				}
			}
			if (usedUnit == null || !usedUnit.IsPlayer || !targetUnit.IsPlayer)
			{
				this.corUpdate = this.ba.StartCoroutine(this.CorUpdate3());
				yield break;
			}
			GameBattle.ResetBattleEvent();
			usedUnit.ResetCommand();
			// The user's command is set to type 3 with the target id and item id, run through the
			// shared battle events, and reset a frame later.
			usedUnit.SetCommand(3, targetUnit.id, useId);
			GameBattle.ExecuteBattleUnitAction(usedUnit, 0);
			BattleEventProcess process = new BattleEventProcess();
			process.ExecuteBattleEventAction(GameBattle.battleEvents, null);
			yield return null;
			usedUnit.ResetCommand();
			if (targetUnit != null && targetUnit.reference != null)
			{
				targetUnit.reference.UpdateSkills();
			}
			this.corUpdate = this.ba.StartCoroutine(this.CorUpdate3());
			yield break;
		}

		private static GameObject specialObj = null;

		private GameBattleUnit gameBattleUnit;

		private GameSkillModel gameSkill;

		private BattleUIAction ba;

		private Coroutine corUpdate;

		private bool isQuizSkill;
	}
}
