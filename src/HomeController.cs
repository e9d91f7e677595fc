/*
 * Drives the home screen: entering it from the title flow with login bonus handling, re-entering
 * it from other screens, and two server queries whose results reach listeners through UnityEvents.
 * MainFromTitle loads the scene and, when a login bonus read is pending, fetches and applies bonus
 * data. It then opens the transition and chains CorLoginShowWindow, which shows the bonus, special
 * bonus, important notice and news windows one after another before clearing the login bonus
 * state. MainFromNonTitle sends non-tutorial users to a fresh login or back through MainFromTitle
 * until isMainFromTitle is set. GetShowMessage and AsyncGetActiveData2 hand their results to
 * OnGetMessage and OnActiveData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;

public class HomeController : CommonController {
	/// <summary>
	/// Raised by GetShowMessage with the server's message list; it is not raised when the request
	/// fails.
	/// </summary>
	public MessageEvent OnGetMessage = new MessageEvent ();

	/// <summary>
	/// Raised by AsyncGetActiveData on success and on failure; after a failure listeners get a
	/// HomeActiveData with both flags false.
	/// </summary>
	public EventActiveData OnActiveData = new EventActiveData ();
	public class MessageEvent : UnityEvent<List<string> > { }
	public class EventActiveData : UnityEvent<HomeActiveData> { }
	public class HomeActiveData {
		/// <summary>
		/// Both flags start false, so a failed request reads as nothing pending.
		/// </summary>
		public HomeActiveData () {
			IsCoopHelp = false;
			IsGuildChatUnread = false;
		}

		public bool IsCoopHelp {
			get;
			set;
		}
		public bool IsGuildChatUnread {
			get;
			set;
		}
	}
	/// <summary>
	/// Set only after MainFromTitle has finished its transition; until then MainFromNonTitle sends
	/// non-tutorial users back through MainFromTitle.
	/// </summary>
	bool isMainFromTitle = false;
	
	public IEnumerator MainFromTitle () {
		SoundManager.Instance.StopBGM ();
		// Input stays blocked from here until the transition opens, on both the error path and the
		// success path.
		GameCore.instance.ActiveClick (false);

		// 非同期でシーンを読み込む
		Transition.SceneLoader.LoadScene ("Home", null, null, false);

		// シーンの読み込みが終了するまで無限に待つ
		yield return Transition.SceneLoader.OnScenesLoaded.ToYieldInstruction ();

		SoundManager.Instance.PlayBGM (GameSoundDefine.BGM_MENU);

		List<MasterLoginBonusModel> loginList = MasterLoginBonusModels.Instance.GetLoginReadSyncList ();
		// The bonus API is called when the user's login record flags a pending read or master data
		// lists bonuses to read; otherwise loginList stays empty and only existing GameLogin state
		// drives the windows.
		if (UserModel.myUser.UserLogin.IsLoginReadSync ||
			      !loginList.IsEmpty ()) {

			GameApi gameApi = new GameApi ();
			gameApi.AddParam ("scene", "user/read_login_bonus");
			gameApi.AddParam ("game_key", GameValue.gameKey);
			gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
			yield return ExecuteAndNowLoad (gameApi, true);
			// CheckErrorForJson returns null on failure; the fallback warning appears only if the
			// API layer has not already shown its own window.
			JsonObject result = CheckErrorForJson (gameApi, 0);
			if (result == null) {
				if (gameApi.IsShowWindow == false) {
					WarningAction.CreateSingle (Localization.Get ("NET_ERROR"), Localization.Get ("Warning_NetErrorDetail_2"), Localization.Get ("CLOSE"), 10000);
				}
				// Even on error the scene is revealed and input restored, but isMainFromTitle
				// stays false, so the next MainFromNonTitle runs this flow again.
				Transition.SceneLoader.Open ();
				// 遷移の終了を無限に待つ
				yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction ();
				GameCore.instance.ActiveClick (true);
				yield break;
			}
			GameDataModel.SetDataForUser (result); // ユーザーセット
			GameDataModel.SetDataForLoginBonus (result); // ログインボーナス情報セット

			yield return null;
			// now_login is optional; when present, GameLogin.reward is built from its three
			// present fields, with 0 as the fourth argument.
			object obj = result.GetObject ("now_login");
			if (obj != null) {
				JsonObject nowData = new JsonObject (obj); // 現在のログインボーナス情報
				GameLogin.reward = new GameRewardModel (
						 nowData.GetInt ("present_type"),
					nowData.GetInt ("present_id"),
					nowData.GetInt ("present_value"),
					0);
			}

			// スキップされたログインボーナス情報
			loginList = MasterLoginBonusModels.Instance.FindAll (x => {
				return loginList.Find (y => y.id == x.id) != null;
			});
		}
		yield return null; // インスタンスセット


		GameObject bonusObj = null;
		// The bonus window is created before the transition opens; CorLoginShowWindow waits for it
		// to be destroyed before showing anything else.
		if (GameLogin.IsLoginBonus) {
			// ログインボーナス部分
			bonusObj = LoginBonusWindowAction.Create (6000, GameLogin.bonusRewardList);
		}

		// もどる
		Transition.SceneLoader.Open ();
		// 遷移の終了を無限に待つ
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		isMainFromTitle = true;
		GameCore.instance.ActiveClick (true);

		// Runs after input is re-enabled, so the player can dismiss each chained window.
		yield return CorLoginShowWindow (bonusObj, loginList);
	}

	/// <summary>
	/// Each wait loop polls once per frame until the window object is destroyed, so the windows
	/// appear strictly one at a time. isShowBonus records whether any bonus window appeared and
	/// feeds both the notice check and the news decision.
	/// </summary>
	IEnumerator CorLoginShowWindow (GameObject bonusObj, List<MasterLoginBonusModel> loginBonusList) {

		bool isShowBonus = false;
		// A destroyed Unity object compares equal to null, so this loop ends once the window
		// closes.
		while (bonusObj != null) {
			isShowBonus = true;
			yield return null;
		}

		// 特別のログインボーナス
		foreach (MasterLoginBonusModel loginBonus in loginBonusList) {
			MasterLoginBonusModel data = loginBonus;
			if (data == null) {
				continue;
			}
			if (!data.IsShowLoginBonus) {
				continue;
			}

			LoginBonusExWindowAction loginBonusExObj = LoginBonusExWindowAction.Create (6000, data);
			while (loginBonusExObj != null) {
				isShowBonus = true;
				yield return null;
			}
		}

		// 重大なお知らせ
		GameObject loginObj = null;
		if (GameLogin.IsCheckLoginInfo (isShowBonus)) {
			loginObj = LoginInfoWindowAction.Create (GameCore.instance.Main, 2000);
		}

		while (loginObj != null) {
			yield return null;
		}

		GameObject webViewObj = null;
		// -1 is the default when no version was saved, so on a first run it differs from
		// nowNewVersion unless that is also -1, and the news opens.
		int prevNewsVersion = GameSaveManager.LoadInt ("news_version", -1);
		bool showInfo = (prevNewsVersion != GameLogin.nowNewVersion);
		// お知らせ
		if (isShowBonus || showInfo) {
			// The version is saved before the window opens, so for this version the news reappears
			// only when a bonus is shown.
			GameSaveManager.SaveInt ("news_version", GameLogin.nowNewVersion);
			webViewObj = WebViewWindowAction.Create (GameCore.instance.Main, Localization.Get ("INFOMATION"), MasterDefineModel.GetValueToString ("INFO_NEWS_URL"), 30000);
		}
		while (webViewObj != null) {
			yield return null;
		}
		// Clears the login bonus state after every window has closed, so the next entry does not
		// replay them.
		GameLogin.bonusRewardList = new List<InfoLoginBonus> ();
		GameLogin.gameLoginInfo = null;
		GameLogin.reward = null;
		MasterLoginBonusRewardModels.Instance.AllClear ();
		MasterLoginBonusModels.Instance.AllClear ();
		UserLoginBonusModels.Instance.AllClear ();

		// The reward video offer needs a non-tutorial user with the option enabled, video ads
		// active, and the daily allowance still available.
		if (!UserModel.myUser.IsTutorial && UserModel.myUser.OptionLoginAdVideoRecieve) {
			// 設定で広告動画TOをチェックしているとき
			if (MasterDefineModel.IsActiveVideoAd ()) {
				// デイリーで広告動画を見ることができるのかのチェック
				bool isRecieve = UserModel.myUser.UserVideoAd.IsRecieveOk ();
				if (isRecieve) {
					yield return GameCore.instance.LoadC<AdVideoController> ().AdRewardVideoWindow ();
				}
			}
		}

	}

	public IEnumerator MainFromNonTitle () {
		GameCore.instance.ActiveClick (false);

		// 日付変更線のチェック
		if (!UserModel.myUser.IsTutorial) {
			// Hands off to UserController.Login on a separate coroutine and ends without loading
			// Home; tutorial users skip both checks.
			if (GameLogin.IsNextDay) {
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UserController> ().Login ());
				yield break;
			}

			if (!isMainFromTitle) {
				// 日付は古いがタイトルから来てゲームを続ける
				GameCore.instance.StartCoroutine (MainFromTitle ());
				yield break;
			}
		}

		// 非同期でシーンを読み込む
		Transition.SceneLoader.LoadScene ("Home");

		// 遷移の終了を無限に待つ
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		SoundManager.Instance.PlayBGM (GameSoundDefine.BGM_MENU);

		// 初回クリア報酬
		FirstClearData clearData = UserModel.myUser.GetSaveDataTable<FirstClearData> ("FIRST_CLEAR_DATA", null);
		// The first-clear record is erased before its window opens, so it is shown only once.
		if (clearData != null) {
			UserModel.myUser.SetSaveDataTable ("FIRST_CLEAR_DATA", null);
			ReleaseWorldWindowAction.Create (GameCore.instance.Main, 450, clearData);
		}

		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// sceneApi selects the server endpoint; on failure input is restored and OnGetMessage is not
	/// raised.
	/// </summary>
	public IEnumerator GetShowMessage (string sceneApi) {
		GameCore.instance.ActiveClick (false);

		yield return null;

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", sceneApi);
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		yield return gameApi.Execute (2);

		JsonObject result = CheckOnlyForJson (gameApi);
		if (result == null) {
			GameCore.instance.ActiveClick (true);
			yield break;
		}
		List<string> messageList = result.GetListToString ("message");
		OnGetMessage.Invoke (messageList);

		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	const float ACTIVE_INTERVAL_TIME = 60f;
	/// <summary>
	/// Uses GameApi(false) and CheckOnlyForJson; a failed request still invokes OnActiveData with
	/// default flags.
	/// </summary>
	IEnumerator AsyncGetActiveData () {
		HomeActiveData data = new HomeActiveData ();

		GameApi gameApi = new GameApi (false);
		gameApi.AddParam ("scene", "user/get_active_data");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		yield return gameApi.Execute (3);
		JsonObject result = CheckOnlyForJson (gameApi);
		if (result == null) {
			OnActiveData.Invoke (data);
			yield break;
		}
		data.IsCoopHelp = result.GetBool ("is_coop_help");
		data.IsGuildChatUnread = result.GetBool ("is_guild_chat_unread");

		OnActiveData.Invoke (data);
	}

	public IEnumerator AsyncGetActiveData2 () {
		float time = UserModel.myUser.GetSaveDataTable<float> ("HOME_ACTIVE_DATA_TIME", 0);
		// Fetches when more than 60 seconds of real time have passed since the saved time, or when
		// none was saved (0). Example: saved at 100s, now 130s gives 30, no request; at 170s it
		// gives 70 and a request is made. The time is saved whether or not the request succeeded.
		if (Time.realtimeSinceStartup - time > ACTIVE_INTERVAL_TIME || time == 0) {
			yield return (AsyncGetActiveData ());
			UserModel.myUser.SetSaveDataTable ("HOME_ACTIVE_DATA_TIME", Time.realtimeSinceStartup);
		}

		yield return null;
	}
}
