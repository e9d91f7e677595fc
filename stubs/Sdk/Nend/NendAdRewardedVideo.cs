// Stand-in for the nend ad SDK's rewarded video ad (NendUnityPlugin.AD.Video.NendAdRewardedVideo):
// a play watched to its end grants the reward through Rewarded.
using System;

namespace NendUnityPlugin.AD.Video
{
    public class NendAdRewardedVideo : NendAdVideo
    {
        public event Action<NendAdVideo, NendAdRewardedItem> Rewarded;

        NendAdRewardedVideo()
        {
        }

        /// <summary>A rewarded video ad for the ad spot; with no ad service, the spot and key only name it.</summary>
        public static NendAdRewardedVideo NewVideoAd(string spotId, string apiKey)
        {
            return new NendAdRewardedVideo();
        }

        protected override void OnWatched()
        {
            Rewarded?.Invoke(this, new NendAdRewardedItem { currencyName = "reward", currencyAmount = 1 });
        }
    }
}
