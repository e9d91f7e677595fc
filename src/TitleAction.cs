/*
 * Runs the title screen: it sets up the buttons, background and ID label, then drives SDK login
 * and game start. Awake blocks clicks and opens the SDK login when a stored flag shows an earlier
 * login but the SDK is logged out. StartInit calls UpdateUI, which binds the start, account-switch
 * and community buttons, shows or hides debug buttons by build flag, and refreshes the ID label
 * every two seconds. Game start and account switch both end in onSDKLoginSuccess, which stores the
 * SDK credentials and then loads or creates the user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class TitleAction : CommonUIAction {
	[SerializeField] private GameObject	idObject = null;
	[SerializeField] private GameObject gameStartObject = null;
	[SerializeField] private GameObject	versionLabelObject = null;
	[SerializeField] private GameObject buttonObject = null;
	[SerializeField] private GameObject debugObject = null;

	[SerializeField] GameObject communityBtn = null;
	[SerializeField] GameObject copyrightBtn = null;

	/// <summary>
	/// Lazy lookups: the serialized reference is used when set; otherwise the child is found once
	/// and kept in the field.
	/// </summary>
	private GameObject IDObject { get { return idObject ?? (idObject = CustomGameObject.FindChild(gameObject, "BottomAnchor/ID")); } }
	private GameObject GameStartObject { get { return gameStartObject ?? (gameStartObject = CustomGameObject.FindChild(gameObject, "GameStart")); } }
	private GameObject VersionLabelObject { get { return versionLabelObject ?? (versionLabelObject = CustomGameObject.FindChild(gameObject, "BottomAnchor/RightHead/Label")); } }
	private GameObject ButtonObject { get { return buttonObject ?? (buttonObject = CustomGameObject.FindChild(gameObject, "BottomAnchor/Button")); } }
	private GameObject DebugObject { get { return debugObject ?? (debugObject = CustomGameObject.FindChild(gameObject, "BottomAnchor/Debug")); } }

	/// <summary>
	/// Unlike the ones above, these debug objects are found again on every access.
	/// </summary>
	private GameObject DebugCash { get { return CustomGameObject.FindChild(gameObject, "BottomAnchor/DebugCashe"); } }
	private GameObject DebugAssetBudle { get { return CustomGameObject.FindChild(gameObject, "BottomAnchor/DebugAssetBundle"); } }
	private GameObject DebugLocalNotification { get { return CustomGameObject.FindChild(gameObject, "BottomAnchor/DebugLocalNotification"); } }
	private GameObject DebugGameKey { get { return CustomGameObject.FindChild(gameObject, "BottomAnchor/DebugGameKey"); } }

	/// <summary>
	/// The original background atlas and sprite name, captured on the first UpdateBg call and
	/// restored when no downloaded background can be used.
	/// </summary>
	private string _bgSpriteName = string.Empty;
	private INGUIAtlas _bgOriginaAtlas;

	protected override void Awake() {
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;

		//QuizSdkに移行するアップデート対応
		if(0 != PlayerPrefs.GetInt("QuizSdkNotFirstLogin", 0) && ! Zenvalor.LANLAVEX_Mgr.IsLogin()) {
			GameCore.instance.ActiveClick(false);
			Zenvalor.LANLAVEX_Mgr.ShowLogin((bool islogin)=>{
				GameCore.instance.ActiveClick(true);
				if(! islogin) {
					WarningAction.Create(Localization.Get("ERROR"), Localization.Get("Warning_Sdk_LoginFail"), 7000);
				}
			});
		}

		if(communityBtn!=null) {
			communityBtn.SetActive(true);
		}
	}

	private void UpdateId() { 
		string setId = GameSaveManager.LoadString("game_id");
		// A non-empty gameId on the current user wins over the value saved under game_id.
		if (!CustomString.IsNullOrEmpty(UserModel.myUser.gameId)) { setId = UserModel.myUser.gameId; } 

		if (IDObject != null) {
			IDObject.GetComponent<UILabel>().text = CustomString.Formats(Localization.Get("Title_BottomAnchor_ID"), setId);
		}
	}

	private void UpdateUI() {
		UpdateBg();
		UpdateGameStart();

		VersionLabelObject.GetComponent<UILabel>().text = CustomString.Formats(Localization.Get("Title_BottomAnchor_Version"), GameDefine.AppVersion);

		GameView.UpdateButtonAction(buttonObject, ActionConvert);
		if(communityBtn!=null && communityBtn.activeSelf) {
			GameView.UpdateButtonAction(communityBtn,OpenCommunity);
		}

		// Development builds show all five debug buttons. Develop-and-release builds show four,
		// without the notification test. Other builds hide all five.
		if (GameDefine.is_develop) {
			GameView.UpdateButtonAction(debugObject, Action);
			DebugObject.SetActive(true);
			GameView.UpdateButtonAction(DebugCash, DebugCasheDelete);
			DebugCash.SetActive(true);
			GameView.UpdateButtonAction(DebugAssetBudle, DebugSaveDataDelete);
			DebugAssetBudle.SetActive(true);
			GameView.UpdateButtonAction(DebugGameKey, DebugGameKeyAtion);
			DebugGameKey.SetActive(true);
			GameView.UpdateButtonAction(DebugLocalNotification, DebugSetLocalNotification);
			DebugLocalNotification.SetActive(true);
		} else if (GameDefine.is_DevelopAndRelease) {
			GameView.UpdateButtonAction(debugObject, Action);
			DebugObject.SetActive(true);
			GameView.UpdateButtonAction(DebugCash, DebugCasheDelete);
			DebugCash.SetActive(true);
			GameView.UpdateButtonAction(DebugAssetBudle, DebugSaveDataDelete);
			DebugAssetBudle.SetActive(true);
			GameView.UpdateButtonAction(DebugGameKey, DebugGameKeyAtion);
			DebugGameKey.SetActive(true);
		} else {
			DebugAssetBudle.SetActive(false);
			DebugCash.SetActive(false);
			DebugObject.SetActive(false);
			DebugLocalNotification.SetActive(false);
			DebugGameKey.SetActive(false);
		}

		UpdateId();
		// Refreshes the ID label every two seconds so it follows later changes to the saved or
		// user game ID; AddTo stops the timer when this component is destroyed.
		Observable.Interval(TimeSpan.FromSeconds(2.0)).Subscribe(_ => {
			UpdateId();
		}).AddTo(this);
	}

	//-- データ初期化 (デバッグ用) --//
	void Action() {
		WarningAction.Create("DEBUG", "INIT USER_DATA", 50000);
		UserModel.myUser.gameKey = "";
		UserModel.myUser.selectParty = 1;
	}

	//-- 機種変更 --//
	void ActionConvert() {
		// Blocks clicks, clears the login state and starts a one-second timer to re-enable clicks,
		// then runs the SDK account switch. Its result goes to onSDKLoginSuccess like a normal
		// login.
		GameCore.instance.ActiveClick(false);
		UserModel.myUser.LogoutClean();
		GameCore.instance.StartCoroutine(timerActiveClick());

		Zenvalor.LANLAVEX_Mgr.SwitchAccount((bool islogin)=>onSDKLoginSuccess(islogin));
	}

	void OpenCommunity() {
		if(Zenvalor.LANLAVEX_Mgr.IsLogin()) {
			NpWebView.Open();
		}else{
			WarningAction.Create(Localization.Get("ERROR"), Localization.Get("Warning_Community_NeedLogin"), 1000);
		}
	}

	void UpdateGameStart() {
		GameView.UpdateButtonAction(GameStartObject, _onClickGameStart);
	}

	void _ExecuteGameStart() {
		GamePlayVoiceRandom voiceRandom = GameStartObject.GetComponent<GamePlayVoiceRandom>();
		if(voiceRandom!=null) {
			voiceRandom.Play();
		}
		// A positive userId means user data is present, so it is reset before loading.
		if(UserModel.myUser.userId>0) {
			UserModel.myUser.AllReset();
		}
		GameCore.instance.ActiveClick(false);
		// Existing users load their game data; otherwise a new user is created.
		if(UserModel.myUser.IsCreateUser) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().GameDataLoad());
		}else{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Create());
		}
	}

	void _onClickGameStart() {
		GameCore.instance.ActiveClick(false);
		// When already logged in, goes straight to the success path. Otherwise a timer re-enables
		// clicks after a second while the SDK login dialog is shown.
		if(Zenvalor.LANLAVEX_Mgr.IsLogin()) {
			onSDKLoginSuccess(true);
		}else{
			GameCore.instance.StartCoroutine(timerActiveClick());
			Zenvalor.LANLAVEX_Mgr.ShowLogin((islogin)=>onSDKLoginSuccess(islogin));
		}
	}

	/// <summary>
	/// Waits one frame, then waits until one second has passed since the start, then re-enables
	/// clicks. Started at time 10.0, it re-enables clicks on the first frame at or after 11.0.
	/// </summary>
	IEnumerator timerActiveClick() {
		var startTime = Time.time;
		yield return null;
		while(startTime+1f > Time.time) {
			yield return null;
		}
		GameCore.instance.ActiveClick(true);
	}

	void onSDKLoginSuccess(bool islogin) {
		GameCore.instance.ActiveClick(true);

		Debug.Log("onSDKLoginSuccess : islogin = "+islogin);

		if(islogin) {
			// The uuid is the Base64 of a JSON object holding the SDK id, user name, channel user
			// id, channel id, product code, an empty country and the device name.
			var uuid = "";
			var obj = new NEJSONObject();
			obj.put("id", Zenvalor.LANLAVEX_Mgr.GetId());
			obj.put("username", Zenvalor.LANLAVEX_Mgr.GetUserName());
			obj.put("channeluserid", Zenvalor.LANLAVEX_Mgr.GetChannelUserId());
			obj.put("channelid", Zenvalor.LANLAVEX_Mgr.GetChannelId());
			obj.put("productcode",Zenvalor.LANLAVEX_Mgr.GetProductCode());
			obj.put("country", string.Empty);
			obj.put("device", SystemInfo.deviceName);
			uuid = Common.Base64.EncodeBase64(obj.toString());

			UserModel.myUser.NU_ChannelUserId = Zenvalor.LANLAVEX_Mgr.GetChannelUserId(); //SVにアクセストークン渡して検証してもらうのにつかう
			UserModel.myUser.NU_Token = Zenvalor.LANLAVEX_Mgr.GetLoginToken();
			UserModel.myUser.NU_UuId = uuid; //機種変更したときにそのデータを見てもらって過去のセーブデータつかえるように

			_ExecuteGameStart();
		}else{
			// A failed login clears the stored login state and does not start the game.
			UserModel.myUser.LogoutClean();
		}
	}


	private void DebugCasheDelete () {   // for Debug
		// Only the catch sets this flag, and it picks the failure message; either way the message
		// asks for a restart.
		bool isDelete = false;
		try {
			SaveData2.SaveCrc.Clear();
			SaveData2.Clear();
			Caching.CleanCache(); 

			DeleteFolder(GameDefine.DataPath);
			DeleteFolder(GameDefine.SavePath);

			InfoTableVersionModels.Instance.AllClear();
		}
		catch (Exception e) {
			Debug.Log (e);
			isDelete = true;
		}
		if (isDelete) {
			WarningAction.Create("DEBUG", "Cache deletion failed\nPlease restart", 50000);
		} else {
			WarningAction.Create("DEBUG", "Cache deleted\nPlease restart", 50000);
		}
	}

	/// <summary>
	/// Deletes recursively. Each file is set to normal attributes before deletion, and subfolders
	/// are emptied the same way. The folder itself goes last with a non-recursive delete, which
	/// needs it to be empty. A missing path is ignored.
	/// </summary>
	void DeleteFolder(string path) {
		if (!Directory.Exists(path)) {
			return;
		}

		// ファイル削除
		string[] files = Directory.GetFiles(path);
		foreach (string file in files) {	
			File.SetAttributes(file,FileAttributes.Normal);
			File.Delete(file);
		}
		// フォルダー削除（再帰検索）
		string[] directories = Directory.GetDirectories(path);
		foreach (string directory in directories) {
			DeleteFolder(directory);
		}
		Directory.Delete(path, false);
	}
	
	//-- for Debug --//
	private void DebugSaveDataDelete() {
		// Clears every PlayerPrefs key, including the QuizSdkNotFirstLogin flag read in Awake.
		PlayerPrefs.DeleteAll ();
		WarningAction.Create("DEBUG", "DELETE SAVE_DATA", 50000);
	}

	//-- デバッグ用　通知テスト。 --//
	public void DebugSetLocalNotification() {
		SingletonMonoBehaviour<GameManager>.Instance.SetLocalNotification(0, "Notification debug", 10);
	}

	public void DebugGameKeyAtion() {
		DebugCodeAction.Create(3000);
	}

	protected override void StartInit() {
		base.StartInit();
		UpdateUI();
	}

	protected override void StartTrasitionEnd() {
		base.StartTrasitionEnd();
	}

	//背景切り替え
	private void UpdateBg() {
		if (BgSprite == null) {
			return;
		}
		// The original atlas is captured only once, so later calls can fall back to the scene's
		// own background.
		if (_bgOriginaAtlas == null) {
			_bgOriginaAtlas = BgSprite.atlas;
			_bgSpriteName = BgSprite.spriteName;
		}

		// Uses the downloaded bg_0 bundle only if its file exists and a cache atlas can be built
		// from it; otherwise the saved original atlas and sprite name come back.
		var masterDlModel = new MasterDownloadModel("bg", "bg_0", "unity3d", "", "0");
		AssetBundle assetBundle = null;
		if (masterDlModel.ExistsFile) {
			assetBundle = masterDlModel.LoadAssetBundle();
		}
		bool isDy = false;
		if (assetBundle != null) {
			UIAtlas atlasDy = SingletonMonoBehaviour<CacheTextureManager>.Instance.CreateCacheAtlas("bg_0", false, ref assetBundle);
			if (atlasDy != null) {
				BgSprite.atlas = atlasDy;
				BgSprite.spriteName = GameUIDefine.BgSpriteKey();
				isDy = true;
			} 
		}
		if(!isDy) {
			BgSprite.atlas = _bgOriginaAtlas;
			BgSprite.spriteName = _bgSpriteName;
		}
	}

	//切り替わってきた時
	void OnApplicationPause(bool pause) {
		// Only resuming refreshes the background, so changes to the bg_0 file are picked up.
		if (pause) {
		} else {
			UpdateBg();
		}
	}
}
