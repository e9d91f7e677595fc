/*
 * Handles rewarded video ads. It checks the ad cooldown before opening the movie popup, preloads
 * the ad first, reports a watched ad to the server and shows the stones granted. A debug path
 * plays the ad directly. Each coroutine turns clicks off through GameCore while it works. All of
 * them share one AdRewardVideoPreLoad, and StartLoadRewardedVideoAd must create it before the
 * popup or the debug player reads it.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// 動画広告のコントローラー。Windowのクリックで動画広告が表示される
/// </summary>
public class AdVideoController : CommonController
{

	/// <summary>
	/// Created on first use by StartLoadRewardedVideoAd and reused after that, so the popup and the
	/// debug player receive the same preloader.
	/// </summary>
	AdRewardVideoPreLoad adLoad;

	/// <summary>
	/// Windowを表示、確認後に、先に動画をロードして、Windowの動画プレイヤーが表示　.
	/// </summary>
	public IEnumerator AdRewardVideoWindow()
	{
		GameCore.instance.ActiveClick(false);
		var isOk = UserModel.myUser.UserVideoAd.IsRecieveOk();
		// If the cooldown has not passed, the remaining time is shown and the coroutine exits one
		// frame later with clicks restored; no ad is loaded.
		if(isOk == false)
		{
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), CustomString.Formats(Localization.Get("Warning_AdVideoRewardDetail_Time"), UserModel.myUser.UserVideoAd.DifTimeToString()), Localization.Get("CLOSE"), 1000);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		yield return StartLoadRewardedVideoAd();	//広告を先にロードしている.
		MoviePopupWindowAction.Create(900, adLoad);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 動画広告を見て報酬受取の通信関数
	/// </summary>
	public IEnumerator WatchAdVideReward()
	{
		GameCore.instance.ActiveClick (false);

		var gameApi = new GameApi ();
		gameApi.AddParam ("scene", "game/watch_nend_video_Ad");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);

		yield return CommonController.ExecuteAndNowLoad (gameApi);

		// A null result ends the coroutine here, before user data, the reward message or the
		// notification is applied.
		var result = this.CheckErrorForJson (gameApi, GameRetry.RetryStatus.WatchAdVideo);
		if (result == null) {
			yield break;
		}

		GameDataModel.SetDataForUser (result);

		int addStone = result.GetInt ("add_stone");		//報酬で受け取った数
		WarningAction.CreateSingle(Localization.Get("Warning_AdVideoRewardTitle"), CustomString.Formats(Localization.Get("Warning_AdVideoRewardDetail"), addStone, UserModel.myUser.UserVideoAd.DifTimeToString()), Localization.Get("CLOSE"), 505);

		GameManager.Instance.SetAdVideoNotification(MasterDefineModel.GetVideoAdWaitTime());	//通知を設定
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// 動画広告のデバッグ用関数
	/// </summary> 
    public IEnumerator DebugAdRewardVideoPlay() {
		GameCore.instance.ActiveClick (false);

		var obj = WarningAction.CreateSingle("DEV動画広告", "DEV動画広告", Localization.Get("CLOSE"), 220);
		var act = CustomGameObject.AddComponentSafe<AdRewardVideoAction> (obj);
		
		yield return null;

		// AddTo ties this subscription to the controller's GameObject, so UniRx disposes it when
		// that object is destroyed.
		act.OnFailed.AsObservable ().Subscribe (error => {
			WarningAction.Create (Localization.Get("NET_ERROR"), CustomString.Formats("{0}", error), 250);
			GameCore.instance.ActiveClick (true);
			GameCore.instance.ActiveNowLoad(false);
		}).AddTo (this.gameObject);

		GameCore.instance.ActiveClick(true);

		yield return StartLoadRewardedVideoAd();

		act.Show (adLoad.RewardedVideoAd);

	}

	/// <summary>
	/// 動画広告の読み込み処理.
	/// </summary> 
	public IEnumerator StartLoadRewardedVideoAd()
	{
		if (adLoad == null) {
			adLoad = new AdRewardVideoPreLoad ();
		}
		yield return null;
		// The coroutine ends right after starting the preload, so callers go on while the ad may
		// still be loading.
		adLoad.StartPreLoad (MasterDefineModel.GetVideoAdSpotID (), MasterDefineModel.GetVideoAdAppKey ());
	}

}
