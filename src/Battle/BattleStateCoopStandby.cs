/*
 * Chooses where a co-op battle goes next. Begin makes sure BGM is playing and resets the damage
 * rate and both battle time scales to 1. It also reapplies enemy status now and on each async
 * battle-data event until End disposes that subscription. Update checks, in order, time-up, clear,
 * an interrupted question-select or player-attack state, then enemy appearance and player loss,
 * and sets a single next state.
 */
using UnityEngine;
using System;
using UniRx;

namespace Battle
{
	public class BattleStateCoopStandby : BaseBattleState
	{
		BattleUIAction ba;

		/// <summary>
		/// Set once a transition is chosen, so later Update calls return before doing anything.
		/// </summary>
		bool isEnd;
		private bool isAnimation = true;
		public BattleStateCoopStandby(BattleUIAction battleAction, bool anim=true)
		{
			ba = battleAction;
			isAnimation = anim;
		}
		public override void Begin()
		{
			Debug.Log(this.GetType().Name);
			base.Begin();
			if(!SoundManager.Instance.IsPlayingBGM()){
				BaseGameBattle.PlayBgm();
			}





			ba.SetDamageRate(1);
			GameBattleTimes.SetLocalTimeScale(GameBattleTimes.BattleKey, 1.0f);
			GameBattleTimes.SetLocalTimeScale(GameBattleTimes.BattleGaugeKey, 1.0f);

			GameBattle.CoopManager.ApplyEnemyStatus(true);
			disposeAsync = GameCore.instance.LoadC<QuizBattleCoopController>().OnAsyncBattleData.AsObservable()
			.Subscribe(__=>{
				GameBattle.CoopManager.ApplyEnemyStatus(true);
			});

		}
		IDisposable disposeAsync;
		public override void End()
		{
			base.End();
			if(disposeAsync != null){
				disposeAsync.Dispose();


			}
		}
		public override void Update ()
		{
			if(isEnd){
				return;
			}
			base.Update();

			if(GameBattle.CoopManager.IsTimeEnd()){
				if(BaseGameBattle.CheckClear()){
					SetNextState(new BattleStateCoopWin(ba));
				}else{
					SetNextState(new BattleStateCoopLose(ba));
				}
				isEnd = true;
				return;
			}
			if(BaseGameBattle.CheckClear()){
				SetNextState(new BattleStateCoopWin(ba));
				isEnd = true;
				return;
			}
			// When nowBattleState names question select, that question is dropped and only the
			// enemy attacks.
			if(BaseGameBattle.nowBattleState == typeof(BattleStateCoopQuestionSelect).Name){
				SetNextState(new BattleStateCoopEnemyAttackOnly(ba));
				isEnd = true;
				AnalyticsManager.Instance.SendEvent("coop_break");
				return;
			}
			// For player attack, the saved answer is run again with index -1; without a saved
			// question only the enemy attacks.
			if(BaseGameBattle.nowBattleState == typeof(BattleStateCoopPlayerAttack).Name){
				var question = GameBattle.SystemManager.PlayerGameBattleData.answerData.question;
				var isRight = GameBattle.SystemManager.PlayerGameBattleData.answerData.isRight;
				if(question == null){
					SetNextState(new BattleStateCoopEnemyAttackOnly(ba));
				}else{
					SetNextState(new BattleStateCoopPlayerAttack(ba, question, isRight, -1));
				}
				isEnd = true;
				AnalyticsManager.Instance.SendEvent("coop_break_player");
				return;
			}

			// Order decides the result: clear comes first, then no appearing enemy (restart), then
			// player loss, and otherwise genre select, entered with isStart true.
			if(BaseGameBattle.CheckClear()){
				SetNextState(new BattleStateCoopWin(ba));
			}else if(!BaseGameBattle.CheckAppearEnemy()){
				SetNextState(new BattleStateCoopStart(ba));
			}else if(BaseGameBattle.CheckPlayerLose()){
				SetNextState(new BattleStateCoopLose(ba));
			}else{
				SetNextState(new BattleStateCoopGenreSelect(ba, true, isAnimation));
			}
		}
	}
}
