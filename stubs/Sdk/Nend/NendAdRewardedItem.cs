// Stand-in for the nend ad SDK's reward description (NendUnityPlugin.AD.Video.NendAdRewardedItem).
namespace NendUnityPlugin.AD.Video
{
    public class NendAdRewardedItem
    {
        public string currencyName;
        public int currencyAmount;
    }
}
