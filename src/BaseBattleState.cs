/*
 * Base for the states that BaseBattleProcess drives. Begin, Update and End are empty hooks for
 * subclasses. A state asks for its successor by storing it through SetNextState, and the process
 * reads it with GetNextState on its next Update.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseBattleState
{
    /// <summary>
    /// 次ステート名
    /// </summary>
    [SerializeField]
	protected BaseBattleState nextBattleState;

    /// <summary>
    /// ステートの番号
    /// </summary>
    [SerializeField]
	protected int currentStateNum = 0;

    public virtual void Begin() {}
    public virtual void Update() {}
    public virtual void End() {}

    public virtual string name
    {
        get {
            // Gives the runtime type's simple name, such as BattleStateArenaNext.
            return GetType().Name;
        }
    }

    /// <summary>
    /// 次のステートの取得
    /// </summary>
    /// <returns>次ステートのインスタンス</returns>
    public virtual BaseBattleState GetNextState()
    {
        return nextBattleState;
    }

    protected void SetNextState(BaseBattleState state)
    {
        nextBattleState = state;
    }
	public int CurrentState
	{
		get { return currentStateNum; }
	}
}
