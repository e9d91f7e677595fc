/// <summary>
/// Wraps MasterComposeItemConditionModel records in BaseModels with one shared instance; the
/// protected constructor leaves Instance as the entry point, creating the object on first use.
/// </summary>
public class MasterComposeItemConditionModels : BaseModels<MasterComposeItemConditionModel>
{
	#region Singleton

	protected MasterComposeItemConditionModels ()
	{
	}

	/// <summary>
	/// 外部からのアクセス先
	/// </summary>
	public static MasterComposeItemConditionModels Instance {
		get
		{
			if (instance == null)
			{
				instance = new MasterComposeItemConditionModels ();
			}
			return instance;
		}
	}
	/// <summary>
	/// 内部アクセス用
	/// </summary>
	protected static MasterComposeItemConditionModels instance = null;

	#endregion
}
