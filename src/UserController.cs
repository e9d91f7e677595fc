/*
 * Runs the user-level startup and account actions as Unity coroutines, switching input on and off
 * around each step with ActiveClick. Create registers the user and then starts GameDataLoad.
 * GameDataLoad requests game data while LoadForAllMasterData reads cached master tables into the
 * masterData field; SetSaveMasterData then saves the server's tables, merges them over that cache
 * and applies the result. GameRule follows and handles terms acceptance. Login refreshes the user
 * and hands off to Route, which picks the tutorial step, a battle retry or home. The remaining
 * coroutines post single updates (rename, title, flags) and then refresh user data or fire events.
 */
using System.Collections;
using System.Collections.Generic;
using Zenvalor;
using UnityEngine;
using UnityEngine.Events;
using UniRx;

public class UserController : CommonController
{
	/// <summary>
	/// Cached master tables read from local storage by LoadForAllMasterData; SetSaveMasterData
	/// takes this value and sets the field to null, so each cache is merged only once.
	/// </summary>
	private JsonObject masterData;
	private static GameCore.Callback cdb, cdc, cdd, cde;

	/// <summary>
	/// Invoked only after a successful rename, once the user data has been updated from the
	/// response.
	/// </summary>
	public UnityEvent OnRename = new UnityEvent();
	/// <summary>
	/// Invoked only after a successful title change, once the user data has been updated from the
	/// response.
	/// </summary>
	public UnityEvent OnChangePlayerTitle = new UnityEvent();

	/// <summary>
	/// ユーザー作成
	/// </summary>
	/// <returns></returns>
	public IEnumerator Create()
	{
		GameCore.instance.ActiveClick(false);

		// An already created user skips the request, and input is turned back on before leaving.
		if (UserModel.myUser.IsCreateUser)
		{
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		// The selected party is set to 1 before registration is requested.
		UserModel.myUser.selectParty = 1;

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "user/create");
		gameApi.AddParam("uuid", UserModel.myUser.NU_UuId);
		gameApi.AddParam("token", UserModel.myUser.NU_Token);
		gameApi.AddParam("channeluserid", UserModel.myUser.NU_ChannelUserId);
		gameApi.AddParam("loginmode", "NU");
		yield return ExecuteAndNowLoad(gameApi);

		JsonObject result = CheckErrorForJson(gameApi);

		if (result == null)
		{
			//リトライ処理
			yield break;
		}

		JsonObject user = new JsonObject(result.GetObject("user"));

		UserModel.myUser.gameKey = user.GetString("game_key");
		// is_new equal to 1 marks a new user; any other value is treated as an existing user.
		UserModel.myUser.IsNewUser = result.GetInt("is_new") == 1 ? true : false;
		if (UserModel.myUser.IsNewUser)
		{
			// Registration tracking is sent only for new users.
			LANLAVEX_Mgr.TrackingReg(GameValue.gameKey);
		}
		yield return null;

		// Started on GameCore instead of being yielded, so the data load runs as its own coroutine
		// after this one ends.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().GameDataLoad());
	}

	/// <summary>
	/// ゲームデータの取得
	/// </summary>
	/// <returns></returns>
	public IEnumerator GameDataLoad()
	{
		//====================================================
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "game/data");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("is_compress", "1");
		GameCore.instance.ActiveNowLoad(true);
		IEnumerator corMasterLoad = null;
		Coroutine corMasterLoadHandle = null;
		{
			// With no version list in memory, the list is loaded from storage and the cached
			// tables start loading concurrently with the request; the handle is awaited further
			// down.
			if (InfoTableVersionModels.Instance.List().IsEmpty())
			{
				InfoTableVersionModels.Instance.Load();
				corMasterLoad = GameCore.instance.LoadC<UserController>().LoadForAllMasterData(InfoTableVersionModels.Instance.List());
				corMasterLoadHandle = StartCoroutine(corMasterLoad);
			}
			// Each table with a non-empty name sends its cached version as a parameter under its
			// own name.
			foreach (InfoTableVersionModel data in InfoTableVersionModels.Instance.List())
			{
				if (!data.name.IsNullOrEmpty())
				{
					gameApi.AddParam(data.name, data.version);
				}
			}
		}
			
		yield return ExecuteAndNowLoad(gameApi);
		JsonObject result = CheckErrorForJson(gameApi);

		if (result == null)
		{
			//リトライ処理
			yield break;
		}

		//マスターとゲームデータセット
		yield return null;

		// User data and login settings are applied before waiting on the cached-table load.
		GameDataModel.SetDataForUser(result);
		GameLogin.SettingInfo(result);
		LANLAVEX_Mgr.TrackingLogin(GameValue.gameKey);
		//---------------

