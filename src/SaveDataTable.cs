/// <summary>
/// UserModel の SaveDataTable に置くキー.
/// </summary>
public class SaveDataTable
{
	/// <summary>
	/// ガチャ画面で最後に見ていた形 (TopType) とガチャ ID.
	/// </summary>
	public enum GachaTopType
	{
		PREV_GACHA_UI_TYPE,
		PREV_GACHA_UI_ID,
	}
}
