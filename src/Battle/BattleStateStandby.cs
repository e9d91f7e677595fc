/*
 * Routes the battle after each step: Begin restarts music if none is playing and resets the damage
 * rate and both battle time scales, and Update picks the next state from a fixed order of checks.
 */
using UnityEngine;

namespace Battle
{
	public class BattleStateStandby : BaseBattleState
	{
		public BattleStateStandby(BattleUIAction battleAction, bool anim = true, bool start = true)
		{
			this.ba = battleAction;
			this.isAnimation = anim;
			this.isStart = start;
		}

		public override void Begin()
		{
			Debug.Log("BattleStateStandby");
			base.Begin();
			if (!SoundManager.Instance.IsPlayingBGM())
			{
				BaseGameBattle.PlayBgm();
			}
			this.ba.SetDamageRate(1f);
			GameBattleTimes.SetLocalTimeScale(GameBattleTimes.BattleKey, 1f);
			GameBattleTimes.SetLocalTimeScale(GameBattleTimes.BattleGaugeKey, 1f);
		}

		public override void Update()
		{
			if (this.isEnd)
			{
				return;
			}
			base.Update();
			// A stored name of BattleStateAttack or BattleStateQuestionSelect is cleared and
			// resumed as an enemy turn in continue mode, so BattleStateNext later skips MP
			// recovery; isEnd stops Update from repeating this.
			if (BaseGameBattle.nowBattleState == typeof(BattleStateAttack).Name || BaseGameBattle.nowBattleState == typeof(BattleStateQuestionSelect).Name)
			{
				BaseGameBattle.nowBattleState = string.Empty;
				this.SetNextState(new BattleStateEnemyAttack(this.ba, true));
				this.isEnd = true;
			}
			else if (BaseGameBattle.CheckClear())
			{
				this.SetNextState(new BattleStateWin(this.ba));
			}
			else if (!BaseGameBattle.CheckAppearEnemy())
			{
				this.SetNextState(new BattleStateStart(this.ba, true));
			}
			else if (BaseGameBattle.CheckPlayerWin())
			{
				this.SetNextState(new BattleStateStart(this.ba, false));
			}
			else if (BaseGameBattle.CheckPlayerLose())
			{
				this.SetNextState(new BattleStateLose(this.ba));
			}
			else
			{
				// Genre selection is reached only when no earlier check holds, so clear is tested
				// before a missing enemy, player win and loss.
				this.SetNextState(new BattleStateGenreSelect(this.ba, this.isStart, this.isAnimation));
			}
		}

		public override void End()
		{
			base.End();
		}

		private BattleUIAction ba;

		private bool isEnd;

		private bool isStart = true;

		private bool isAnimation = true;
	}
}
