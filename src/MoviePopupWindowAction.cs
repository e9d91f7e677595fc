/*
 * Confirmation popup for a rewarded video ad that uses an optional preloaded ad. OK shows the ad.
 * UpdateUI subscribes to the ad's close and failure events. Both handlers start the ad video
 * reward flow or show a warning, re-enable clicks, destroy the window and restart the background
 * music that ActionOK paused.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using System;
using MiniJSON;

public class MoviePopupWindowAction : CommonWindowAction
{
	[SerializeField] AdRewardVideoAction adRewardVideo;
	AdRewardVideoPreLoad preLoad;

	public static MoviePopupWindowAction Create(
		int depth,
		AdRewardVideoPreLoad preLoad = null)
	{
		GameObject window = GameView.CreateObject ("UI/Window/MoviePopUpWindow", GameCore.instance.Main, depth);
		MoviePopupWindowAction act = window.AddComponentSafe <MoviePopupWindowAction>();
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.preLoad = preLoad;
		act.OnStartAct.AddListener (() => {
			act.Init();
			act.UpdateUI();
		});
		act.PlayWindow ();

		return act;
	}

	public void UpdateUI()
	{
		if (adRewardVideo != null) {
			// The close value is not inspected; WatchAdVideReward is started on every close. AddTo
			// ties both subscriptions to this window's lifetime.
			adRewardVideo.OnClose.AsObservable ().Subscribe (isRecieve => {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<AdVideoController>().WatchAdVideReward());
				GameCore.instance.ActiveClick (true);
				GameObject.Destroy (this.gameObject);
				SoundManager.Instance.RestartBGM();
			}).AddTo (this.gameObject);

			adRewardVideo.OnFailed.AsObservable ().Subscribe (error => {
				// Error code 204 gets its own message, and closing that warning starts
				// WatchAdVideReward. Other codes get a generic message, with the code appended
				// when it is positive.
				if (error == 204) {
					string errorMessage = Localization.Get("Warning_MoviePopupDetail_Failed2");
					WarningAction.CreateSingle (Localization.Get("NET_ERROR"), errorMessage, Localization.Get("CLOSE"), () => {
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<AdVideoController>().WatchAdVideReward());
					} , 2000);
				} else {
					string errorMessage = Localization.Get("Warning_MoviePopupDetail_Failed1");
					if(error > 0)
					{
						errorMessage += CustomString.Formats("\n\nError:{0}", error);
					}
					WarningAction.CreateSingle (Localization.Get("NET_ERROR"), errorMessage, Localization.Get("CLOSE"), 2000);

				}
				GameCore.instance.ActiveNowLoad (false);
				GameCore.instance.ActiveClick (true);
				GameObject.Destroy(this.gameObject);
				SoundManager.Instance.RestartBGM();
			}).AddTo (this.gameObject);
		}
	}

	public override void ActionOK ()
	{
		// Nothing happens unless both the video component and a preload are present.
		if (adRewardVideo != null && preLoad != null) {
			// A preload that already failed with code 204 shows the same warning as the failure
			// handler and closes without showing the ad.
			if (preLoad.ErrorCode == 204) {
				string errorMessage = Localization.Get ("Warning_MoviePopupDetail_Failed2");
				WarningAction.CreateSingle (Localization.Get ("NET_ERROR"), errorMessage, Localization.Get ("CLOSE"), () => {
					GameCore.instance.StartCoroutine (GameCore.instance.LoadC <AdVideoController>().WatchAdVideReward ());
				}, 2000);
				GameCore.instance.ActiveClick (true);
				GameCore.instance.ActiveNowLoad (false);
				GameObject.Destroy (this.gameObject);
				return;
			} 

			adRewardVideo.Show (preLoad.RewardedVideoAd);
			UIButton btn = ButtonOK.GetComponent<UIButton>();
			if (btn != null) {
				// Disabling the OK button blocks a second Show call while the ad is playing.
				btn.isEnabled = false;
			}
			// The music is paused here and restarted by the close and failure handlers in
			// UpdateUI.
			SoundManager.Instance.PauseBGM();
		}
	}

	protected override string Detail { get { return MasterDefineModel.GetVideoAdDetail(); } }
	protected override string ButtonTextOK      { get { return string.Empty; } }
	protected override string ButtonTextNG { get { return string.Empty; } }
}