		if (corMasterLoad != null)
		{
			// Waits for the cached load to finish; its last yielded value is its error flag.
			yield return corMasterLoadHandle;
			// True means a cached table failed to load: the version list is reloaded, a warning is
			// shown and startup stops here.
			if (corMasterLoad.CurrentCast<bool>())
			{
				InfoTableVersionModels.Instance.Reload();
				GameCore.instance.ActiveNowLoad(false);
				GameCore.instance.ActiveClick(true);
				WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_ErrorDataUpdateDetail"), Localization.Get("CLOSE"), 2000);
				yield break;
			}
		}
		// The last value yielded by SetSaveMasterData is its status, and a value below 0 shows the
		// warning and stops.
		IEnumerator coroutine = SetSaveMasterData(result);
		yield return coroutine;
		if (coroutine.CurrentCast<int>() < 0)
		{
			GameCore.instance.ActiveNowLoad(false);
			GameCore.instance.ActiveClick(true);
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_ErrorDataUpdateDetail"), Localization.Get("CLOSE"), 2000);
			yield break;
		}


		// A negative check result reloads the versions, restarts GameDataLoad from the beginning
		// and reports the number in the re_master_download event.
		int checkNum = GameDataModel.CheckMasterData();
		if (checkNum < 0)
		{
			GameCore.instance.ActiveClick(true);
			InfoTableVersionModels.Instance.Reload();
			GameCore.instance.StartCoroutine(GameDataLoad());
			AnalyticsManager.Instance.SendEvent("re_master_download", new System.Collections.Generic.Dictionary<string,object>() { { "num", checkNum }});
			yield break;
		}




		yield return null;

		// Text-to-speech is initialized only when speech is active in the master definitions.
		if (MasterDefineModel.IsActiveSpeech())
		{
			FreeTts.FreeTtsManager.Initialize(TTSUtil.TTS_EN);
		}

		//体力回復通知登録
		UserModel.myUser.SetApNotification();

		//スタミナ回復通知登録
		UserStrengthTakeModels.Instance.SetNotification();

		// When a newer app version exists, the version window is shown and the flow stops before
		// GameRule.
		if(GameLogin.IsNewVersion) {
			AppVersionWindowAction.Create(11000, GameLogin.versionStatus, GameLogin.AppUrl(result));
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		GameCore.instance.StartCoroutine(GameRule());
	}

	/// <summary>
	/// マスターデータをセーブして必要な部分を削除しつつマージ
	/// </summary>
	/// <returns>
	/// 1:正常終了
	/// 0:終了(データなし)
	/// -1:エラー(設定の更新が必要)
	/// </returns>
	public IEnumerator SetSaveMasterData(JsonObject result)
	{
		GameCore.instance.ActiveNowLoad(true);

		//保存していない残りマスターデータ
		JsonObject loadData = masterData;
		// The cache is taken into a local and the field cleared, so a later call cannot merge the
		// same data again.
		masterData = null;
		//バージョン情報をセット(終了処理の為にバージョン情報を最初にセット)
		{
			object local_DATA;
			if ((local_DATA = result.GetObject(InfoTableVersionModels.Instance.GetName())) != null)
			{
				InfoTableVersionModels.Instance.Set(local_DATA);
			}
		}

		//ここで一旦保存
		IEnumerator corMasterSave = SaveForAllMasterData(result.GetDictionary());
		// Writes the server's tables to storage before they are merged.
		yield return corMasterSave;

		//loadDataと差分マージ(差分または初ロードを保持したままにする)
		if (loadData != null)
		{
			Dictionary<string, object> dic_result = result.GetDictionary();
			Dictionary<string, object> dic = loadData.GetDictionary();
			// 差分マージ
			foreach (KeyValuePair<string, object> pair in dic_result)
			{
				// Server entries replace cached ones with the same key; for example, cached {A, B}
				// with server {B, C} gives A, the server's B, and C.
				dic.AddOrReplase(pair.Key, pair.Value);
			}
		}
		else
		{
			// With no cache, the server result is applied on its own.
			loadData = result;
		}

		yield return null;

		result = null;

		// UniRx's Observable.Start runs the apply step away from the coroutine, and
		// ToYieldInstruction lets this coroutine wait for it; master data is applied before info
		// data.
		IEnumerator corSetMaster = Observable.Start(() =>
		{
			Debug.Log("START SetMaster");
			GameDataModel.SetDataForMaster(loadData, true);
			Debug.Log("END SetMaster");
		}).ToYieldInstruction();
		yield return corSetMaster;

		IEnumerator corSetInfo = Observable.Start(() =>
		{
			Debug.Log("START SetInfo");
			GameDataModel.SetDataForInfo(loadData);
			Debug.Log("END SetInfo");
		}).ToYieldInstruction();
		yield return corSetInfo;
			
		GamePay gamePay = GamePay.Instance;

		// After the data is applied, these in-memory models are cleared.
		InfoTableVersionModels.Instance.AllClear();
		MasterItemShopModels.Instance.AllClear();
		MasterStoneModels.Instance.AllClear();

		loadData = null;
		yield return null;

		// Runs a collection after the large JSON references have been released.
		System.GC.Collect();

		GameCore.instance.ActiveNowLoad(false);
		// 1 is the success status that GameDataLoad reads through CurrentCast<int>.
		yield return 1;

	}

