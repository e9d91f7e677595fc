using UnityEngine;
using UniRx;
using System;
using Facebook.Unity;

using NendUnityPlugin.AD.Video;
using System.Collections.Generic;
using System.Collections;
using NendUnityPlugin.AD;
/// <summary>
/// ネイティブのリワード動画
/// </summary>
public class AdRewardVideoAction : MonoBehaviour {
    /// <summary>
    /// Set by InitVideo and NewVideoAd; IsLoaded treats null as not loaded, so the show coroutines
    /// keep waiting until an error code is set.
    /// </summary>
    private NendAdRewardedVideo rewardedVideoAd;
    private int errorCode;
    private bool isRewardOk = false;
 /// <summary>
 /// Set by AdLoaded or AdStarted; the 30 second timer in InitVideo reports a timeout only while
 /// this is still false.
 /// </summary>
 private bool isScuccess = false;
    /// <summary>
    /// 終了したイベント
    /// </summary>
    public class EventOnClose :UnityEngine.Events.UnityEvent<bool>{

    }
    /// <summary>
    /// 失敗したイベント
    /// </summary>
    public class EventFailed :UnityEngine.Events.UnityEvent<int>{

    }
    /// <summary>
    /// エラーイベント
    /// </summary>
    EventFailed onFailed = new EventFailed();

    /// <summary>
    /// エラーイベント
    /// </summary>
    public EventFailed OnFailed { get { return onFailed; } }

    /// <summary>
    /// 終了動画完了or失敗イベント
    /// </summary>
    EventOnClose onClose = new EventOnClose();

    /// <summary>
    /// 終了動画完了or失敗イベント
    /// </summary>
    public EventOnClose OnClose { get { return onClose; } }

    /// <summary>
    /// タイムアウト秒
    /// </summary>
    static readonly double TIME_OUT = 30.0;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="rewardedVideo"></param>
    private void InitVideo(NendAdRewardedVideo rewardedVideo)
    {
        // The instance is replaced even when it is null, so a later IsLoaded returns false and
        // only the error code ends the wait.
        rewardedVideoAd = rewardedVideo;
        if (rewardedVideoAd == null)
        {
            Failed(10003);
            return;
        }

        //タイムアウト用タイマー
        Observable.Timer(TimeSpan.FromSeconds(TIME_OUT))
            .Subscribe(_ => 
            {
                
                // The timer is never cancelled, so the check runs 30 seconds after every InitVideo
                // call, even after a successful load.
                if (!isScuccess)
                {
                    //タイムアウトしたらだめー
                    Failed(100010);
                }
            })
            .AddTo(this.gameObject);

        // Handlers are removed before being added, so showing the same instance again keeps a
        // single registration each; OnDestroy removes that registration.
        rewardedVideoAd.AdLoaded -= AdLoaded;
        rewardedVideoAd.AdLoaded += AdLoaded;
        rewardedVideoAd.AdFailedToLoad -= AdFailedToLoad;
        rewardedVideoAd.AdFailedToLoad += AdFailedToLoad;
        rewardedVideoAd.AdFailedToPlay -= AdFailedToPlay;
        rewardedVideoAd.AdFailedToPlay += AdFailedToPlay;
        rewardedVideoAd.AdStarted -= AdStarted;
        rewardedVideoAd.AdStarted += AdStarted;
        rewardedVideoAd.AdClosed -= AdClosed;
        rewardedVideoAd.AdClosed += AdClosed;
        
        rewardedVideoAd.Rewarded -= Rewarded;
        rewardedVideoAd.Rewarded += Rewarded;
    }
    /// <summary>
    /// 読み込み完了
    /// </summary>
    /// <param name="instance"></param>
    void AdLoaded(NendAdVideo instance)
    {
        Debug.Log("AdLoaded");
        isScuccess = true;
    }
    /// <summary>
    /// 読み込み失敗
    /// </summary>
    /// <param name="instance"></param>
    void AdFailedToLoad(NendAdVideo instance, int error)
    {
        Debug.Log( CustomString.Formats( "AdFailedToLoad:{0}",error) );
        Failed(error);
    }
    /// <summary>
    /// 再生失敗
    /// </summary>
    /// <param name="instance"></param>
    void AdFailedToPlay(NendAdVideo instance)
    {
        Debug.Log("AdFailedToPlay");
        Failed(10001);
    }
    /// <summary>
    /// 再生開始
    /// </summary>
    /// <param name="instance"></param>
    void AdStarted(NendAdVideo instance)
    {
        Debug.Log("AdStarted");
        isScuccess = true;
    }
    /// <summary>
    /// 終了
    /// </summary>
    /// <param name="instance"></param>
    void AdClosed(NendAdVideo instance)
    {
        Debug.Log("AdClosed");
        Close();
    }
    /// <summary>
    /// 報奨
    /// </summary>
    /// <param name="instance"></param>
    /// <param name="rewardedItem"></param>
    void Rewarded(NendAdVideo instance, NendAdRewardedItem rewardedItem)
    {
        // Only the log lines need the item; the reward flag is set even when the item is null.
        if(rewardedItem != null)
        {
            Debug.Log("CurrencyName = " + rewardedItem.currencyName);
            Debug.Log("CurrencyAmount = " + rewardedItem.currencyAmount);
        }

        Reward();
    }


    /// <summary>
    /// 動画の初期化
    /// </summary>
    /// <param name="spotId"></param>
    /// <param name="apiKey"></param>
    void InitVideo(string spotId, string apiKey)
    {
        
        Debug.Log(CustomString.Formats("spotID{0}",spotId));
        Debug.Log(CustomString.Formats("apiKey{0}", apiKey));

        //idなし
        if (CustomString.IsNullOrEmpty(spotId) || CustomString.IsNullOrEmpty(apiKey))
        {
            Failed(10003);
            return;
        }

        // Assigned here and again inside InitVideo, so both paths leave the same instance in the
        // field.
        rewardedVideoAd = NendAdRewardedVideo.NewVideoAd(spotId, apiKey);
        InitVideo(rewardedVideoAd);
    }
    
