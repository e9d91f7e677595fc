/// <summary>
/// Gives one lazily created, shared BaseModels collection of UserCampaignModel, built the first
/// time Instance is read.
/// </summary>
public class UserCampaignModels : BaseModels<UserCampaignModel> {
    protected static UserCampaignModels instance = null;

    public static UserCampaignModels Instance {
        get {
            if (instance == null){
                instance = new UserCampaignModels();
            }
            return instance;
        }
    }

    protected UserCampaignModels () { }
}
