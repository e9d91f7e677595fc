/*
 * Drives the cooperative battle screens through server calls and windows. Each server call follows
 * the same order: input is disabled with ActiveClick(false), a GameApi request is built and
 * awaited with ExecuteAndNowLoad, retry data is stored, and CheckErrorForJson turns the response
 * into a JsonObject; a null result ends the coroutine. Successful responses are merged with
 * GameDataModel.SetDataForUser before later steps read model state. Battles and result screens are
 * started as separate coroutines on GameCore, so they keep running after the method that started
 * them has finished. The three public events let screens react to search results, sent help
 * requests and join failures.
 */
using System.Collections;
using Transition;
using System.Collections.Generic;
using UnityEngine.Events;
using System;
using UniRx;

public class CoopController : CommonController {

	/// <summary>
	/// UnityEvent subclass that carries the full search_room response to listeners.
	/// </summary>
	public class OnSearchRoomEvent : UnityEvent<JsonObject>
	{
	}
	/// <summary>
	/// UnityEvent subclass that carries the help request type that was sent.
	/// </summary>
	public class EventOnSendHelp : UnityEvent<int>{
	}

	/// <summary>
	/// Invoked by SearchRoom only when the response holds a non-empty "game_help2" list.
	/// </summary>
	public OnSearchRoomEvent OnSearchRoom = new OnSearchRoomEvent ();
	/// <summary>
	/// Invoked by SendHelp after a successful request, with the same type value that was sent.
	/// </summary>
	public EventOnSendHelp OnSendHelp = new EventOnSendHelp ();
	/// <summary>
	/// Invoked by ExecuteJoin when the server reports a non-zero error_mode.
	/// </summary>
	public UnityEvent OnJoinError = new UnityEvent ();

	//共闘を開いた瞬間の共闘データ読み込みと、ダイアログチェック(처음 협력을 열어 순간 협력 데이터를로드과 다이얼로그 체크)
	public IEnumerator DataLoad() {
		// Input stays disabled here; this coroutine never re-enables it itself, on either the
		// success or the failure path.
		GameCore.instance.ActiveClick (false);
		GameApi api = new GameApi();
		api.AddParam("scene", "battle_server/data_load");
		api.AddParam("game_key", UserModel.myUser.gameKey);
		api.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad (api);
		JsonObject result = CheckErrorForJson(api);
		if (result == null) {
			// The yielded int is this coroutine's result: DataLoadAndTop reads it through
			// CurrentCast<int>(), where -1 means failure and 1 means success.
			yield return -1;
			yield break;
		}

		// Stores the loaded data before the caller moves on to the CoopTop scene.
		GameDataModel.SetDataForUser(result);

		//リロードが必要なし・ロード成功
		yield return 1;
	}
	//共闘を開いた瞬間の共闘データ読み込みと、タイトル画面遷移(처음 협력을 열어 순간 협력 데이터를로드와 타이틀 화면 천이)
	public IEnumerator DataLoadAndTop(int selectType = 1) {
		ItemController itemControll = GameCore.instance.LoadC<ItemController>();
		// Item and unit warning checks run first, so a warning stops the flow before any server
		// call is made.
		if (itemControll.WarningCount()) {
			yield break;
		}
		if (GameCore.instance.LoadC<UnitController>().WarningCount()) {
			yield break;
		}

		IEnumerator coroutine = DataLoad ();
		yield return coroutine;
		// Only a negative result (-1 from DataLoad) stops the flow; on 1 the coroutine goes on to
		// CoopTop.
		if (coroutine.CurrentCast<int>() < 0) {
			yield break;
		}

		yield return CoopTop (selectType);
	}