    void OnDestroy()
    {
        // Handlers are detached from the last instance only; instances replaced earlier keep their
        // subscriptions.
        if (rewardedVideoAd != null)
        {
            rewardedVideoAd.AdLoaded -= AdLoaded;
            rewardedVideoAd.AdFailedToLoad -= AdFailedToLoad;
            rewardedVideoAd.AdFailedToPlay -= AdFailedToPlay;
            rewardedVideoAd.AdStarted -= AdStarted;
            rewardedVideoAd.AdClosed -= AdClosed;
            rewardedVideoAd.Rewarded -= Rewarded;
        }

    }

    /// <summary>
    /// 広告のロード
    /// </summary>
    void LoadVideo(string spotId, string appKey)
    {
        // Cleared before loading so an old error does not end the wait loop in CorShow right away.
        errorCode = 0;
        isRewardOk = false;
        if (rewardedVideoAd == null)
        {
            InitVideo(spotId, appKey);
        }
        if (rewardedVideoAd != null)
        {
            rewardedVideoAd.Load();
        }
    }

    /// <summary>
    /// リソースの開放
    /// </summary>
    void ReleaseVideo()
    {
        if (rewardedVideoAd != null)
        {
            Debug.Log("ReleaseVideo");
            rewardedVideoAd.Release();
            // Setting the field to null makes the next LoadVideo create a new instance through
            // InitVideo.
            rewardedVideoAd = null;
            errorCode = 0;
        }
    }

    /// <summary>
    /// 広告インスタンスで表示
    /// </summary>
    /// <param name="adRewarded">Ad instance.</param>
    public void Show(NendAdRewardedVideo adRewarded)
    {
        StartCoroutine(CorShow(adRewarded));
    }
    
    /// <summary>
    /// 広告インスタンスで表示
    /// </summary>
    /// <param name="adRewarded">Ad instance.</param>
    private IEnumerator CorShow(NendAdRewardedVideo adRewarded)
    {

        // Input is blocked and the loading indicator shown until the wait ends; both are always
        // restored at the end, even if Show is never called.
        GameCore.instance.ActiveClick(false);
        GameCore.instance.ActiveNowLoad(true);
        errorCode = 0;
        isRewardOk = false;
        // A preloaded instance may already be loaded, in which case the loop below exits at once.
        InitVideo(adRewarded);
        yield return null;

        //ロードが完了するかエラーが起きるまで待つ
        while (!IsLoaded() && !IsError())
        {
            yield return null;
        }

        // An error set after the load finished still suppresses Show, because the error check
        // comes first.
        if (!IsError() && IsLoaded()) {
            rewardedVideoAd.Show();
        }

        
        GameCore.instance.ActiveNowLoad(false);
        GameCore.instance.ActiveClick(true);
    }

    


    /// <summary>
    /// 広告で表示
    /// </summary>
    /// <param name="appKey">App key.</param>
    private IEnumerator CorShow(string spotId , string appKey)
    {

        GameCore.instance.ActiveClick(false);
        GameCore.instance.ActiveNowLoad(true);
        // errorCode is cleared inside LoadVideo before the load starts, so this path matches the
        // instance overload.
        LoadVideo(spotId, appKey);
        yield return null;

        //ロードが完了するかエラーが起きるまで待つ
        while (!IsLoaded() && !IsError())
        {
            yield return null;
        }

        if (!IsError() && IsLoaded())
        {
            rewardedVideoAd.Show();
        }


        GameCore.instance.ActiveNowLoad(false);
        GameCore.instance.ActiveClick(true);
    }





    /// <summary>
    /// 読み込みが終わっているか
    /// </summary>
    /// <returns><c>true</c>, if loaded was ised, <c>false</c> otherwise.</returns>
    public bool IsLoaded()
    {
        if (rewardedVideoAd == null)
        {
            return false;
        }
        return rewardedVideoAd.IsLoaded();
    }

    /// <summary>
    /// エラーが起きているか
    /// </summary>
    /// <returns><c>true</c>, if error was ised, <c>false</c> otherwise.</returns>
    bool IsError()
    {
        return errorCode != 0;
    }

    /// <summary>
    /// 失敗した
    /// </summary>
    void Failed(int errorCode)
    {
        // Only the first error is kept and reported; later failures, including the timeout, are
        // dropped until errorCode is reset to 0.
        if(this.errorCode != 0)
        {
            return;
        }
        this.errorCode = errorCode;
        
        //終了イベント
        Observable.TimerFrame(1)
            .ObserveOnMainThread()
            .Subscribe(_ =>
            {
                //返信イベント
                onFailed.Invoke(errorCode);
                AnalyticsManager.Instance.SendEvent("ad_video_error", new Dictionary<string, object> { { "code", errorCode } });


            })
            .AddTo(this.gameObject);

    }

    /// <summary>
    /// 報奨
    /// </summary>
    void Reward()
    {
        // Reset when a new show starts, so only a reward for the current video reports true.
        isRewardOk = true;
      
    }

    /// <summary>
    /// 終了
    /// </summary>
    void Close()
    {
        //終了イベント
        Observable.TimerFrame(1)
            .ObserveOnMainThread()
            .Subscribe(_ =>
            {
                // Reports whether a reward arrived before the close; if the object is destroyed
                // within the frame, nothing is sent.
                OnClose.Invoke(isRewardOk);
            })
            .AddTo(this.gameObject);
    }


}
