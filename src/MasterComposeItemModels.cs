/// <summary>
/// Stores MasterComposeItemModel records through BaseModels behind one shared instance, which
/// Instance creates on its first read and returns afterwards.
/// </summary>
public class MasterComposeItemModels : BaseModels<MasterComposeItemModel>
{
	#region Singleton

	protected MasterComposeItemModels ()
	{
	}

	/// <summary>
	/// 外部からのアクセス先
	/// </summary>
	public static MasterComposeItemModels Instance {
		get
		{
			if (instance == null)
			{
				instance = new MasterComposeItemModels ();
			}
			return instance;
		}
	}
	/// <summary>
	/// 内部アクセス用
	/// </summary>
	protected static MasterComposeItemModels instance = null;

	#endregion
}
