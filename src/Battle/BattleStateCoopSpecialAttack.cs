/*
 * Carries out one unit's special skill in a co-op battle. Begin applies the battle speed, blocks
 * input and, when a skill is given, starts CorUpdate2. CorUpdate2 sets the skill as the unit's
 * command and, if the command took, plays the cut-in and runs the unit's action events. CorUpdate3
 * turns unit buttons back on for non-quiz skills while enemies live, then waits and sends battle
 * damage in the background. It then waits for battle end, processes dead units, saves and returns
 * to standby without animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

namespace Battle
{
	public class BattleStateCoopSpecialAttack : BaseBattleState
	{
		GameBattleUnit gameBattleUnit;
		GameSkillModel gameSkill;

		BattleUIAction ba;
		private Coroutine corUpdate;
		public BattleStateCoopSpecialAttack(BattleUIAction battleAction, GameBattleUnit unit, GameSkillModel skill)
		{
			ba = battleAction;
			gameBattleUnit = unit;
			gameSkill = skill;
		}
		public override void Begin()
		{
			
			Time.timeScale = GameBattle.GetBattleSpeed();
			//プレイヤーの攻撃の状態
			Debug.Log(this.GetType().Name);
			base.Begin();

			GameCore.instance.ActiveClick(false);

			if(gameSkill != null){
				corUpdate = ba.StartCoroutine(CorUpdate2());
			}

		}
		public override void End()
		{
			Time.timeScale = GameBattle.GetDefaultGameSpeed();
			base.End();

			if(corUpdate != null){
				ba.StopCoroutine(corUpdate);
			}
		}
		/// <summary>
		/// Static, so it is shared across instances: only the latest cut-in object is kept, and the
		/// previous one is destroyed immediately.
		/// </summary>
		static GameObject specialObj = null;
		public System.Collections.IEnumerator CorSkillCutin()
		{
			if(gameSkill.IsSp1){
				MasterUnitVoiceModels.Instance.PlayVoice(gameBattleUnit.masterUnitId, 11);//Z2-XX-710-050 スキル発動(SP1::0050)
			}else{
				MasterUnitVoiceModels.Instance.PlayVoice(gameBattleUnit.masterUnitId, 12);//Z2-XX-710-070 スキル発動(SP2::0070)
			}

			// Kept in a field because CorUpdate3 reads it to decide whether to turn input back on.
			isQuizSkill = gameSkill.IsQuizSkill();
			var isEnd = false;
			BattleSpecialSkillAction act = null;

			var parent = ba.GetSpecialSkillPanel();

			if(isQuizSkill){
				act = BattleSpecialSkillAction.CreateQuizSkill(parent, gameSkill, gameBattleUnit);
				// Quiz skills and cut-in type 2 do not wait for the cut-in; a 0.1 s timer that
				// ignores time scale ends the wait. Type 1 waits for the action's end event, and
				// any other type creates no action and so has no wait.
				Observable.Timer(System.TimeSpan.FromSeconds(0.1f), Scheduler.MainThreadIgnoreTimeScale)
				.Subscribe((x)=>{
					isEnd = true;
				});

			}else{
				if(gameSkill.masterSkill.cutInType == 1){
					act = BattleSpecialSkillAction.Create(parent, gameSkill, gameBattleUnit);
					act.EndEvent.AsObservable().Subscribe((x)=>{
						isEnd = true;
					});

				}else if(gameSkill.masterSkill.cutInType == 2){
					act = BattleSpecialSkillAction.Create2(parent, gameSkill, gameBattleUnit);
					Observable.Timer(System.TimeSpan.FromSeconds(0.1f), Scheduler.MainThreadIgnoreTimeScale)
					.Subscribe((x)=>{
						isEnd = true;
					});

				}
			}

			if(act != null){
				
				if(specialObj != null){
					GameObject.DestroyImmediate(specialObj);
				}
				specialObj = act.gameObject;

				while(!isEnd){
					yield return null;
				}
			}
		}
		bool isQuizSkill;
		public System.Collections.IEnumerator CorUpdate2()
		{
			gameBattleUnit.SetCommandSkill(gameSkill);
			// One frame passes before IsSetCommand is checked.
			yield return null;
			if(gameBattleUnit.IsSetCommand()){
				yield return CorSkillCutin();
				


				// Events are cleared first so only this skill's events are executed.
				GameBattle.ResetBattleEvent();
				GameBattle.ExecuteBattleUnitAction(gameBattleUnit, 0);
				var process = new BattleEventProcess();
				process.ExecuteBattleEventAction(GameBattle.battleEvents);

				Debug.Log(CustomString.Formats("exe{0}",gameBattleUnit.DisplayName));

			}

			corUpdate = ba.StartCoroutine(CorUpdate3());
		}
		public System.Collections.IEnumerator CorUpdate3()
		{

			yield return null;
			if(!isQuizSkill){
				var enemyList = BaseGameBattle.GetUnitByAliveEnemies();
				if(!enemyList.IsEmpty()){
					GameCore.instance.ActiveClick(true);
					ba.SetUnitButtons(true);
				}
			}

			yield return new WaitForSecondsRealtime(ba.BattleParam.attackWaitTime);//ここを短縮すると次の敵スキル行動で他と競合する。

			// Started on GameCore and not awaited, so the battle-end wait below begins at once.
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<QuizBattleCoopController>().SendBattleDamage());

			yield return ba.BattleEndCorutine();
			GameBattle.BattleProcessDeadUnit();

			GameBattle.SaveTry();

			SetNextState(new BattleStateCoopStandby(ba, false));
		}
	}
}
