/// <summary>
/// Keeps login bonus reward master rows in one shared instance, created on first access to
/// Instance; AllClear empties that list in place.
/// </summary>
public class MasterLoginBonusRewardModels : BaseModels<MasterLoginBonusRewardModel> {

	protected static MasterLoginBonusRewardModels instance = null;

	protected MasterLoginBonusRewardModels() {
		
	}

	public static MasterLoginBonusRewardModels Instance
	{
		get
		{
			if (instance == null) {
				instance = new MasterLoginBonusRewardModels();
			}
			return instance;
		}
	}
		
	public void AllClear() {
		list.Clear ();
	}
}
