/*
 * Handles the other-menu screen and its actions: loading the menu scene, opening web view and
 * settings windows, opening SNS links and reporting their clicks, and the store review reward.
 * MenuOpenURL picks a master data URL by type, asks the server through GetPrSnsURL for one to use
 * instead, then opens the result and calls CheckSnsLink. StoreReviewReward sets user flag 1
 * through UserController unless that flag is already enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

public class MenuController : CommonController
{
	/// <summary>
	/// Values passed as urlType to MenuOpenURL and sent to the server as type.
	/// </summary>
	public class MenuURLType
	{
		/// <summary>
		/// 該当のURLタイプがない
		/// </summary>
		public const int None = 0;
		/// <summary>
		/// Twitter
		/// </summary>
		public const int Twitter = 1;
		/// <summary>
		/// Facebook
		/// </summary>
		public const int Facebook = 2;
		/// <summary>
		/// GameWith
		/// </summary>
		public const int GameWith = 3;
	}

	public IEnumerator List () {
		GameCore.instance.ActiveClick (false);

		// 非同期でシーンを読み込む
		Transition.SceneLoader.LoadScene ("OtherMenuList");

		// 遷移の終了を無限に待つ
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		SoundManager.Instance.PlayBGM (GameSoundDefine.BGM_MENU);
	}

	public IEnumerator Commerce () {
		GameCore.instance.ActiveClick (false);
		string title = Localization.Get ("OtherMenuList_Objects_SCTL");
		WebViewWindowAction.Create (GameCore.instance.Main, title, MasterDefineModel.GetCommerceURL (), 30000);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator OptionSettingMenu () {
		GameCore.instance.ActiveClick (false);
		yield return null;
		OptionSettingMenuWindow.Create(GameCore.instance.Main);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// Yields the URL as its final value, or string.Empty on failure; MenuOpenURL consumes it
	/// through Observable.FromCoroutineValue.
	/// </summary>
	public IEnumerator GetPrSnsURL (int urlType = 0) {
		GameCore.instance.ActiveClick (false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "game/get_pr_sns_url");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("type", urlType);
		yield return ExecuteAndNowLoad(gameApi, true);
		JsonObject result = CheckErrorForJson(gameApi, 0);
		if (result == null)
		{
			GameCore.instance.ActiveClick(true);
			yield return string.Empty;
			yield break;
		}
		string url = result.GetString("url");

		GameCore.instance.ActiveClick(true);
		yield return url;
	}

	public IEnumerator MenuOpenURL (int urlType = 0) {
		string url = string.Empty;
		// Types with no case here, None included, end without opening anything.
		switch (urlType) {
		case MenuURLType.Twitter:
			url = MasterDefineModel.GetTwitterURL ();
			break; 
		case MenuURLType.Facebook:
			url = MasterDefineModel.GetFacebookURL ();
			break;
		case MenuURLType.GameWith:
			url = MasterDefineModel.GetGamewithURL ();
			break;
		default:
			yield break;
		}

		bool isEnd = false;
		// isEnd flips on the first string received; a non-empty one replaces the master data URL,
		// an empty one keeps it. AddTo ties the subscription to this controller's gameObject.
		Observable.FromCoroutineValue<string>((() => {
			return GetPrSnsURL(urlType);}), true).Subscribe((string urlText) =>
				{
					isEnd = true;
					if (!CustomString.IsNullOrEmpty(urlText))
					{
						url = urlText;
					}
				}).AddTo(gameObject);
		while (!isEnd) {
			yield return null;
		}

		// The click report is sent only when a URL was opened.
		if (!CustomString.IsNullOrEmpty (url)) {
			GameView.OpenLink (url);
			yield return CheckSnsLink (urlType);
		}
	}

	public IEnumerator CheckSnsLink (int urlType) {
		GameCore.instance.ActiveClick (false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "game/check_sns_link_click");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("type", urlType);
		yield return ExecuteAndNowLoad(gameApi, true);
		JsonObject result = CheckErrorForJson(gameApi, 0);
		if (result == null)
		{
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		GameDataModel.SetDataForUser(result);

		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator StoreReviewReward (int type = 1) {
		// Type 1 opens the store review page and tracks it; other types go straight to the flag
		// update.
		if (type == 1) {
			GameView.OpenLink (MasterDefineModel.GetStoreReviewURL ());
			Track.StoreReview ();
		}

		// If user flag 1 is already enabled, no request is sent.
		if (UserFlagModels.Instance.IsFindEnableKey (1)) {
			yield break;
		}

		yield return GameCore.instance.LoadC<UserController> ().SetUserFlag (1, type);
	}
}