	private IEnumerator SaveForAllMasterData(Dictionary<string, object> resultDic)
	{
		bool isError = false;

		// A frame is yielded after each saved table, so a large response is spread over several
		// frames.
		foreach (KeyValuePair<string, object> pair in resultDic)
		{
			if (pair.Value == null)
				continue;

			// Entries that the version list does not mark for saving are skipped, as are null
			// values.
			if (!InfoTableVersionModels.Instance.IsSave(pair.Key))
				continue;

			JsonObject json = new JsonObject(pair.Value);

			// A failed save does not stop the loop; it only sets the error flag.
			bool success = InfoTableVersionModel.Save(pair.Key, json);
			if (!success)
			{
				isError = true;
			}

			Debug.Log(pair.Key);
			yield return null;
		}

		//失敗していたらそのバージョンをなしにしてまた再ロード
		if (isError)
		{
			InfoTableVersionModels.Instance.AllClear();
		}

		// The version list is saved even when it was cleared after an error, and is then cleared
		// from memory in every case.
		InfoTableVersionModels.Instance.Save();
		InfoTableVersionModels.Instance.AllClear();
		// The error flag is the final yielded value.
		yield return isError;
	}

	public IEnumerator LoadForAllMasterData(List<InfoTableVersionModel> verList)
	{
		// Iterates a copy, so changes to the passed list during the frame waits do not affect this
		// loop.
		List<InfoTableVersionModel> tList = new List<InfoTableVersionModel>(verList);

		// Replaces masterData with an empty object that is filled through its dictionary.
		masterData = new JsonObject((string)null);
		bool isError = false;

		Dictionary<string, object> dic = masterData.GetDictionary();
		foreach (InfoTableVersionModel ver in tList)
		{
			if (!ver.IsSave())
				continue;

			JsonObject json = null;
			bool success = InfoTableVersionModel.Load(ver.name, out json);
			// A failed load sets the error flag but does not stop the loop; any json that came
			// back is still added.
			if (!success)
			{
				isError = true;
			}

			if (json != null)
				dic.AddOrReplase(ver.name, json.GetObject());
			Debug.Log(ver.name);
			yield return null;
		}

		// The final yielded value is the error flag that GameDataLoad reads with
		// CurrentCast<bool>.
		yield return isError;
	}

