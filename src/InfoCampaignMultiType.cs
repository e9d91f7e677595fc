/*
 * Campaign effect codes, each one naming the rate or bonus a campaign changes, as described in its
 * comment.
 */
using UnityEngine;

public static class InfoCampaignMultiType {
	public const int ComposeRate = 1; // 合成経験値
	public const int DungeonEmpty1 = 10; // バトル勝利で得られる経験値アップ
	public const int DungeonEmpty2 = 11; // バトル勝利で得られる貯蓄アップ
	public const int UserExpRate = 12; // ユーザー経験値アップ
	public const int UnitExpRate = 13; // ユニット経験値アップ
	public const int JobExpRate = 14; // ジョブ経験値アップ
	public const int MoneyRate = 15; // 学習貯蓄アップ
	public const int StoneRate = 16; // 賢記憶アップ
	/// <summary>
	/// ItemDropRate (18) is declared before UnitDropRate (17). Only the values matter, not the
	/// order of declaration.
	/// </summary>
	public const int ItemDropRate = 18; // アイテムドロップ確率アップ
	public const int UnitDropRate = 17; // ユニットドロップ確率アップ
	public const int ApRate = 19; // AP回復量変更
	/// <summary>
	/// ArenaManualBattle sits at 51, well apart from the 1 to 19 range of the other codes.
	/// </summary>
	public const int ArenaManualBattle = 51; // マニュアルバトル時の試行回数アップ
}
