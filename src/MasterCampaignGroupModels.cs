/// <summary>
/// Holds MasterCampaignGroupModel records through BaseModels and exposes one shared instance,
/// created on the first read of Instance and reused on every later read.
/// </summary>
public class MasterCampaignGroupModels : BaseModels<MasterCampaignGroupModel>
{
	#region Singleton

	protected MasterCampaignGroupModels ()
	{
	}

	/// <summary>
	/// 外部からのアクセス先
	/// </summary>
	public static MasterCampaignGroupModels Instance {
		get
		{
			if (instance == null)
			{
				instance = new MasterCampaignGroupModels ();
			}
			return instance;
		}
	}
	/// <summary>
	/// 内部アクセス用
	/// </summary>
	protected static MasterCampaignGroupModels instance = null;

	#endregion
}
