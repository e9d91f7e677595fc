using System.Collections.Generic;

/// <summary>
/// 戦闘内　AI　行動選択クラス
/// </summary>
public class BaseGameBattleAITactics {
	
	//デフォルトの行動
	protected AICommand aiCommand = new AICommand();
	
	/// <summary>
	/// 行動を決定する
	/// </summary>
	/// <returns>The t pattern.</returns>
	/// <param name="target">Target.</param>
	/// <param name="turn">Turn.</param>
	public virtual AICommand TacticsCommands( List<GameBattleUnit> units, int target, int turn ) {
		// The base returns the same shared default command each call, whose actId stays
		// AIActID.NONE unless something changes it; overrides pick the real action from the units,
		// target and turn.
		return aiCommand;
	}
	
	/// <summary>
	/// AIの行動ＩＤ
	/// </summary>
	public class AIActID
	{
		/// <summary>
		/// なにもしない
		/// </summary>
		public const int NONE = -4;
		/// <summary>
		/// 通常攻撃
		/// </summary>
		public const int ATTACK = -1;
		/// <summary>
		/// スキル
		/// </summary>
		public const int SKILL = 1;
	}
	
	/// <summary>
	/// AIの行動クラス
	/// </summary>
	public class AICommand
	{
		//行動ID
		public int actId = AIActID.NONE;
		//行動対象ID
		public int targetId = -1;

		//ユニットが複数動作
		public List<int> actIdList = new List<int>();
	}
}
