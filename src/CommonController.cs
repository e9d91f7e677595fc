/*
 * Base class for the screen controllers, holding the shared error windows and the helpers that run
 * a GameApi request and read its reply. ExecuteAndNowLoad toggles the loading indicator around
 * gameApi.Execute. The reply then goes through one of three checks: the instance CheckErrorForJson
 * with retry handling, the static one with fixed dialogs, or CheckOnlyForJson with no UI. Each
 * check decrypts when needed, parses through StringToJson and starts GameDataModel.EverySet before
 * looking at the status. The two error checks signal failure by returning null, and they use the
 * static GameApi.isResultError and the request's IsShowWindow to record that an error was found or
 * a window shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using Transition;

public class CommonController : MonoBehaviour
{

//--- エラー処理 ---.

	/// <summary>
	/// 致命的なエラー.
	/// </summary>
	public static void FatalError (int addDepth = 0)
	{
		// The first argument is 7100 plus addDepth, so addDepth 5 gives 7105.
		WarningBackTitleAction.Create (7100 + addDepth, string.Empty);
		GameCore.instance.ActiveClick (true);
	}


	/// <summary>
	/// リトライエラー.
	/// </summary>
	protected void RertyError (GameRetry.RetryStatus retryStatus = GameRetry.RetryStatus.None, int addDepth = 0, GameApi gameApi = null)
	{
		if(retryStatus != GameRetry.RetryStatus.None){
			// The status is stored in the static GameRetry.retryStatus before the retry window
			// opens. With RetryStatus.None the fatal title-back window is shown instead.
			GameRetry.retryStatus = retryStatus;
			string memo = string.Empty;
			RetryWindowAction.Create(7000 + addDepth, memo);
		} else {
			FatalError(addDepth);
		}
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// メンテナンスのウィンドウ表示.
	/// </summary>
	protected static void MaintenaceError (JsonApiObject json)
	{
		MaintenanceWindowAction.Create (GameCore.instance.Main, 8000, json.MaintenanceTitle, json.MaintenanceText);
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// サーバ系からのレスポンスエラーチェック.
	/// </summary>
	protected JsonObject CheckErrorForJson (GameApi gameApi, GameRetry.RetryStatus status , int addDepth = 0 , bool decrypt = false 
									, bool notBackTitle = false)
	{
		// Every null return in this method sets isResultError and IsShowWindow and re-enables
		// input, so callers can simply stop.
		if (gameApi.isError) {
			GameApi.isResultError = true;
			RertyError (status, addDepth, gameApi);
			gameApi.IsShowWindow = true;
			return null;
		}


		string restult = gameApi.result;

		// A compressed reply is decrypted with the default call. The decrypt flag only affects
		// uncompressed replies, which are decrypted with false as the second argument.
		if (gameApi.isCompressed) {
			restult = CustomString.DecryptString (restult);
		} else if(decrypt){
			restult = CustomString.DecryptString (restult,false);
		}

		Debug.Log("GameApi : Result = " + restult);

		JsonApiObject json = StringToJson(gameApi.isError, ref restult);

		// Started for every parsed reply, failures included, and not awaited.
		GameCore.instance.StartCoroutine(GameDataModel.EverySet (json));

		Debug.Log(CustomString.Formats("GameApi 2 : IsStatus = {0}, IsMaintenance = {1}, IsReload = {2}, ErrorCode ={3}",
			json.IsStatus, json.IsMaintenance, json.IsReload, json.ErrorCode));

		if (!json.IsStatus) {
			gameApi.IsShowWindow = true;

			int code = json.ErrorCode;
			// Code 2003 always gets the title-back warning. Other codes call FatalError unless
			// notBackTitle is set; then no dialog opens here, but IsShowWindow is still true.
			switch (code) {
			case 2003:
				// 重複ログイン
				WarningAction.CreateForTitleBackOnly (Localization.Get ("Warning_ErrorDuplicateLoginDetail"));
				break;
			default:
				if(!notBackTitle) FatalError (addDepth);
				break;
			}
			GameCore.instance.ActiveClick (true);
			GameApi.isResultError = true;
			return null;
		}

		if (json.IsMaintenance) { 
			MaintenaceError (json);
			GameApi.isResultError = true;
			gameApi.IsShowWindow = true;
			return null;
		}

		if (json.IsReload) {
			GameCore.instance.ActiveClick (true);
			GameApi.isResultError = true;

			gameApi.IsShowWindow = true;
			WarningAction.CreateSingle (Localization.Get ("CONFIRMATION")
				, Localization.Get ("Warning_DataUpdateDetail"), Localization.Get ("GO_TITLE")
				, () => GameCore.instance.StartCoroutine (GameCore.instance.LoadC<MainController>().Title ()), 8000 + addDepth);
			return null;
		} else {
			return json;
		}
	}

	/// <summary>
	/// サーバ系からのレスポンスエラーチェック.
	/// </summary>
	public static JsonObject CheckErrorForJson (GameApi gameApi, int addDepth = 0 , bool decrypt = false)
	{
		// A transport error shows nothing and leaves IsShowWindow unset, so the caller chooses the
		// window.
		if (gameApi.isError) {
			GameCore.instance.ActiveClick (true);
			GameApi.isResultError = true;
			return null;
		}

		string restult = gameApi.result;

		if (gameApi.isCompressed) {
			restult = CustomString.DecryptString (restult);
		} else if(decrypt){
			restult = CustomString.DecryptString (restult,false);
		}

		JsonApiObject json = StringToJson(gameApi.isError, ref restult);

		GameCore.instance.StartCoroutine(GameDataModel.EverySet (json));

		Debug.Log(CustomString.Formats("GameApi 1 : IsStatus = {0}, IsMaintenance = {1}, IsReload = {2}, ErrorCode ={3}",
			json.IsStatus, json.IsMaintenance, json.IsReload, json.ErrorCode));

		if (!json.IsStatus) {
			GameCore.instance.ActiveClick (true);
			GameApi.isResultError = true;
			int code = json.ErrorCode;
			// Only 200001 and 2003 open a window and set IsShowWindow. Any other code returns null
			// with no window.
			switch (code) {
			case 200001:
				// エラー時
				gameApi.IsShowWindow = true;
				WarningAction.CreateSingle (Localization.Get ("NET_ERROR"),
					Localization.Get ("Warning_ErrorLoginDetail"), Localization.Get ("CLOSE"), 7000);
				break;
			case 2003:
				// 重複ログイン
				gameApi.IsShowWindow = true;
				WarningAction.CreateForTitleBackOnly (Localization.Get ("Warning_ErrorDuplicateLoginDetail"));
				break;
			default:
				break;
			}
			return null;
		}

		if (json.IsMaintenance) {
			gameApi.IsShowWindow = true; 
			MaintenaceError (json);
			GameApi.isResultError = true;
			return null;
		}

		if (json.IsReload) {
			gameApi.IsShowWindow = true;
			GameCore.instance.ActiveClick (true);
			GameApi.isResultError = true;
			WarningAction.CreateSingle (Localization.Get ("CONFIRMATION")
				, Localization.Get ("Warning_DataUpdateDetail"), Localization.Get ("GO_TITLE"), () => GameCore.instance.StartCoroutine (GameCore.instance.LoadC<MainController>().Title ()), 8000 + addDepth);
			return null;
		} else if (json.IsErrorMessage) {
			gameApi.IsShowWindow = true;
			GameCore.instance.ActiveClick (true);
			GameApi.isResultError = true;
			WarningAction.CreateSingle (Localization.Get ("NET_ERROR")
				, json.ErrorMessage, Localization.Get ("CLOSE"), 7000);
			return json;
		} else {
			return json;
		}
	}

	/// <summary>
	/// サーバ系からのレスポンスチェック.
	/// </summary>
	public static JsonObject CheckOnlyForJson (GameApi gameApi , bool decrypt = false)
	{
		// Same decryption, parsing and EverySet as above, but with no window, input change or
		// flag.
		if (gameApi.isError) {
			return null;
		}

		string restult = gameApi.result;

		if (gameApi.isCompressed) {
			restult = CustomString.DecryptString (restult);
		} else if(decrypt){
			restult = CustomString.DecryptString (restult,false);
		}

		JsonApiObject json = StringToJson(gameApi.isError, ref restult);

		GameCore.instance.StartCoroutine(GameDataModel.EverySet (json));

		if (!json.IsStatus) {
			return null;
		}

		if (json.IsMaintenance) {
			return null;
		}

		if (json.IsReload) {
			return null;
		} else {
			return json;
		}
	}

	/// <summary>
	/// サーバ系からのレスポンスから結果jsonクラスを取り出す.
	/// </summary>
	public static JsonApiObject StringToJson (bool isError, ref string result)
	{
		// With isError true the text is ignored and an empty JsonApiObject is built.
		var json = !isError ? new JsonApiObject (result) : new JsonApiObject();
		
		return json;
	}

	/// <summary>
	/// GameApi専用。アクティブ付きWWW取得.
	/// </summary>
	public static IEnumerator ExecuteAndNowLoad (GameApi gameApi, bool active = true, bool hold = false)
	{
		// With hold true both calls pass the current state, leaving the indicator as it was.
		// Otherwise it is set to active before the request and turned off after it; with active
		// false it stays off throughout.
		GameCore.instance.ActiveNowLoad (hold ? GameCore.instance.IsActiveNowLoad() : active);
		
		yield return gameApi.Execute ();
		
		GameCore.instance.ActiveNowLoad (hold ? GameCore.instance.IsActiveNowLoad() : false);
	}
}
