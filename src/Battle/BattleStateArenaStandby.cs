/*
 * Acts as the idle point between arena turns. Begin restarts the BGM if none is playing and resets
 * the damage rate and both local time scales, then Update picks the next state. The checks run in
 * a fixed order: a recorded player-attack or question-select state name leads to
 * BattleStateArenaEnemyAttackOnly, then clear leads to win, no enemy shown to start, player loss
 * to lose, turn end to the max-turn check, and anything else to genre select. isEnd is set only in
 * the first branch.
 */
using Battle;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Battle
{
    /// <summary>
    /// IDLE状態の処理
    /// </summary>
    public class BattleStateArenaStandby : BaseBattleState
    {
        #region define instance value
        private BattleUIAction ba;
        #endregion

        private bool isEnd;
        /// <summary>
        /// Passed to BattleStateArenaGenreSelect; it defaults to true, and the attack states pass
        /// false when they return here.
        /// </summary>
        private bool isAnimation = true;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BattleStateArenaStandby(BattleUIAction battleAction, bool anim = true)
        {
            ba = battleAction;
            isAnimation = anim;
        }

        /// <summary>
        /// 戦闘IDLE開始処理
        /// </summary>
        public override void Begin()
        {
            Debug.Log("BattleStateArenaStandby");
            base.Begin();

            // BGM starts only when none is playing, so coming back here does not restart the
            // track.
            if (!SoundManager.Instance.IsPlayingBGM())
            {
                BaseGameBattle.PlayBgm();
            }

            //ダメージ倍率戻す
            ba.SetDamageRate(1f);

            // Both the battle and the gauge local time scales go back to 1.
            GameBattleTimes.SetLocalTimeScale(GameBattleTimes.BattleKey, 1f);
            GameBattleTimes.SetLocalTimeScale(GameBattleTimes.BattleGaugeKey, 1f);
        }

        public override void Update()
        {
            if (isEnd)
                return;
            base.Update();

            // When nowBattleState holds the class name of either state, it is cleared and the
            // enemy attacks alone; isEnd then makes later Update calls return at once.
            if (BaseGameBattle.nowBattleState == typeof(BattleStateArenaPlayerAttack).Name ||
                BaseGameBattle.nowBattleState == typeof(BattleStateArenaQuestionSelect).Name)
            {
                BaseGameBattle.nowBattleState = string.Empty;
                SetNextState(new BattleStateArenaEnemyAttackOnly(ba));
                isEnd = true;
            }
            else if (BaseGameBattle.CheckClear())
            {
                // Clear is tested before loss, so when both hold the win state is chosen.
                SetNextState(new BattleStateArenaWin(ba));
            }
            else if (BaseGameBattle.CheckAppearEnemy() == false)
            {
                //敵出てくる演出
                SetNextState(new BattleStateArenaStart(ba));
            }
            else if (BaseGameBattle.CheckPlayerLose())
            {
                SetNextState(new BattleStateArenaLose(ba));
            }
            else if (BaseGameBattle.IsTurnEnd())
            {
                SetNextState(new BattleStateArenaCheckMaxTurn(ba));
            }

            else
            {
                SetNextState(new BattleStateArenaGenreSelect(ba, true, isAnimation));
            }
        }

        /// <summary>
        /// 戦闘IDLE終了処理
        /// </summary>
        public override void End()
        {
            base.End();
        }
    }
}