	//共闘IDが協力者を検索する時
	public IEnumerator SearchRoom(string key) {
		GameCore.instance.ActiveClick (false);
		GameApi api = new GameApi();
		api.AddParam("scene", "battle_server/search_room");
		api.AddParam("game_key", UserModel.myUser.gameKey);
		api.AddParam("user_token", UserModel.myUser.LoginToken);
		api.AddParam("key", key);
		yield return ExecuteAndNowLoad (api);

		// The key is stored before the error check so that CoopSearchRoom retry handling can
		// repeat the same search.
		GameRetry.retryData = new GameRetry.StringRetryData(key);
		JsonObject result = CheckErrorForJson(api, GameRetry.RetryStatus.CoopSearchRoom);
		if (result == null) {
			yield break;
		}

		List<object> list = result.GetList("game_help2");
		// When there are no rooms, a warning is shown and input is re-enabled; OnSearchRoom is not
		// invoked.
		if (list.IsEmpty()) {
			WarningAction.CreateSingle (Localization.Get ("CONFIRMATION"), Localization.Get ("Warning_CoopSearchDetail_None"), Localization.Get ("CLOSE"), 1000);//現在挑戦可能な共闘はありません
			GameCore.instance.ActiveClick (true);
			yield break;
		}
		yield return null;
		// Listeners receive the whole result object, not only the game_help2 list.
		OnSearchRoom.Invoke (result);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	//共闘タイトル画面へ遷移する処理
	public IEnumerator CoopTop(int selectType = 1) {
		GameCore.instance.ActiveClick(false);
		yield return null;

		UICoopTopAction.CoopToptSceneDataPack dataPack = new UICoopTopAction.CoopToptSceneDataPack(selectType);
		SceneLoader.LoadScene("CoopTop", dataPack);
		// Waits until the scene transition has finished, so the BGM change and the flag check
		// happen on the new scene.
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();

		// bgmをメニューに
		SoundManager.Instance.PlayBGM (GameSoundDefine.BGM_MENU);

		// When user flag 115 is found, the flag is set and the coop tutorial is started; input is
		// re-enabled here only in the other case.
		if (UserFlagModels.Instance.IsFindFirstKey(115)) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().SetUserFlag(115, true));//clear
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().FirstAccess("tutorial_coop"));
		} else {
			GameCore.instance.ActiveClick(true);
		}
	}
	//協力者を検索するウィンドウ
	public IEnumerator CoopSearchWindow() {
		GameCore.instance.ActiveClick(false);
		CoopCodeWindowAction.Create(1000);
		yield return null;

		GameCore.instance.ActiveClick(true);
	}
	/// <summary>
	/// A null history does nothing. Otherwise the history's helpMode, roomKey and id are passed to
	/// the three-argument overload.
	/// </summary>
	public IEnumerator SendHelpWindow(CoopHistoryModel history = null) {
		if (history == null) {
			yield break;
		}
		yield return SendHelpWindow(history.helpMode, history.roomKey, history.id);
	}
	/// <summary>
	/// Opens the help request window and re-enables input one frame later.
	/// </summary>
	public IEnumerator SendHelpWindow(int helpMode, string roomKey, int roomId) {
		GameCore.instance.ActiveClick(false);
		CoopHelpWindowAction.Create(GameCore.instance.Main, 1000, helpMode, roomKey, roomId);
		yield return null;

		GameCore.instance.ActiveClick(true);
	}
	public IEnumerator HelpIDWindow(string roomKey) {
		GameCore.instance.ActiveClick(false);
		CoopHelpIdWindow.Create(GameCore.instance.Main, 1000, roomKey);
		yield return null;

		GameCore.instance.ActiveClick(true);
	}
	//支援要請を送る処理
	public IEnumerator SendHelp(int type, int roomId = 0) {
		GameCore.instance.ActiveClick(false);
		GameApi api = new GameApi();
		// The type value selects the recipients and also picks the confirmation dialog below. The
		// room_id is sent as 0 when it is not given.
		api.AddParam("scene", "battle_server/send_help");
		api.AddParam("type", type);
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("user_token", UserModel.myUser.LoginToken);
		api.AddParam("room_id", roomId);
		yield return ExecuteAndNowLoad (api);

		// Stores type and roomId so that CoopSendHelp retry handling can resend the same request.
		GameRetry.retryData = new GameRetry.ValuesRetryData(type, roomId);
		JsonObject result = CheckErrorForJson(api, GameRetry.RetryStatus.CoopSendHelp);
		if (result == null) {
			yield break;
		}

		yield return null;
		//送信先によってダイアログを切り替える
		if (type == 2) {
			WarningAction.CreateSingle (Localization.Get ("Warning_CoopTitle_Request"), Localization.Get ("Warning_CoopHelpGuildDetail"), Localization.Get ("CLOSE"),
				() => {}, 2000
			);
		} else if (type == 1) {
			WarningAction.CreateSingle (Localization.Get ("Warning_CoopTitle_Request"), Localization.Get ("Warning_CoopHelpFriendDetail"), Localization.Get ("CLOSE"),
				() => {}, 2000
			);
		} else if (type == 4) {
			WarningAction.CreateSingle (Localization.Get ("Warning_CoopTitle_Request"), Localization.Get ("Warning_CoopHelpAllDetail"), Localization.Get ("CLOSE"),
				() => {}, 2000
			);
		}
		// Saves the server's coop_user_action data before listeners are told that the help request
		// was sent.
		UserModel.myUser.CoopUserAction.SetData(result.GetObject("coop_user_action"));
		yield return null;
		OnSendHelp.Invoke (type);
		GameCore.instance.ActiveClick(true);
	}

	//共闘戦闘開始時専用処理
	public IEnumerator Execute(CoopMasterEventModel coop, int partyNumber) {
		GameCore.instance.ActiveClick (false);
		// A SelectHelper value of -1 means no helper is chosen, so any helper unit left over is
		// removed before the battle data is reset.
		if(HelperUnitModels.Instance.SelectHelper == -1){
			BaseGameBattle.UnitManager.DeleteHelperUnit ();
		}


		//バトルの開始
		GameBattle.BattleDataRefresh ();
		GameApi api = new GameApi();
		api.AddParam("scene", "battle_server/begin");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("user_token", UserModel.myUser.LoginToken);
		api.AddParam("coop_master_event_id", coop.id);
		api.AddParam("select_number", partyNumber);
		yield return ExecuteAndNowLoad (api);
		// This is cleared right after the request returns, before the error check, so it is also
		// false when the call fails.
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
		// Stores the event and party number so that CoopExecute retry handling can start the same
		// battle again.
		GameRetry.retryData = new GameRetry.CoopExecuteRetryData(coop, partyNumber);

		JsonObject result = CheckErrorForJson(api, GameRetry.RetryStatus.CoopExecute);
		if (result == null) {
			AnalyticsManager.Instance.SendEvent("coop_battle_begin_error");
			yield break;
		}
		GameDataModel.SetDataForUser(result);
		yield return null;

		// Marks the CoopOpenHelp save flag only after a successful begin response.
		UserModel.myUser.SetSaveDataTable ("CoopOpenHelp", true);
		AnalyticsManager.Instance.SendEvent("coop_battle_start", new Dictionary<string, object> { { "id", coop.id } });

		// Started on GameCore rather than yielded, so the battle coroutine runs on its own.
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<Battle.QuizBattleCoopController> ().BattleStart (coop, true));
	}
	//共闘プレイヤーの中で戦闘開始時専用処理(共闘プレイヤーの中で戦闘開始の際専用処理)
	public IEnumerator ExecuteJoin(CoopHelpModel help, int partyNumber) {
		GameCore.instance.ActiveClick (false);
		if(HelperUnitModels.Instance.SelectHelper == -1){
			BaseGameBattle.UnitManager.DeleteHelperUnit ();
		}


		//バトルの開始
		GameBattle.BattleDataRefresh ();
		GameApi api = new GameApi();
		api.AddParam("scene", "battle_server/entry");
		api.AddParam("game_key", GameValue.gameKey);

		api.AddParam("user_token", UserModel.myUser.LoginToken);
		api.AddParam("room_id", help.id);

		//パーティナンバーの指定
		api.AddParam("select_number", partyNumber);
		yield return ExecuteAndNowLoad (api);
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
		GameRetry.retryData = new GameRetry.CoopExecuteJoinRetryData(help, partyNumber);

		JsonObject result = CheckErrorForJson(api, GameRetry.RetryStatus.CoopExecuteJoin);
		if (result == null) {
			AnalyticsManager.Instance.SendEvent("coop_join_battle_start_error");
			yield break;
		}

		yield return null;

		// warningはjson側で取る
		int error_mode = result.GetInt("error_mode");
		if (error_mode == 0 ) {
			AnalyticsManager.Instance.SendEvent("coop_join_battle_start", new Dictionary<string, object> { { "id", help.Coop.id } });
		}

		// The response is merged for every error_mode, not only for 0.
		GameDataModel.SetDataForUser(result);
		yield return null;

		// ここでエラーが返ってくる
		if( error_mode == 0 ) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<Battle.QuizBattleCoopController> ().BattleStart (help.Coop, true));
		}
		else {
			// On a join error, input is re-enabled before the warning is shown. Example:
			// error_mode 2 shows the MaxEntry message, then OnJoinError fires.
			GameCore.instance.ActiveClick (true );

			if( error_mode == 1 )// 既に終了した協力ダンジョンを開始しようとした
			{
				WarningAction.CreateSingle (Localization.Get ("ERROR"), Localization.Get ("Warning_CoopJoinDetail_End"), Localization.Get ("CLOSE"), 1000);//すでに終了している協力ダンジョンです
			}
			else if( error_mode == 2 )// 協力ダンジョンを誰かと同時に挑戦しようとした
			{
				WarningAction.CreateSingle (Localization.Get ("ERROR"), Localization.Get ("Warning_CoopJoinDetail_MaxEntry"), Localization.Get ("CLOSE"), 1000);//すでに他の方が挑戦している協力ダンジョンです
			}
			else {
				WarningAction.CreateSingle (Localization.Get ("ERROR"), Localization.Get ("Warning_CoopJoinDetail_Error"), Localization.Get ("CLOSE"), 1000);//参加できません
			}
			if (OnJoinError != null) {
				OnJoinError.Invoke ();
			}
		}
	}

	//共闘支援要請戦闘開始時専用処理
	public IEnumerator ExecuteRetry(CoopHistoryModel history, int partyNumber) {
		GameCore.instance.ActiveClick (false);
		if(HelperUnitModels.Instance.SelectHelper == -1){
			BaseGameBattle.UnitManager.DeleteHelperUnit ();
		}


		//バトルの開始
		GameBattle.BattleDataRefresh ();
		GameApi api = new GameApi();
		// Uses the history's room id for the retry endpoint. Unlike Execute and ExecuteJoin, this
		// method does not change isEnableMissionClear.
		api.AddParam("scene", "battle_server/retry");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("user_token", UserModel.myUser.LoginToken);
		api.AddParam("room_id", history.id);
		api.AddParam("select_number", partyNumber);
		yield return ExecuteAndNowLoad (api);
		GameRetry.retryData = new GameRetry.CoopExecuteRetryRetryData(history, partyNumber);

		JsonObject result = CheckErrorForJson(api, GameRetry.RetryStatus.CoopExecuteRetry);
		if (result == null) {
			yield break;
		}
		yield return null;

		AnalyticsManager.Instance.SendEvent("coop_retry_battle_start", new Dictionary<string, object> { { "id", history.Coop.id } });

		GameDataModel.SetDataForUser(result);
		yield return null;

		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<Battle.QuizBattleCoopController> ().BattleStart (history.Coop, true));
	}


	public IEnumerator CoopBattleConfirm(object obj) {
		// If CheckUserStatusMax returns false, the method returns before input is disabled.
		if (!GameCore.instance.LoadC<UserController>().CheckUserStatusMax()) {
			yield break;
		}
		GameCore.instance.ActiveClick(false);

		// With a null obj no window is created, but input is still disabled and then re-enabled
		// one frame later.
		if (obj != null) {
			CoopConfirmAction.Create (GameCore.instance.Main, obj, 220);
		}
		yield return null;

		GameCore.instance.ActiveClick(true);
	}


	//挑戦回数の制限(도전 횟수 제한)
	//ここでは戦闘ログが最大数不味いか気にするだけ。
	public bool CheckLimitBattleLogCount(){
		if (!CoopHistoryModels.Instance.IsEnableBattle ()) {
			string hanametion = CustomString.Formats(Localization.Get ("Warning_CoopBattleDetail_LogMax"), MasterDefineModel.GetSameTimeCoopBattleCount());//同時に挑戦できる協力バトルは{0}件が最大件数となっております
			WarningAction.CreateSingle (Localization.Get ("CONFIRMATION"), hanametion, Localization.Get ("CLOSE"), 1000);
			return true;
		}
		return false;
	}

	// 石の購入が間に合うなら購入を促す
	public bool CheckRecoveryCpBuy()
	{
		// Example: with totalStone 3 and a recovery cost of 5, the purchase prompt is shown and
		// the method returns false. Confirming the prompt opens the coin list through
		// LoadAndList(0).
		if (UserModel.myUser.totalStone < MasterDefineModel.GetRecoveryCpStone ()) {
			WarningAction.CreateForConfirm (Localization.Get ("CONFIRMATION"), CustomString.Formats( Localization.Get ("Warning_CoopRecoveryCpDetail_NoBuy"), Localization.Get ("STONE")),
				() => {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().LoadAndList(0));
				},
				() => {
					//Nothing 
				}
			);
			return false;
		}
		return true;
	}

	//cp回復(CP別리커버리)
	public IEnumerator RecoveryCp() {
		GameCore.instance.ActiveClick (false);
		GameApi api = new GameApi();
		api.AddParam("scene", "battle_server/recovery_cp");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("user_token", UserModel.myUser.LoginToken);

		yield return ExecuteAndNowLoad (api);

		// No retryData is assigned here, so the CoopRecoveryCp status is used together with
		// whatever retry data was stored earlier.
		JsonObject result = CheckErrorForJson(api, GameRetry.RetryStatus.CoopRecoveryCp);
		if (result == null) {
			yield break;
		}

		yield return null;

		GameDataModel.SetDataForUser(result);
		yield return null;
		// The completion message shows the coop maximum CP from master data, not a value taken
		// from the response.
		WarningAction.CreateSingle (Localization.Get ("CONFIRMATION"), CustomString.Formats(Localization.Get ("Warning_CoopRecoveryCpDetail_End"),  MasterDefineModel.GetCoopMaxCp()),Localization.Get ("CLOSE"), 1000); //CPを回復しました
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// Shows the confirmation before a CP recovery and runs onRecovery only if the player confirms.
	/// The default time of int.MaxValue never falls below the warning time, so the low-time notice
	/// is added only when a caller passes the time that is left.
	/// </summary>
	public void RecoveryCpConfirm(System.Action onRecovery, int time = int.MaxValue)
	{
		// The checks run in order: first whether recovery is offered at all, then whether there
		// are enough stones. Either one stops the method without a confirmation.
		if (!MasterDefineModel.IsRecoveryCp ()) {
			WarningAction.Create ( Localization.Get ("Warning_CoopRecoveryCpTitle_None"), Localization.Get ("Warning_CoopRecoveryCpDetail_None"), 1000);//現在、協力ポイントの回復を行なっていません
			return;
		}

        if (!CheckRecoveryCpBuy ()) {
            return;
		}

		string hanametion = CustomString.Formats (Localization.Get ("Warning_CoopRecoveryCpConfirmDetail"), MasterDefineModel.GetRecoveryCpStone (), MasterDefineModel.GetCoopMaxCp ());
		//残り時間が少ないなら警告を追加する
		int warningTime = MasterDefineModel.GetCoopWarningTime();
		if (time < warningTime) {
			hanametion += Localization.Get ("Warning_CoopRecoveryCpConfirmDetail_Limit");
		}

		// When healing is no longer allowed, a maximum-reached message replaces the confirmation
		// and onRecovery is never called.
		if (UserModel.myUser.IsEnableCoopCpHeal) {
			string detal = hanametion;
			//制限があるなら
			if (!UserModel.myUser.IsCoopInfiniteCpHealCount) {
				// The heal count line is added only when the count is limited; it shows the level,
				// the maximum and the current heal count.
				detal += "\n\n" + CustomString.Formats (MasterDefineModel.GetCpHealDetal (), UserModel.myUser.level, UserModel.myUser.coopMaxCpHealCount, UserModel.myUser.CoopUserStatus.cpHealCount);
			}
			WarningAction.CreateFitConfirm (Localization.Get ("Warning_CoopRecoveryCpConfirmTitle"), detal,
				() => {
					onRecovery();
				},
				() => {
				}
			);
		} else {
			WarningAction.CreateSingle (Localization.Get ("Warning_CoopRecoveryCpConfirmTitle_Max"), CustomString.Formats( Localization.Get ("Warning_CoopRecoveryCpConfirmDetail_Max"), UserModel.myUser.coopMaxCpHealCount), Localization.Get ("CLOSE"), 
				() =>{
				}
				, 1000
			);
		}
	}

	public IEnumerator CoopInfo(CoopMasterEventModel coopEvent) {
		GameCore.instance.ActiveClick (false);

		// Opens the event info window and re-enables input one frame later.
		CoopInfoWindowAction.Create (GameCore.instance.Main, 1000, coopEvent);
		yield return null;

		GameCore.instance.ActiveClick (true);
	}

	//共闘リザルト画面を表示するためだけの処理。
	public IEnumerator AfterResult(CoopHistoryModel history) {
		GameCore.instance.ActiveClick(false);

		GameBattle.BattleDataRefresh ();
		GameApi api = new GameApi();
		api.AddParam("scene", "battle_server/result");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("user_token", UserModel.myUser.LoginToken);
		api.AddParam("room_id", history.id);
		yield return ExecuteAndNowLoad (api);
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
		GameRetry.retryData = new GameRetry.CoopAfterResultRetryData(history);
		JsonObject result = CheckErrorForJson(api, GameRetry.RetryStatus.CoopAfterResult);
		if (result == null) {
			yield break;
		}
		yield return null;

		GameDataModel.SetDataForUser(result);
		// JunctionForUser is awaited after SetDataForUser and before the result model is built
		// from the same response.
		yield return GameDataModel.JunctionForUser(result);
		CoopResultModel coopResult = new CoopResultModel (result, history);
		// history.ResultMode is passed on so that the result UI can pick its mode.
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<Battle.QuizBattleCoopController> ().ResultUI (history.ResultMode, coopResult));
	}
}
