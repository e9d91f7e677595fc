/*
 * Runs a small state machine for a battle. Each Update first settles any pending transition and
 * then ticks the current state. A target can come from SetNextState on this process or from the
 * current state's own GetNextState, and the state's choice wins when both are set. On a change,
 * the old state's End runs before the new state's Begin, and the process-level pending slot is
 * cleared.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseBattleProcess
{
    /// <summary>
    /// 現在のバトルステート
    /// </summary>
    private BaseBattleState battleState;

    /// <summary>
    /// 次のバトルステート
    /// </summary>
    private BaseBattleState nextBattleState;

    public bool IsDead { get; set; } = false;

    public string NowState
    {
        get {
            // Before the first transition there is no state, so NowState gives an empty string.
            if (battleState == null) return string.Empty;
            return battleState.name;
        }
    }

    public void SetNextState(BaseBattleState state)
    {
        nextBattleState = state;
    }


    /// <summary>
    /// ステート遷移の準備
    /// </summary>
    private void CheckChangeState()
    {
        BaseBattleState nextState = null;
        if (nextBattleState != null)
        {
            nextState = nextBattleState;
        }

        // ステートの次のステートが登録されている場合はそれを採用する
        if (battleState != null && battleState.GetNextState() != null)
        {
            nextState = battleState.GetNextState();
        }

        // 遷移するステートが決まっている場合はそれに遷移する
        if (nextState != null)
        {
            if (battleState != null) battleState.End();

            battleState = nextState;
            nextBattleState = null;
            battleState.Begin();
        }
    }
   
    /// <summary>
    /// 現在のステートの更新処理
    /// </summary>
    public void Update()
    {
        CheckChangeState();

        //ステートが存在していれば更新処理を行う
        if (battleState != null)
        {
            battleState.Update();
        }
    }
}