	/// <summary>
	/// ルール確認
	/// </summary>
	/// <returns></returns>
	public IEnumerator GameRule()
	{
		GameCore.instance.ActiveClick(true);

		GameObject obj = null;
		// The terms window is shown only until TermsOK has been stored as 1 by its callback.
		if (GameSaveManager.LoadInt("TermsOK", 0) != 1)
		{
			obj = TermsWindowAction.Create(1000, new GameCore.Callback(() =>
			{
				GameSaveManager.SaveInt("TermsOK", 1);
			}));
		}

		// Waits while the window object exists; a destroyed Unity object compares equal to null,
		// which ends the loop.
		while (obj != null)
		{
			yield return null;
		}

		// If the window closed without acceptance, the flow stops and the CRC download is not
		// started.
		if (GameSaveManager.LoadInt("TermsOK", 0) != 1)
		{
			yield break;
		}

		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DownloadController>().GetCrcList());
	}

	/// <summary>
	/// 通常ログイン
	/// </summary>
	/// <returns></returns>
	public IEnumerator Login()
	{
		//=================================================================
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "user/check_total_login");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("uuid", UserModel.myUser.NU_UuId);
		gameApi.AddParam("token", UserModel.myUser.NU_Token);
		gameApi.AddParam("channeluserid", UserModel.myUser.NU_ChannelUserId);
		gameApi.AddParam("loginmode", "NU");
		yield return ExecuteAndNowLoad(gameApi);

		JsonObject result = CheckErrorForJson(gameApi);

		if (result == null)
		{
			//リトライ処理
			yield break;
		}

		GameLogin.SettingLoginInfo(result);

		GameDataModel.SetDataForUser(result);
		GameDataModel.SetDataForLoginBonus(result);
		UserRecommendFriends.Instance.Reset();

		UserModel.myUser.PayUrl = (result.GetString("pay_callback_url"));
		UserModel.myUser.LoginToken = (result.GetString("user_token"));

		// User junction processing finishes before routing begins.
		yield return GameDataModel.JunctionForUser(result);

		GameCore.instance.StartCoroutine(Route(true));

		GameInputSupportDataManager.Instance.LoadData();
	}

	/// <summary>
	/// ゲームルートの分岐
	/// </summary>
	/// <returns></returns>
	public IEnumerator Route(bool isTitle = false)
	{
		GameCore.instance.ActiveNowLoad(false);
		GameCore.instance.ActiveClick(false);

		// Checks are taken in order (tutorial, arena, quest, dungeon, co-op, then home), and only
		// the first one that matches acts.
		if (UserModel.myUser.IsTutorial)
		{
			ClickManager.Instance.IsActiveFlick = false;

			int point = UserModel.myUser.tutorialPoint;
			Debug.Log("チュートリアル Route:" + point);
			// Tutorial point 1 starts naming, 2 plays the movie or moves to the next step, 3 and 4
			// run the introduction steps, 10 goes home from title, 5 to 9 go home from outside
			// title, and any other value ends the tutorial.
			switch (point)
			{
				case 1:
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().Name());
					break;
				case 2:
					if(MasterDefineModel.IsPlayDownloadVideo())
					{
						yield return GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().Next());
					}
					else
					{
						yield return GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().PlayMovie());
					}
					break;
				case 3:
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().TutorialIntroduction());
					break;
				case 4:
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().TutorialIntroductionEnd());
					break;
				case 10:
					// 初回はタイトルから
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromTitle());//ゲームの最初のみ
					break;
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
					// ノーマルバトルチュットリアル倒した後
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());//ゲームの最初のみ
					break;
				default:
					Debug.Log("チュートリアルの範囲外!!");
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().End());//ゲームの最初のみ
					// Flick input, turned off above for the tutorial, is turned back on only in
					// this branch.
					ClickManager.Instance.IsActiveFlick = true;
					break;
			}
		}
		else if (UserModel.myUser.UserArenaStatus.isNowBattle)
		{
			BattleWarningWindow.CreateForBattleArenaRetry();
			GameCore.instance.ActiveClick(true);
		}
		else if (UserModel.myUser.UserQuestAction.IsQuest)
		{
			BattleWarningWindow.CreateForBattleRetry();
			GameCore.instance.ActiveClick(true);
		}
		else if (UserModel.myUser.UserDungeonAction.IsDungeon)
		{
			//150 ダンジョンフリーズ対策 ラストウェーブの場所を調べて戦闘継続できるかどうかを調べる
			if(GameBattle.QuestManager.NowSection > GameBattle.QuestManager.SectionCount)
			{
				// When the current section is past the section count, the dungeon ends with -1 and
				// no retry window is offered.
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End(-1));
			}
			else
			{
				BattleWarningWindow.CreateForDungeonRetry();
				GameCore.instance.ActiveClick(true);
			}
		}
		else if (UserModel.myUser.IsCoop)
		{
			// The party from the co-op session is restored before returning to it.
			GameValue.selectParty = UserModel.myUser.CoopUserAction.partyNumber;

			if (UserModel.myUser.CoopUserAction.validRoom)
			{
				// 戦闘に戻る
				BattleWarningWindow.CreateForBattleCoopRetry();
				GameCore.instance.ActiveClick(true);
			}
			else
			{
				// When the room is no longer valid, choosing YES ends the co-op battle with -1.
				WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_CoopRetryDetail_Error"), Localization.Get("YES"), () =>
				{
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<Battle.QuizBattleCoopController>().BattleEnd(-1));
				}, 220);
				GameCore.instance.ActiveClick(true);
			}
		}
		else
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromTitle());//ゲームの最初のみ

		}
		yield break;
	}

	/// <summary>
	/// ニックネーム変更
	/// </summary>
	/// <returns></returns>
	public IEnumerator ExecuteRename(string name)
	{
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "user/rename");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		// The name is URL-escaped before being sent.
		gameApi.AddParam("name", WWW.EscapeURL(name));
		yield return ExecuteAndNowLoad(gameApi);

		// RetryStatus.None is passed here, and the network error is shown below only when the API
		// has not already shown a window.
		JsonObject result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.None);

		if (result == null)
		{
			if (!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"), 10000);
			}

			//リトライ処理
			yield break;
		}

		GameDataModel.SetDataForUser(result);

		OnRename.Invoke();

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// タイトル変更
	/// </summary>
	/// <returns></returns>
	public IEnumerator ChangePlayerTitle(int frontId, int backId)
	{
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "user/set_title");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("front_master_title_id", frontId);
		gameApi.AddParam("back_master_title_id", backId);
		yield return ExecuteAndNowLoad(gameApi);

		JsonObject result = CheckOnlyForJson(gameApi);

		if (result == null)
		{
			GameCore.instance.ActiveClick(true);
			if (!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"), 7000);
			}

			//リトライ処理
			yield break;
		}

		yield return null;
		GameDataModel.SetDataForUser(result);

		OnChangePlayerTitle.Invoke();
		GameCore.instance.ActiveClick(true);
	}


	/// <summary>
	/// ステータス用ウィンドウ表示
	/// </summary>
	/// <returns></returns>
	public IEnumerator PlayerInfo()
	{
		GameCore.instance.ActiveClick(false);

		UIUserInfoWindowAction.Create(1000);

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 絆ウィンドウ
	/// </summary>
	/// <returns></returns>
	public IEnumerator ChangeDegreeWindow(int type)
	{
		GameCore.instance.ActiveClick(false);

		UserInfoChangeDegreeWindow.Create(2000, type);

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 絆詳細ウィンドウ
	/// </summary>
	/// <returns></returns>
	public IEnumerator UserTitleDetail(MasterTitleModel masterTitle, int depth = 4000)
	{
		GameCore.instance.ActiveClick(false);

		UserInfoDegreeDetailWindowAction.Create(depth, masterTitle);

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// ユーザーフラグ更新
	/// </summary>
	/// <returns></returns>
	public IEnumerator SetUserFlag(int key, bool on)
	{
		// true is sent as 1 and false as 0.
		int val = on ? 1 : 0;

		yield return SetUserFlag(key, val);
	}

	/// <summary>
	/// ユーザーフラグ更新
	/// </summary>
	/// <returns></returns>
	public IEnumerator SetUserFlag(int key, int val)
	{
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi(false);
		gameApi.AddParam("scene", "user/set_key_value");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("key", key);
		gameApi.AddParam("value", val);
		yield return ExecuteAndNowLoad(gameApi);

		JsonObject result = CheckOnlyForJson(gameApi);

		if (result == null)
		{
			GameCore.instance.ActiveClick(true);
			if (!gameApi.IsShowWindow)
			{
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"), 10000);
			}

			// On failure the flag is still set locally to the requested value.
			UserFlagModels.Instance.SetFindEnableKey(key, val);

			//リトライ処理
			yield break;
		}

		// On success, the local flags are replaced with the server's replace-user_flag object.
		yield return UserFlagModels.Instance.Replace(result.GetObject("replace-user_flag"));

		GameCore.instance.ActiveClick(true);
	}

	//ストーンチェック
	public bool CheckUserStatusMax()
	{
		// Returns true only when none of the four values has reached its maximum. Otherwise it
		// warns about the first one reached, in the order money, free stone, paid stone, medal,
		// and returns false; for example, money and medals both at their maximums show only the
		// gold warning.
		if (UserModel.myUser.UserStatus.money >= MasterDefineModel.GetMaxMoney())
		{
			WarningAction.CreateFitSingle(Localization.Get("WARNING"), Localization.Get("W_MAX_GOLD"), Localization.Get("CLOSE"), () =>
			{
			}, 6000);
		}
		else if (UserModel.myUser.UserStatus.freeStone >= MasterDefineModel.GetMaxFreeStone())
		{
			WarningAction.CreateFitSingle(Localization.Get("WARNING"), Localization.Get("W_MAX_STONE"), Localization.Get("CLOSE"), () =>
			{

			}, 6000);
		}
		else if (UserModel.myUser.UserStatus.payStone >= MasterDefineModel.GetMaxPayStone())
		{
			WarningAction.CreateFitSingle(Localization.Get("WARNING"), Localization.Get("W_MAX_STONE"), Localization.Get("CLOSE"), () =>
			{

			}, 6000);
		}
		else if (UserModel.myUser.UserStatus.arenaMedal >= MasterDefineModel.GetMaxArenaMedal())
		{
			WarningAction.CreateFitSingle(Localization.Get("WARNING"), Localization.Get("W_MAX_MEDAL"), Localization.Get("CLOSE"), () =>
			{

			}, 6000);
		}
		else
		{
			return true;
		}

		return false;
	}
}
