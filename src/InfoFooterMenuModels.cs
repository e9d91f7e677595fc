/// <summary>
/// フッター画像モデル.
/// </summary>
public class InfoFooterMenuModels : BaseModels<InfoFooterMenuModel>
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	protected InfoFooterMenuModels() {}
	
	
	/// <summary>
	/// インスタンス.
	/// </summary>
	protected static InfoFooterMenuModels instance = null;
	/// <summary>
	/// One shared list, created on first access; it adds no filtering of its own.
	/// </summary>
	public static InfoFooterMenuModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new InfoFooterMenuModels();
			}
			return instance;
		}
	}
}
