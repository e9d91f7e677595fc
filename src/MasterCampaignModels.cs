/// <summary>
/// Keeps MasterCampaignModel records in BaseModels behind one shared instance, which Instance
/// builds on first access and then returns on each call.
/// </summary>
public class MasterCampaignModels : BaseModels<MasterCampaignModel>
{
	#region Singleton

	protected MasterCampaignModels ()
	{
	}

	/// <summary>
	/// 外部からのアクセス先
	/// </summary>
	public static MasterCampaignModels Instance {
		get
		{
			if (instance == null)
			{
				instance = new MasterCampaignModels ();
			}
			return instance;
		}
	}
	/// <summary>
	/// 内部アクセス用
	/// </summary>
	protected static MasterCampaignModels instance = null;

	#endregion
}
