/// <summary>
/// 街種別定義
/// </summary>
public 
static class TownType
{
	/// <summary>
	/// 武器
	/// </summary>
	public 
	const int Weapon = 1;
	/// <summary>
	/// 防具
	/// </summary>
	public 
	const int Protect = 2;
	/// <summary>
	/// アイテム
	/// </summary>
	public 
	const int Item = 3;
	/// <summary>
	/// 合成所
	/// </summary>
	public 
	const int Compose = 4;
	/// <summary>
	/// 武器屋
	/// </summary>
	public 
	const int WepCr = 5;
	/// <summary>
	/// 鍛冶屋
	/// </summary>
	public 
	const int WepSt = 6;
	/// <summary>
	/// 防具屋
	/// </summary>
	public 
	const int ProtectCr = 7;
	/// <summary>
	/// 鍛冶屋(防具)
	/// </summary>
	public 
	const int ProtectSt = 8;
	/// <summary>
	/// アイテム屋（アクセサリ）
	/// </summary>
	public 
	const int AccesaryCr = 9;
	/// <summary>
	/// 鍛冶屋(アクセサリ)
	/// </summary>
	public 
	const int AccesarySt = 10;
	/// <summary>
	/// 素材売り場
	/// </summary>
	public 
	const int MaterialCr = 11;
	/// <summary>
	/// 素材鍛冶屋
	/// </summary>
	public 
	const int MaterialSt = 12;
	/// <summary>
	/// 武器図鑑
	/// </summary>
	public 
	const int WepRecipe = 13;
	/// <summary>
	/// 防具図鑑
	/// </summary>
	public 
	const int ProtectRecipe = 14;
	/// <summary>
	/// アクセサリ図鑑
	/// </summary>
	public 
	const int AccesaryRecipe = 15;
}
