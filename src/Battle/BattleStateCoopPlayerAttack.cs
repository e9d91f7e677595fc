/*
 * Plays out the player's answer to a co-op question as a chain of coroutines, each started on the
 * battle UI by the one before. CorUpdate1 resolves the answer button. On a right answer it also
 * applies the damage rate, the panel-skill HP or SP effects and the answer-skill start animations,
 * then plays the answer animation. CorUpdate2 can wait for a tap, shows the correct button, and
 * branches to CorUpdate3 (combo up, player actions by priority) or CorUpdate4 (combo reset). Both
 * end in CorUpdate5, which runs turn-end processing and moves to the enemy attack state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
	public class BattleStateCoopPlayerAttack : BaseBattleState
	{
		/// <summary>
		/// Pressed button index. -1 means no button was pressed, and it then takes the correct
		/// button's index when one is found.
		/// </summary>
		int selIndex;
		/// <summary>
		/// Index of the correct answer button, or -1 when PushAnser returns null; it gates the tap
		/// wait and the reveal animation.
		/// </summary>
		int rightIndex;
		BattleUIAction ba;
		/// <summary>
		/// Decides whether each unit may use its answer skill; it is null when the second
		/// constructor is used without elements.
		/// </summary>
		List<int> elements;
		bool isRight;
		private Coroutine corUpdate;
		public BattleStateCoopPlayerAttack(BattleUIAction battleAction,
			GameQuestionModel question,
			bool right, int index)
		{
			ba = battleAction;
			isRight = right;
			selIndex = index;
			elements = question.elements;
		}


		public BattleStateCoopPlayerAttack(BattleUIAction battleAction,
			bool right, int index, List<int> elements=null)
		{
			ba = battleAction;
			isRight = right;
			selIndex = index;
			this.elements = elements;
		}
		public override void Begin()
		{
			Time.timeScale = GameBattle.GetBattleSpeed();
			//プレイヤーの攻撃の状態
			Debug.Log(this.GetType().Name);
			base.Begin();


			corUpdate = ba.StartCoroutine(CorUpdate1());


		}
		public override void Update ()
		{
			base.Update();



		}


		public override void End()
		{
			// Restores the default speed so the battle speed set in Begin does not carry into
			// later states.
			Time.timeScale = GameBattle.GetDefaultBattleSpeed();
			base.End();

			if(corUpdate != null){
				ba.StopCoroutine(corUpdate);
			}
		}

		public System.Collections.IEnumerator CorUpdate1()
		{
			GameCore.instance.ActiveClick(false);
			GameBattle.SaveTry();

			yield return null;

			BattleAnserButton anser = ba.PushAnser(selIndex);
			if(anser!=null){
				rightIndex = anser.Index;
				if(selIndex < 0){
					selIndex = anser.Index;
				}
			}else{
				rightIndex = -1;
			}
			
			BattleUIAction.BattleAnimationData data = null;

			if(isRight){
				//敵にダメージ

				var damageRate = GameBattle.PushDamageRate(true);
				ba.SetDamageRate(damageRate);
				var panelSkill = GameBattle.SystemManager.PlayerGameBattleData.GetSelectPanelSkill;
				ba.PlayPanelSkillAnim(panelSkill, false);

				// Clears pending events so that only the heal events from the loop below are
				// executed next.
				GameBattle.ResetBattleEvent();
				//プレイヤーのHP回復
				var playerUnitList = BaseGameBattle.UnitManager.GetUnitByAlivePlayers();
				foreach(var battleUnit in playerUnitList){
					if(battleUnit.IsDead){
						continue;
					}
					var panelSkill2 = battleUnit.GameBattleData.GetSelectPanelSkill;
					if(panelSkill2.effectType == 3){
						// The heal ratio is the skill value plus a passive given in percent, e.g.
						// 0.1 plus a passive of 5 gives 0.15, so hp 1000 heals 150 (truncated to
						// int). Negative damage adds the HP.
						var per = panelSkill2.CalcValue + battleUnit.GetPassiveValue((int)BattleConst.Effect.PANEL_HP_ADD)*0.01f;
						int hpValue = (int)(per * battleUnit.hp);
						battleUnit.ExecuteDamageHp(-hpValue);
						GameBattle.ActionForHeal(battleUnit, hpValue);
					}else if(panelSkill2.effectType == 4){
						// SP rises by a flat value plus the passive bonus, also applied as
						// negative damage.
						var val = panelSkill2.value + battleUnit.GetPassiveValue((int)BattleConst.Effect.PANEL_SP_ADD);
						battleUnit.ExecuteDamageMp(-val);
					}
				}

				// Events are executed and cleared only when the loop above produced some.
				if(!GameBattle.battleEvents.IsEmpty<GameBattleEvent>()){
					var process = new BattleEventProcess();
					process.ExecuteBattleEventAction(GameBattle.battleEvents);
					GameBattle.ResetBattleEvent();
				}

				var playerAction = BaseGameBattle.UnitManager.GetUnitByActionPlayers();



				foreach(var unit in playerAction){
					if(!unit.IsAction){
						continue;
					}
					if(GameBattle.IsEnableAnserSkill(unit, elements, unit.IsPlayer)){
						unit.reference.PlayStartAnserSkill();
					}
				}

				// The voice plays only when TTS is muted or not speaking, so it does not overlap
				// speech.
				if(SoundManager.Instance.isTtsMute() || !SoundManager.Instance.IsPlayingTTS()){
					MasterUnitVoiceModels.Instance.PlayVoice(UserPartyModels.Instance.GetNowSelect(), 7);//Z2-XX-710-010 〜一点！
				}
			}else{
				MasterUnitVoiceModels.Instance.PlayVoice(UserPartyModels.Instance.GetNowSelect(), 8);//Z2-XX-710-020 ミス！
			}
			data = ba.PlayAnswerAnim(GameBattle.SystemManager.PlayerGameBattleData.AnswerType);

			yield return new WaitForSecondsRealtime(data.endTime);

			corUpdate = ba.StartCoroutine(CorUpdate2());
			yield break;
		}
		public System.Collections.IEnumerator CorUpdate2()
		{
			// The tap wait needs both the option and a known correct button, and it loops until
			// the click manager reports a release.
			if(UserModel.myUser.OptionPushAnswerNext && rightIndex >= 0){
				ba.GetTapWait().SetActive(true);
				while(!SingletonMonoBehaviour<ClickManager>.Instance.IsRelease){
					yield return null;
				}
				ba.GetTapWait().SetActive(false);
			}
			if(rightIndex >= 0){
				// The reveal animation number is 12 plus the right index, e.g. index 3 gives 15.
				var data = ba.PlayStartAnim(12 + rightIndex);
				yield return new WaitForSecondsRealtime(data.endTime);
			}

			if(isRight){
				corUpdate = ba.StartCoroutine(CorUpdate3());



			}else{
				corUpdate = ba.StartCoroutine(CorUpdate4());

			}
		}
		public System.Collections.IEnumerator CorUpdate3()
		{
			GameBattle.SystemManager.ComboNum++;
			var playerUnitList = BaseGameBattle.UnitManager.GetUnitByActionPlayers();
			foreach(var battleUnit in playerUnitList){
				var isAnserSkill = false;
				if(GameBattle.IsEnableAnserSkill(battleUnit, elements, battleUnit.IsPlayer)){
					isAnserSkill = true;
				}
				battleUnit.PlayerSkillAI(isAnserSkill);
			}

			// Sorts by command priority, highest first, so higher-priority units act first.
			playerUnitList.Sort((x, y)=>y.GetCommandPriority() - x.GetCommandPriority());

			foreach(var battleUnit in playerUnitList){
				if(battleUnit.IsSetCommand()){
					GameBattle.ResetBattleEvent();
					// Type 1 is used when the answer skill is enabled and is paired with voice 10;
					// otherwise type 0 is used with voice 9.
					var type = GameBattle.IsEnableAnserSkill(battleUnit, elements, battleUnit.IsPlayer)?1:0;

					if(type == 1){
						GameBattleEvent.AddPlayVoice(battleUnit.masterUnitId, 10);
					}else{
						GameBattleEvent.AddPlayVoice(battleUnit.masterUnitId, 9);
					}

					GameBattle.ExecuteBattleUnitAction(battleUnit, type);
					var process = new BattleEventProcess();
					process.ExecuteBattleEventAction(GameBattle.battleEvents);
					// After each unit's events run, a real-time wait separates it from the next
					// unit.
					yield return new WaitForSecondsRealtime(ba.BattleParam.attackWaitTime);

				}
			}


			yield return null;

			yield return ba.BattleEndCorutine();
			GameBattle.BattleProcessDeadUnit();

			yield return new WaitForSecondsRealtime(ba.BattleParam.attackEndWaitTime);
			corUpdate = ba.StartCoroutine(CorUpdate5());
		}
		public System.Collections.IEnumerator CorUpdate4()
		{
			//正解時にはanimが組み合わされているので
			
			GameBattle.SystemManager.ComboNum = 0;
			// Fixed 0.25 s real-time pause before turn-end processing.
			yield return new WaitForSecondsRealtime(0.25f);
			corUpdate = ba.StartCoroutine(CorUpdate5());
		}
		public System.Collections.IEnumerator CorUpdate5()
		{
			GameBattle.BattleTurnEndProcess(true);
			yield return null;
			yield return ba.BattleEndCorutine();
			GameBattle.BattleProcessDeadUnit();

			// Input comes back only after turn-end processing, the battle-end wait and dead-unit
			// handling.
			GameCore.instance.ActiveClick(true);

			SetNextState(new BattleStateCoopEnemyAttack(ba));
		}
	}
}
