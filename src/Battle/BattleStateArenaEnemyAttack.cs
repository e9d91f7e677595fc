/// <summary>
/// Battle state arena enemy attack.
/// アリーナ敵攻撃
/// </summary>
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Battle
{
	/// <summary>
	/// Runs the enemy side of an arena turn. After a right answer it runs special skills
	/// (CorUpdate1 and 2), then normal actions (CorUpdate3), then turn end (CorUpdate5). After a
	/// wrong answer it waits briefly (CorUpdate4) and goes straight to turn end.
	/// </summary>
	public class BattleStateArenaEnemyAttack : BaseBattleState
	{
		private BattleUIAction ba;
		private Coroutine corUpdate;
		private bool isRight;
		/// <summary>
		/// When this is 0, CorUpdate5 hands over to the player's attack if the player has answer
		/// data; any other value ends the turn.
		/// </summary>
		int type = 0;

		List<int> unitElementList = new List<int>();
		/// <summary>
		/// Skill and unit pairs collected in CorUpdate1 and fired with cut-ins in CorUpdate2.
		/// </summary>
		List<UniRx.Tuple<GameSkillModel, GameBattleUnit>> gameSkillList = new List<UniRx.Tuple<GameSkillModel, GameBattleUnit>>();
		public BattleStateArenaEnemyAttack(BattleUIAction battleAction, GameQuestionModel question, bool right, int type=0)
		{
			this.ba = battleAction;
			this.type = type;
			this.isRight = right;
		}

		public override void Begin()
		{
			// Battle speed scales game time while this state runs, and End restores the default;
			// the realtime waits are not scaled.
			Time.timeScale = GameBattle.GetBattleSpeed();
			Debug.Log("BattleStateArenaEnemyAttack");
			base.Begin();
			GameCore.instance.ActiveClick(false);
			if(isRight)
			{
				corUpdate = ba.StartCoroutine(CorUpdate1());
			}
			else
			{
				corUpdate = ba.StartCoroutine(CorUpdate4());
			}
		}
		public override void End()
		{
			Time.timeScale = GameBattle.GetDefaultBattleSpeed();
			base.End();
			if(corUpdate != null) ba.StopCoroutine(corUpdate);
		}

		public IEnumerator CorUpdate1()
		{
			var targetUnits = BaseGameBattle.GetUnitByAliveEnemies();
			// 必殺発動
			foreach(var unit in targetUnits)
			{
				// Only units whose EnemySpSkillAI returns a skill are queued for a special.
				var spSkillData = unit.EnemySpSkillAI();
				if(spSkillData != null)
				{
					gameSkillList.Add(UniRx.Tuple.Create(spSkillData, unit));
				}
			}

			// Panel skills of alive enemies are applied directly, and their events are run in one
			// batch. With effectType 3, CalcValue 0.2 plus a passive of 10 gives a rate of 0.3, so
			// a unit with hp 1000 is healed 300 through negative damage. effectType 4 changes MP
			// by value plus the passive, also passed as negative damage.
			GameBattle.ResetBattleEvent();
			foreach(var unit in targetUnits)
			{
				if(unit.IsDead) continue;
				var ps = unit.GameBattleData.GetSelectPanelSkill;
				if(ps.effectType == 3) // 残存HP回復
				{
					float rate = ps.CalcValue + (unit.GetPassiveValue((int)BattleConst.Effect.PANEL_HP_ADD) * 0.01f);
					int val = (int)(rate * unit.hp);
					unit.ExecuteDamageHp(-val, null, true);
					GameBattle.ActionForHeal(unit, val);
				}
				else if(ps.effectType == 4) // MP増減
				{
					int val = ps.value + unit.GetPassiveValue((int)BattleConst.Effect.PANEL_SP_ADD);
					unit.ExecuteDamageMp(-val);
				}
			}
			if(!CustomList.IsEmpty(GameBattle.battleEvents))
			{
				BattleEventProcess process = new BattleEventProcess();
				process.ExecuteBattleEventAction(GameBattle.battleEvents);
				GameBattle.ResetBattleEvent();
			}

			yield return null;
			targetUnits.Sort((x, y) => 
				{
					return y.GetCommandPriority() - x.GetCommandPriority();
				}
			);

			corUpdate = ba.StartCoroutine(CorUpdate2());
			yield break;
		}
		
		/// <summary>
		/// Kept static, so a cut-in object left by an earlier state instance is destroyed before
		/// the new one is stored.
		/// </summary>
		private static GameObject specialObj=null;
		public IEnumerator CorSkillcutin(GameSkillModel gameSkill, GameBattleUnit gameBattleUnit)
		{
			if(gameSkill.IsSp1){
				MasterUnitVoiceModels.Instance.PlayVoice(gameBattleUnit.masterUnitId, MasterUnitVoice.VoiceID.Sp1Skill);
			}else{
				MasterUnitVoiceModels.Instance.PlayVoice(gameBattleUnit.masterUnitId, MasterUnitVoice.VoiceID.Sp2Skill);
			}
			bool isEnd = false;
			BattleSpecialSkillAction act=null;
			var parent = ba.GetSpecialSkillPanel ();
			// cutInType 1 waits for the action's EndEvent, and 2 waits 0.35 s on a timer that
			// ignores timeScale. Any other type creates nothing and returns at once.
			if (gameSkill.masterSkill.cutInType == 1) {
				act = BattleSpecialSkillAction.CreateEnemy (parent, gameSkill, gameBattleUnit);
				act.EndEvent.AsObservable ().Subscribe ((_) => {
					isEnd = true;
				});
			} else if (gameSkill.masterSkill.cutInType == 2) {
				act = BattleSpecialSkillAction.CreateEnemy2 (parent, gameSkill, gameBattleUnit);
				Observable.Timer (TimeSpan.FromSeconds (0.35f), Scheduler.MainThreadIgnoreTimeScale).Subscribe ((_) => {
					isEnd = true;
				});
			}
			if (act != null) {
				if (specialObj != null) {
					GameObject.DestroyImmediate (specialObj);
				}
				specialObj = act.gameObject;
				while (!isEnd) {
					yield return null;
				}
			}
		}


		public IEnumerator CorUpdate2()
		{
			// カットイン付きで発動
			foreach (var data in gameSkillList)
			{
				var gameSkill = data.Item1;
				var gameBattleUnit = data.Item2;

				gameBattleUnit.SetCommandSkill(gameSkill);
				// One frame passes after SetCommandSkill before IsSetCommand is checked.
				yield return null;
				if (gameBattleUnit.IsSetCommand())
				{
					yield return ba.StartCoroutine(CorSkillcutin (gameSkill, gameBattleUnit));
					// Events are cleared before each unit acts, so only that unit's events are
					// processed.
					GameBattle.ResetBattleEvent();
					GameBattle.ExecuteBattleUnitAction(gameBattleUnit);
					BattleEventProcess process = new BattleEventProcess();
					process.ExecuteBattleEventAction(GameBattle.battleEvents);
					Debug.Log(CustomString.Formats("exe{0}", gameBattleUnit.DisplayName));
				}
				yield return new WaitForSecondsRealtime(0.1f);
			}

			yield return null;
			// Only when at least one special was queued: the attack wait, the battle-end coroutine
			// and dead-unit processing run.
			if(!CustomList.IsEmpty(gameSkillList))
			{
				yield return new WaitForSecondsRealtime(ba.BattleParam.attackWaitTime);
				yield return ba.BattleEndCorutine();
				GameBattle.BattleProcessDeadUnit();
			}

			corUpdate = ba.StartCoroutine(CorUpdate3());
			yield break;
		}

		public IEnumerator CorUpdate3()
		{
			var actUnits = BaseGameBattle.UnitManager.GetUnitByActionEnemies();

			var masterArenaRank = UserModel.myUser.UserArenaStatus.nowMasterArenaRank;

			var i = 0;

			// The NPC element list from the arena rank decides, for each unit, both the AI mode
			// and the action type.
			unitElementList = masterArenaRank.NpcAttackElementList();

			foreach(var unit in actUnits)
			{
				var isMagicAi = false;
				if(GameBattle.IsEnableAnserSkill(unit, unitElementList, unit.IsPlayer))
				{
					isMagicAi = true;
				}
				unit.PlayerSkillAI(isMagicAi);
				i++;
			}

			actUnits.Sort((x, y) => 
				{
					return y.GetCommandPriority() - x.GetCommandPriority();
				}
			);
			i = 0;
			foreach(var unit in actUnits)
			{
				if(unit.IsSetCommand())
				{
					GameBattle.ResetBattleEvent();

					// This local type is separate from the field that CorUpdate5 checks; 1 runs
					// the answer skill with its voice, 0 a normal attack.
					int type = (GameBattle.IsEnableAnserSkill(unit, unitElementList, unit.IsPlayer)) ? 1 : 0;
					
					if(type == 1)
					{
						GameBattleEvent.AddPlayVoice(unit.masterUnitId, MasterUnitVoice.VoiceID.AnswerSkill);
					}else
					{
						GameBattleEvent.AddPlayVoice(unit.masterUnitId, MasterUnitVoice.VoiceID.BattleAttack);
					}
					GameBattle.ExecuteBattleUnitAction(unit, type);

					BattleEventProcess process = new BattleEventProcess();
					process.ExecuteBattleEventAction(GameBattle.battleEvents);

					// attackWaitTime passes after each unit that acted, in real time.
					yield return new WaitForSecondsRealtime(ba.BattleParam.attackWaitTime);
				}
			}

			yield return null;
			yield return ba.BattleEndCorutine();
			GameBattle.BattleProcessDeadUnit();

			yield return new WaitForSecondsRealtime(ba.BattleParam.attackEndWaitTime);
			corUpdate = ba.StartCoroutine(CorUpdate5());
            yield break;
        }

        public IEnumerator CorUpdate4()
        {
			yield return new WaitForSecondsRealtime(0.25f);
			corUpdate = ba.StartCoroutine(CorUpdate5());
			yield break;
		}

		public IEnumerator CorUpdate5()
		{
			// Turn-end processing and dead-unit checks run on both the right-answer and
			// wrong-answer paths.
			GameBattle.BattleTurnEndProcess(false);
			yield return null;
			yield return ba.BattleEndCorutine();
			GameBattle.BattleProcessDeadUnit();
			GameCore.instance.ActiveClick(true);

			if(type == 0)
			{
				// Queues the player's attack with 1 as its last argument, or goes to
				// BattleStateArenaNext when the player has no answer data.
				if(GameBattle.SystemManager.PlayerGameBattleData.answerData != null)
				{
					var question = GameBattle.SystemManager.PlayerGameBattleData.answerData.question;
					bool flag = GameBattle.SystemManager.PlayerGameBattleData.answerData.isRight;
					SetNextState(new BattleStateArenaPlayerAttack(ba, question, flag, 1));
				}
				else
				{
					SetNextState(new BattleStateArenaNext(ba));
				}
			}else{
				SetNextState(new BattleStateArenaNext(ba));
			}
		}
	}
}
