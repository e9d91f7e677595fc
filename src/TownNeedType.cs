/// <summary>
/// 街の解放条件定義
/// </summary>
public 
static class TownNeedType
{
	/// <summary>
	/// なし
	/// </summary>
	public 
	const int None = 99;
	/// <summary>
	/// アリーナランク
	/// </summary>
	public 
	const int ArenaRank = 1;
	/// <summary>
	/// ユーザーランク
	/// </summary>
	public 
	const int UserRank = 2;
	/// <summary>
	/// レイドクリア
	/// </summary>
	public 
	const int DungeonClear = 3;
}
