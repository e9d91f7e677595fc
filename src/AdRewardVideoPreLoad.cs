using NendUnityPlugin.AD.Video;
/// <summary>
/// 先読みリワードビデオ
/// </summary>
public class AdRewardVideoPreLoad  {
    /// <summary>
    /// One instance is kept across calls so a load that has already started or finished can be
    /// handed to AdRewardVideoAction.Show.
    /// </summary>
    private NendAdRewardedVideo rewardedVideoAd;
    private int errorCode;
    bool isLoading = false;

    /// <summary>
    /// A finalizer runs on the GC thread at an unknown time; until then the plugin instance still
    /// holds these handlers.
    /// </summary>
    ~AdRewardVideoPreLoad()
    {
        if (rewardedVideoAd != null)
        {
            rewardedVideoAd.AdLoaded -= AdLoaded;
            rewardedVideoAd.AdFailedToLoad -= AdFailedToLoad;
        }
    }

    /// <summary>
    /// 読みもとのアドの情報
    /// </summary>
    /// <param name="spotId"></param>
    /// <param name="appKey"></param>
    /// <returns></returns>
    public NendAdRewardedVideo StartPreLoad(string spotId, string appKey)
    {
        if( CustomString.IsNullOrEmpty( spotId) || CustomString.IsNullOrEmpty(appKey))
        {
            // With no id or key the current instance is returned as is, possibly null.
            return rewardedVideoAd;
        }

        if (rewardedVideoAd == null)
        {
            rewardedVideoAd = NendAdRewardedVideo.NewVideoAd(spotId, appKey);
            Set(rewardedVideoAd);
        }

        //読みこまれておらず、エラーも起きてなければ
        bool isLoaded = rewardedVideoAd.IsLoaded();
        // A load already in progress counts as loaded so Load is not issued twice.
        if(isLoading)
        {
            isLoaded = true;
        }

        // Reloads when not loaded or after a failed load; a load still in progress is never
        // restarted, even after an error.
        if (!isLoaded || IsError())
        {
            errorCode = 0;
            isLoading = true;
            rewardedVideoAd.Load();

        }
        return rewardedVideoAd;
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="videoAd"></param>
    private void Set(NendAdRewardedVideo videoAd)
    {
        if (videoAd == null)
        {
            return;
        }
        videoAd.AdLoaded += AdLoaded;
        videoAd.AdFailedToLoad += AdFailedToLoad;
    }

    /// <summary>
    /// 読み込み完了
    /// </summary>
    /// <param name="instance"></param>
    void AdLoaded(NendAdVideo instance)
    {
        isLoading = false;
    }
    /// <summary>
    /// 読み込み失敗
    /// </summary>
    /// <param name="instance"></param>
    /// <param name="error"></param>
    void AdFailedToLoad(NendAdVideo instance, int error)
    {
        isLoading = false;
        // The error stays set until the next StartPreLoad call starts a new load.
        errorCode = error;
    }

    /// <summary>
    /// 読み込み中か
    /// </summary>
    public bool IsLoading { get { return isLoading; } }

    /// <summary>
    /// エラーが起きているか
    /// </summary>
    /// <returns><c>true</c>, if error was ised, <c>false</c> otherwise.</returns>
    bool IsError()
    {
        return errorCode != 0;
    }

    /// <summary>
    /// エラーコード
    /// </summary>
    public int ErrorCode { get { return errorCode; } }

    /// <summary>
    /// 動画用のADアイテム
    /// </summary>
    public NendAdRewardedVideo RewardedVideoAd { get { return rewardedVideoAd; } }

}
