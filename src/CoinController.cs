/*
 * Runs the shop's paid-currency flow, from loading shop data and opening the buy windows, through
 * the store purchase and server receipt check, to granting rewards and showing VIP rank-up
 * windows. A purchase moves through chained coroutines: CheckPaymentPhase checks the store code
 * and product, ExecuteStorePaymentPhase drives the external purchase, and ExecutePaymentPhase
 * sends the receipt to the server and handles the result. Each one starts the next on GameCore, so
 * the caller's coroutine ends before the purchase finishes. The phases share the GamePay
 * singleton's state (order id, payment type and id, status, receipt, signature), and GetOrderStone
 * or GetOrderPackage is what fills purchaseOrderId. Most steps block input with ActiveClick(false)
 * while they work and turn it back on when they show their result window.
 */
#define ENABLE_DEBUG_LOG
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controller coroutines for the coin shop; each public method returns an IEnumerator that is meant
/// to be run as a Unity coroutine.
/// </summary>
public class CoinController : CommonController
{
	/// <summary>Where the stone shop was opened from (LoadAndList's type, PayWindowAction's type).</summary>
	public static class OPEN_TYPE
	{
		/// <summary>From a battle: closing the shop goes back to the revive confirmation.</summary>
		public const int GACHA = 1;
	}

	/// <summary>
	/// 支払い完了イベント
	/// </summary>
	[Serializable] public class EventPayComplete : UnityEngine.Events.UnityEvent<UserStatusModel, List<GameRewardModel>, GameObject> {}
	/// <summary>
	/// Raised by ExecutePaymentPhase and ExecutePaymentForDebug once the server has answered, with
	/// the user status from before the payment, the rewards parsed from add_reward_list and the
	/// result window (or null). PaymentRankWindow takes that same status and window, so it can
	/// compare the VIP rank before and after.
	/// </summary>
	public EventPayComplete OnPayComplete = new EventPayComplete();

	/// <summary>
	/// 購入ウィンドウ
	/// </summary>
	public IEnumerator LoadAndList(int type = 0)
	{
		// DataLoad finishes by yielding -1 on error or 1 on success; after the nested coroutine
		// ends, iter.Current holds that last value.
		var iter = DataLoad (type);
		// Yielding the enumerator runs DataLoad as a nested coroutine, and this one waits until it
		// has finished.
		yield return iter;
		
		// エラー
		if( (int)iter.Current <= 0 ){
			// On a load error the window is not opened; the error handling in CheckErrorForJson is
			// left to deal with it.
			yield break;
		}
		
		// データ取得
		yield return StoneBuyWindow (type);
	}
	/// <summary>
	/// Opens the stone purchase window without loading any data, so the master and user shop data
	/// must already be current; LoadAndList loads it first and then calls this.
	/// </summary>
	public IEnumerator StoneBuyWindow(int type = 0)
	{
		// Logs the GamePay purchase state at the moment the window opens, which helps when tracing
		// an unfinished transaction.
		Debug.Log(CustomString.Formats("StoneBuyWindow : tranCount = {0}, purchaseProductId = {1}, paymentType = {2}, paymentId = {3}",
										GamePay.Instance.GetTransactionCount(),
										GamePay.Instance.purchaseProductId,
										GamePay.Instance.paymentType,
										GamePay.Instance.paymentId));
		
		GameCore.instance.ActiveClick(false);
		// Input is turned off only while the window is created; the window takes input from then
		// on.
		PayWindowAction.Create(505, type);
		GameCore.instance.ActiveClick(true);
		yield return null;
	}
	

	// ゲームデータ取得
	public IEnumerator DataAllLoad()
	{
		// On an error this coroutine yields -1 and leaves input disabled; it re-enables input only
		// on the success path.
		GameCore.instance.ActiveClick(false);
		
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "shop/get_stone_data");
		// is_full is the only difference from DataLoad's request, and this method applies only the
		// master data from the result.
		gameApi.AddParam("is_full", 1);
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return CommonController.ExecuteAndNowLoad(gameApi);	
		
		var result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.None);
		if(result == null){
			// -1 and 1 are the results callers read from iter.Current, the same convention
			// DataLoad uses.
			yield return -1;
			yield break;
		}
		
		GameDataModel.SetDataForMaster(result);
		GameCore.instance.ActiveClick(true);
		yield return 1;
	}
	/// <summary>
	/// Loads the stone shop data and applies both master and user data; type is saved in the retry
	/// data so that a retried load can reopen the same kind of window.
	/// </summary>
	public IEnumerator DataLoad(int type)
	{
		GameCore.instance.ActiveClick(false);
		
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "shop/get_stone_data");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return CommonController.ExecuteAndNowLoad(gameApi);	
		
		// リトライデータ取得
		GameRetry.retryData = new GameRetry.TypeRetryData(type);
		
		var result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.CoinDataLoad);
		if(result == null){
			yield return -1;
			yield break;
		}
		
		GameDataModel.SetDataForMaster(result);
		// A frame passes between applying the master data and the user data, which spreads the
		// work over two frames.
		yield return null;
		GameDataModel.SetDataForUser(result);
		GameCore.instance.ActiveClick(true);
		yield return 1;
	}

	// Bonus画面用データ取得
	public IEnumerator VipBounsDataLoad(int goodsId, int type)
	{
		GameCore.instance.ActiveClick(false);
		
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "shop/get_bonus_data");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("bonus_id", goodsId);
		yield return CommonController.ExecuteAndNowLoad(gameApi);	
		
		// リトライデータ取得
		GameRetry.retryData = new GameRetry.TypeRetryData(type);
		
		// The CoinDataLoad retry status is reused here, so a retry goes through the same retry
		// path as DataLoad.
		var result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.CoinDataLoad);
		if(result == null){
			yield return -1;
			yield break;
		}
		
		GameDataModel.SetDataForMaster(result);
		yield return null;
		GameDataModel.SetDataForUser(result);
		GameCore.instance.ActiveClick(true);
		yield return 1;
	}

	/// <summary>
	/// なげなわ用ストーン購入権済み
	/// </summary>
	/// <param name="masterStone"></param>
	/// <returns></returns>
	public IEnumerator ExecuteStonePaymentConfirm(MasterStoneModel masterStone, int paymentType, Action<int, string> closecb = null)
	{
		// Opens the purchase confirmation window for a stone one frame later, with input blocked
		// only while the window is being created.
		GameCore.instance.ActiveClick(false);

		yield return null;
		// closecb is handed to the window, which passes it on along the purchase chain.
		PayConfirmWindowAction.Create(2000, masterStone, paymentType, closecb);

		GameCore.instance.ActiveClick(true);
	}
	/// <summary>
	/// ストア支払い フェーズ開始
	/// </summary>
	public IEnumerator CheckPaymentPhase(int type, int id, Action<int, string> closecb = null)
	{
		// Input stays disabled when this succeeds; ExecuteStorePaymentPhase, started at the end,
		// turns it back on.
		GameCore.instance.ActiveClick(false);

		// 支払い開始
		GamePay.Instance.Begin();
		
		// 支払いコード取得
		if(GetStorePaymentCode(type, id) == string.Empty){
			GameObject window = WarningAction.Create(
				Localization.Get("Warning_CoinBillingTitle_Error"),
				Localization.Get("Warning_CoinBillingDetail_Error1"),
				10000);
			// Each failure calls closecb through the warning window with its own code: -1 for a
			// missing store code, -2 when the store has no product.
			window.GetComponent<WarningAction>().SetCloseCbData(new CloseCbData(closecb, -1, "StoreCodeIsEmpty"));

			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// プロダクト完了まで待機
		while(GamePay.Instance.isProductLoad){
			yield return null;
		}
		
		// ストアからの取得チェック
		if(!GamePay.Instance.isProduct){
			GameObject window = WarningAction.Create(
				Localization.Get("Warning_CoinBillingTitle_Error"),
				Localization.Get("Warning_CoinBillingDetail_Error2"),
				10000);
			window.GetComponent<WarningAction>().SetCloseCbData(new CloseCbData(closecb, -2, "NotIsProduct"));
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// The store phase runs as its own coroutine on GameCore, so a caller waiting on this
		// coroutine resumes as soon as the purchase has started.
		GameCore.instance.StartCoroutine(ExecuteStorePaymentPhase(type, id, closecb));
	}
	/// <summary>
	/// ストア支払い フェーズ実行
	/// </summary>
	public IEnumerator ExecuteStorePaymentPhase(int type, int id, Action<int, string> closecb = null)
	{
		// Starts the store purchase for the product and waits for the store result. On success it
		// hands over to ExecutePaymentPhase in mode 1; otherwise it shows an error window and
		// calls closecb with a negative code.
		GameCore.instance.ActiveClick(false);
		
		// リセット
		GamePay.Instance.Reset(false);
		GamePay.Instance.paymentType = type;
		GamePay.Instance.paymentId = id;
		// Looks up the store code again because this phase can be started on its own; the code
		// goes to GamePay's purchase.
		GamePay.Instance.ExecutePurchase(GetStorePaymentCode(type, id));
		MasterStoneModel masterStone = MasterStoneModels.Instance.Find(x => x.id == id);



		// android

		var json = new NEJSONObject();
		json.put("product_id", id);
		json.put("transaction_id", GamePay.Instance.purchaseOrderId);
		json.put("account_id", UserModel.myUser.userId);
		json.put("country", "");
		json.put("gamekey", UserModel.myUser.gameKey);
		json.put("device", SystemInfo.deviceName);
		json.put("platform", "android");
		json.put("os_type", GameDefine.OSId.ToString());
		json.put("payment_type", type.ToString());

		string cbi = Common.Base64.EncodeBase64(json.toString());
		Debug.LogError("untiy -> pay cbi = " + cbi);
		
		Zenvalor.LANLAVEX_Mgr.SetSandBox(false);
		

		// The callback turns the external result into GamePay's status: 0 marks the pay as
		// successful and any other value marks it as failed. The loop below waits for that status
		// to change.
		Zenvalor.LANLAVEX_Mgr.ShowPurchase((hasError) => {
			if (hasError == 0) {
				GamePay.Instance.onSuccessPay();
			} else {
				GamePay.Instance.onFailedPay();
			}
		}, id.ToString(), cbi, UserModel.myUser.PayUrl, GamePay.Instance.purchaseOrderId);
		
		
		// ログの送信
		GameCore.instance.StartCoroutine(SendLogPaymentData(id, type));
		
		// Waits as long as GamePay still reports ExecuteForPurchase; the callback above is what
		// moves the status on.
		while(GamePay.Instance.paymentStatus == GamePay.Status.ExecuteForPurchase){
			yield return null;
		}
		
		// ログの送信
		GameCore.instance.StartCoroutine(SendLogPaymentData());
		
		// タイムアウト
		if(GamePay.Instance.paymentStatus == GamePay.Status.FailedForPurchase){
			GameObject window = WarningAction.Create(
				Localization.Get("Warning_CoinBillingTitle_Error"),
				Localization.Get("Warning_CoinBillingDetail_Error5"),
				10000);
			window.GetComponent<WarningAction>().SetCloseCbData(new CloseCbData(closecb, -1, "FailedForPurchase"));
			
			// A failed purchase resets GamePay with true, unlike the reset at the start of this
			// phase.
			GamePay.Instance.Reset(true);
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// 課金処理フェーズへ
		if(GamePay.Instance.paymentStatus == GamePay.Status.SuccessForPurchase){
			// Mode 1 marks the receipt check that follows a live store purchase; RetryPaymentPhase
			// uses mode 2, and the default mode is 0.
			GameCore.instance.StartCoroutine(ExecutePaymentPhase(type, id, false, 1, closecb));
			yield break;
		}
		else{
			// 課金状態が不正
			GameObject window = WarningAction.Create(
				Localization.Get("Warning_CoinBillingTitle_Error"),
				Localization.Get("Warning_CoinBillingDetail_Error6"),
				10000);
			// Any status other than success or failure is treated as invalid and reported to
			// closecb as -2.
			window.GetComponent<WarningAction>().SetCloseCbData(new CloseCbData(closecb, -2, "PaymentStatusInvalid"));
		}

		GameCore.instance.ActiveClick(true);
		yield break;
	}
	/// <summary>
	/// ストア支払い 最終フェーズ
	/// </summary>
	public IEnumerator ExecutePaymentPhase(int type, int id, bool isRestore = false, int mode = 0, Action<int, string> closecb = null)
	{
		GameCore.instance.ActiveClick(false);
		GameCore.instance.ActiveNowLoad(true,
				Localization.Get("Warning_CoinBillingResult_Waiting")
				);
		
		// リトライ回数
		int leftTimes = 10;
		
		// The status from before the payment is kept for OnPayComplete, so listeners can compare
		// VIP ranks before and after.
		var prevUserStatus = UserModel.myUser.UserStatus;
		
		JsonObject result;
		string receipt;
		string signature;
		
		// リトライ処理
		while(true){
			leftTimes--;
			
			GameApi gameApi = new GameApi();
			// Receipt and signature are read again on each attempt, so any change GamePay makes
			// between retries is picked up.
			receipt = GamePay.Instance.purchaseReceipt;
			signature = GamePay.Instance.purchaseSignature;
			gameApi.AddParam("scene", "shop/payment");
			gameApi.AddParam("game_key", GameValue.gameKey);
			gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
			gameApi.AddParam("receipt", WWW.EscapeURL(receipt));
			gameApi.AddParam("signature", WWW.EscapeURL(signature));
			gameApi.AddParam("payment_type", type);
			gameApi.AddParam("payment_id", id);
			gameApi.AddParam("os_type", GameDefine.OSId);
			gameApi.AddParam("order_id", GamePay.Instance.purchaseOrderId);
			gameApi.AddParam("mode", mode);
			
			Debug.Log(CustomString.Formats("ExecutePaymentPhase GameApiCall : leftTimes = {0}, game_key = {1}, payment_type = {2}, payment_id = {3}, os_type = {4}, order_id = {5}, mode = {6}, receipt = {7}, signature = {8}",
											leftTimes,
											GameValue.gameKey,
											type,
											id,
											GameDefine.OSId,
											GamePay.Instance.purchaseOrderId,
											mode,
											receipt,
											signature));
			
			yield return CommonController.ExecuteAndNowLoad(gameApi);
			
			// リトライデータ取得
			GameRetry.retryData = new GameRetry.ExecutePaymentRetryData(type, id);
			
			result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.CoinExecutePaymentPhase, 3500, false, (leftTimes > 0));
			if(result != null){
				break;
			}
			
			//**************************************************
			// リトライ開始
			Debug.Log("ExecutePaymentPhase PayFail : result == null");
			
			// To read error_code, the raw response is decrypted if it came compressed and then
			// parsed again.
			var rststr = gameApi.result;
			if(gameApi.isCompressed){
				rststr = CustomString.DecryptString(rststr);
			}
			
			var rst = CommonController.StringToJson(gameApi.isError, ref rststr);
			Debug.Log(CustomString.Formats("ExecutePaymentPhase PayFail : error_code = {0}", rst.GetInt("error_code")));
			
			// Only error 406 is retried, after a 2 second wait. Any other error, or a 406 with no
			// attempts left, hides the loader and ends here without calling closecb.
			if(rst.GetInt("error_code") == 406){
				
				Debug.Log(CustomString.Formats("ExecutePaymentPhase PayFail : leftTimes = {0}", leftTimes));
				
				if(leftTimes > 0){
					yield return new WaitForSeconds(2f);
					continue;
				}
			}
			
			GameCore.instance.ActiveNowLoad(false);
			GameCore.instance.ActiveClick(true);
			yield break;
			// リトライ終了
			//**************************************************
		}
		
		Debug.Log("ExecutePaymentPhase PayReceived");
		
		yield return null;
		
		#region 広告用課金チェック
		// The package's user state is captured before the user data is updated, so the
		// advance-payment text below depends on the state from before the purchase.
		UserPackageModel prevUserPackage = null;
		if(type == (int)PayWindowAction.PaymentType.Package)
		{
			MasterPackageModel _package = MasterPackageModels.Instance.Find(x => x.id == id);
			if(_package != null){
				prevUserPackage = _package.UserPackage;
			}
		}
		#endregion
		
		yield return GameDataModel.JunctionForUser(result);
		GameDataModel.SetDataForUser(result);
		
		#region アイテム付与
		// Each entry in add_reward_list becomes a GameRewardModel from its reward_type, reward_id
		// and reward_value; with an empty or missing list, an empty list is passed on.
		var addRewardList = result.GetList("add_reward_list");
		var rewardList = new List<GameRewardModel>();
		if(!CustomList.IsEmpty(addRewardList)){
			foreach(var addReward in addRewardList){
				var json = new JsonObject(addReward);
				
				var gameReward = new GameRewardModel(
					json.GetInt("reward_type"),
					json.GetInt("reward_id"),
					json.GetInt("reward_value"),
					0
				);
				
				rewardList.Add(gameReward);
			}
		}
		#endregion

		GameObject windowObj = null;
		string addMassage = result.GetString("message");

		Debug.Log(CustomString.Formats("ExecutePaymentPhase PayCheck : payment_status = {0}, type = {1}, id = {2}",
				result.GetInt("payment_status"),
				type,
				id));
		
		// 支払い完了
		if(result.GetInt("payment_status") == 0){
			// The purchase is consumed only after the server has confirmed it, and the loop waits
			// while GamePay reports ExecuteForConsume.
			GamePay.Instance.ExecuteConsume();
			
			while(GamePay.Instance.paymentStatus == GamePay.Status.ExecuteForConsume){
				yield return null;
			}
			
			int closeCbRet = 1;
			// When either value is 0 (as in a restore where they are unknown), the server's
			// payment_id and payment_type are used in their place.
			if(type == 0 || id == 0){
				id = result.GetInt("payment_id");
				type = result.GetInt("payment_type");
			}

			if(type == (int)PayWindowAction.PaymentType.Stone || type == (int)PayWindowAction.PaymentType.SubStone){

				var masterStone = MasterStoneModels.Instance.Find(x => x.id == id);

				// The item window takes closecb. Setting the local closecb to null stops it from
				// also being called at the end of this method; if no window is created, closecb is
				// called here with 99.
				var windowAction = ItemGetWindowAction.Create(2000, masterStone,closecb);
				if(windowAction != null){
					windowObj = windowAction.gameObject;
					closecb = null;
				}
				else {
					closeCbRet = 99;
				}

				// 課金額計測
				if(masterStone != null){
					// Purchase tracking uses the master price, and it is skipped with an error
					// event when no stone row matches the id.
					Track.Payment(masterStone.sell, "JPY");
					AnalyticsManager.Instance.SendTransction(masterStone.storeCode, (decimal)masterStone.sell, receipt, signature);
				}
				else {
					AnalyticsManager.Instance.SendEvent("error_master_stone_null");
				}
			}
			else if(type == (int)PayWindowAction.PaymentType.Package){
				
				// 課金額計測
				var masterPackage = MasterPackageModels.Instance.Find(x => x.id == id);
				if(masterPackage != null){
					Track.Payment(masterPackage.sell, "JPY");
					AnalyticsManager.Instance.SendTransction(masterPackage.storeCode, (decimal)masterPackage.sell, receipt, signature);
					
					string pakageMassage = CustomString.Formats(Localization.Get("Warning_CoinPayDetail_End"), masterPackage.name, masterPackage.paymentStone);
					
					#region 広告用課金の案内を追加
					// 支払い前に取得していたユーザーパッケージ情報
					if(prevUserPackage != null
					&& prevUserPackage.IsEnableBuyAfterBuy()
					&& prevUserPackage.IsReceiveDate){
						// The advance-payment reward text is added only when the package, before
						// the purchase, allowed buying again after a purchase and was within its
						// receive date.
						pakageMassage += masterPackage.AdvancePaymentRewardText("\n");
					}
					pakageMassage += Localization.Get("Warning_CoinPayDetail_Item");
					#endregion
					
					windowObj = WarningAction.CreateFitSingle(
						Localization.Get("Warning_CoinPayTitle"),
						pakageMassage + addMassage,
						Localization.Get("CLOSE"),
						delegate () { },
						2000)
					;
				}
				else {
					AnalyticsManager.Instance.SendEvent("error_master_package_null");
				}

				
			}

			// Resets GamePay before OnPayComplete is raised and before closecb is called with 1,
			// or 99 when no item window appeared.
			GamePay.Instance.Reset(true);
			OnPayComplete.Invoke(prevUserStatus, rewardList, windowObj);
			
			GameCore.instance.ActiveNowLoad(false);
			GameCore.instance.ActiveClick(true);
			
			if(closecb != null){
				closecb(closeCbRet, "SuccessForPurchase");
			}
			yield break;
		}

		if(result.GetInt("payment_status") == 1) {
			var window = WarningAction.Create(
				Localization.Get("Warning_CoinBillingTitle_Error3"),
				addMassage,
				10000);
			// The server's message is both the body of the window and the message passed to
			// closecb with -11.
			window.GetComponent<WarningAction>().SetCloseCbData(new CloseCbData(closecb, -11, addMassage));

			GamePay.Instance.Reset(true);
			OnPayComplete.Invoke(prevUserStatus, rewardList, windowObj);
			
			GameCore.instance.ActiveNowLoad(false);
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		// その他
		{
			var window = WarningAction.Create(
				Localization.Get("Warning_CoinBillingTitle_Error"),
				Localization.Get("Warning_CoinBillingTitle_Error3") + addMassage,
				10000);
			// Any other payment_status is reported to closecb as -12 "ShopPaymentFail".
			window.GetComponent<WarningAction>().SetCloseCbData(new CloseCbData(closecb, -12, "ShopPaymentFail"));

		}
		
		GameCore.instance.ActiveNowLoad(false);
		GameCore.instance.ActiveClick(true);
		yield break;
	}
	/// <summary>
	/// 課金デバッグ用送信
	/// </summary>
	public IEnumerator SendLogPaymentData(int id, int type)
	{
		// リリース時は
		if(MasterDefineModel.GetPaymentDebugMode() != 1
		&& MasterDefineModel.GetPaymentDebugMode() != 2){
			yield break;
		}
		
		// Built with GameApi(false), unlike the shop calls, and run with Execute, so it does not
		// go through ExecuteAndNowLoad's loading display.
		GameApi gameApi = new GameApi(false);
		gameApi.AddParam("scene", "kpi/app_log");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("code", 101);
		var sendDic = new Dictionary<string, string>{
			{"payment_type", type.ToString()},
			{"payment_id", id.ToString()},
			{"os_type", GameDefine.OSId.ToString()},
		};
		var sendData = JsonObject.JsonEncode(sendDic);
		gameApi.AddParam("content", sendData);
		yield return gameApi.Execute();
	}
	/// <summary>
	/// Sends debug log 102 from GamePay's current state, including status and receipt; it runs only
	/// when the debug mode is 2.
	/// </summary>
	public IEnumerator SendLogPaymentData()
	{
		// リリース時は
		if(MasterDefineModel.GetPaymentDebugMode() != 2){
			yield break;
		}
		
		GameApi gameApi = new GameApi(false);
		gameApi.AddParam("scene", "kpi/app_log");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("code", 102);
		var sendDic = new Dictionary<string, string>{
			{"payment_type", GamePay.Instance.paymentType.ToString()},
			{"payment_id", GamePay.Instance.paymentId.ToString()},
			{"payment_status", GamePay.Instance.paymentStatus.ToString()},
			{"receipt", WWW.EscapeURL(GamePay.Instance.purchaseReceipt)},
			{"os_type", GameDefine.OSId.ToString()},
		};
		var sendData = JsonObject.JsonEncode(sendDic);
		gameApi.AddParam("content", sendData);
		yield return gameApi.Execute();
	}

	/// <summary>
	/// Debug payment: it skips the store, sends the payment with debug set to 1 and no receipt, and
	/// then applies the result and shows the same reward windows as ExecutePaymentPhase without
	/// consuming a purchase.
	/// </summary>
	public IEnumerator ExecutePaymentForDebug(int type, int id, Action<int, string> closecb = null)
	{
		GameCore.instance.ActiveClick(false);
		GameCore.instance.ActiveNowLoad(true,
				Localization.Get("Warning_CoinBillingResult_Waiting")
				);
		
		// ログの送信
		GameCore.instance.StartCoroutine(SendLogPaymentData(id, type));
		
		var prevUserStatus = UserModel.myUser.UserStatus;
		
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "shop/payment");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("payment_type", type);
		gameApi.AddParam("payment_id", id);
		gameApi.AddParam("order_id", GamePay.Instance.purchaseOrderId);
		gameApi.AddParam("os_type", GameDefine.OSId);
		gameApi.AddParam("debug", 1);
		yield return CommonController.ExecuteAndNowLoad(gameApi);
		
		// ログの送信
		GameCore.instance.StartCoroutine(SendLogPaymentData());
		
		var result = CheckErrorForJson(gameApi);
		if(result == null){
			// When CheckErrorForJson has shown no window, only the back-to-title warning appears.
			// Otherwise closecb gets -1 "PaymentResultIsNull".
			if(!gameApi.IsShowWindow){
				WarningAction.CreateForTitleBackOnly(
					Localization.Get("Warning_ErrorTitleBackDetail"));
			}
			else {
				if(closecb != null){
					closecb(-1, "PaymentResultIsNull");
				}
			}
			
			GameCore.instance.ActiveNowLoad(false);
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		#region 広告用課金チェック
		UserPackageModel prevUserPackage = null;
		if(type == (int)PayWindowAction.PaymentType.Package)
		{
			MasterPackageModel _package = MasterPackageModels.Instance.Find(x => x.id == id);
			if(_package != null){
				prevUserPackage = _package.UserPackage;
			}
		}
		#endregion
		
		yield return GameDataModel.JunctionForUser(result);
		GameDataModel.SetDataForUser(result);
		yield return null;

		SoundManager.Instance.PlaySE(11);

		#region アイテム付与
		var addRewardList = result.GetList("add_reward_list");
		var rewardList = new List<GameRewardModel>();
		if(!CustomList.IsEmpty(addRewardList)){
			foreach(var addReward in addRewardList){
				var json = new JsonObject(addReward);
				
				var gameReward = new GameRewardModel(
					json.GetInt("reward_type"),
					json.GetInt("reward_id"),
					json.GetInt("reward_value"),
					0
				);
				
				rewardList.Add(gameReward);
			}
		}
		#endregion

		GameObject windowObj = null;
		string addMassage = result.GetString("message");

		int closeCbRet = 1;
		// Unlike the real phase, a missing stone row here also sets closeCbRet to 99, since the
		// item window cannot be created without it.
		if(type == (int)PayWindowAction.PaymentType.Stone || type == (int)PayWindowAction.PaymentType.SubStone){
			
			var masterStone = MasterStoneModels.Instance.Find(x => x.id == id);
			if(masterStone != null){
				var windowAction = ItemGetWindowAction.Create(2000, masterStone, closecb);
				if(windowAction != null){
					windowObj = windowAction.gameObject;
					closecb = null;
				}
				else {
					closeCbRet = 99;
				}
			}
			else {
				closeCbRet = 99;
			}
		}
		else if(type == (int)PayWindowAction.PaymentType.Package){
			MasterPackageModel masterPackage = MasterPackageModels.Instance.Find(x => x.id == id);
			if(masterPackage != null){
				string pakageMassage = CustomString.Formats(Localization.Get("Warning_CoinPayDetail_End"), masterPackage.name, masterPackage.paymentStone);
				
				#region 広告用課金の案内を追加
				// 支払い前に取得していたユーザーパッケージ情報
				if(prevUserPackage != null
				&& prevUserPackage.IsEnableBuyAfterBuy()
				&& prevUserPackage.IsReceiveDate){
					pakageMassage += masterPackage.AdvancePaymentRewardText("\n");
				}
				pakageMassage += Localization.Get("Warning_CoinPayDetail_Item");
				#endregion
				
				windowObj = WarningAction.CreateFitSingle(
					Localization.Get("Warning_CoinPayTitle"),
					pakageMassage + addMassage,
					
					Localization.Get("CLOSE"),
					delegate () { return; },
					2000
				);
			}
		}

		// Unlike ExecutePaymentPhase, GamePay is not reset here.
		OnPayComplete.Invoke(prevUserStatus, rewardList, windowObj);
		
		GameCore.instance.ActiveNowLoad(false);
		GameCore.instance.ActiveClick(true);
			
		if(closecb != null){
			closecb(closeCbRet, "PaymentSucc");
		}
	}

	/// <summary>
	/// ストア支払い フェーズ開始
	/// </summary>
	public IEnumerator RetryPaymentPhase(int type, int id)
	{
		Debug.Log(CustomString.Formats("RetryPaymentPhase : type = {0}, id = {1}", type, id));

		// 課金処理フェーズへ
		GameCore.instance.StartCoroutine(ExecutePaymentPhase(type, id, true, 2));
		
		yield break;
	}
	
	/// <summary>
	/// ストア購入時のオーダー番号取得（ストーン購入）
	/// </summary>
	public IEnumerator GetOrderStone(MasterStoneModel _msm, int paymentType, Action _succcb, Action _failcb = null)
	{
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "shop/generateOrder");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		// The stone id is sent both as productId and as payment_id.
		gameApi.AddParam("productId", _msm.id);
		gameApi.AddParam("payment_id", _msm.id);
		gameApi.AddParam("os_type", GameDefine.OSId);
		gameApi.AddParam("payment_type", paymentType);
		yield return CommonController.ExecuteAndNowLoad(gameApi);
		
		// リトライデータ取得
		var result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.ShopGetOrder);

		if(result == null){
			GameCore.instance.ActiveClick(true);

			if(_failcb != null)
				_failcb();

			yield break;
		}
		
		// The order id arrives as an integer and is stored as a string.
		GamePay.Instance.purchaseOrderId = result.GetInt("order_id").ToString();
		
		Debug.Log(CustomString.Formats("GetOrderStone.generateOrder : purchaseOrderId = {0}, paymentType = {1}", GamePay.Instance.purchaseOrderId, paymentType));


		GameCore.instance.ActiveClick(true);

		if(_succcb!=null)
			_succcb();

	}

	/// <summary>
	/// ストア購入時のオーダー番号取得（パッケージ購入）
	/// </summary>
	public IEnumerator GetOrderPackage(MasterPackageModel _msm, Action _cb)
	{
		GameCore.instance.ActiveClick(false);
		
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "shop/generateOrder");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("productId", _msm.id);
		gameApi.AddParam("payment_id", _msm.id);
		gameApi.AddParam("os_type", GameDefine.OSId);
		gameApi.AddParam("payment_type", (int)PayWindowAction.PaymentType.Package);
		yield return CommonController.ExecuteAndNowLoad(gameApi);
		
		// リトライデータ取得
		var result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.ShopGetOrder);
		if(result == null){
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		GamePay.Instance.purchaseOrderId = result.GetInt("order_id").ToString();
		
		Debug.Log("GetOrderPackage.generateOrder : purchaseOrderId = " + GamePay.Instance.purchaseOrderId);
		
		GameCore.instance.ActiveClick(true);
		
		if(_cb!=null)
			_cb();

	}
	/// <summary>
	/// シリアルコード検索（ストア用）
	/// </summary>
	public static string GetStorePaymentCode(int type, int id)
	{
		var purchaseProductId = string.Empty;
		if(type == (int)PayWindowAction.PaymentType.Stone
		|| type == (int)PayWindowAction.PaymentType.SubStone){
			
			var masterStone = MasterStoneModels.Instance.Find(x => x.id == id);
			if(masterStone != null){
				purchaseProductId = masterStone.storeCode;
			}
		}
		else if(type == (int)PayWindowAction.PaymentType.Package){
			
			var masterPackage = MasterPackageModels.Instance.Find(x => x.id == id);
			if(masterPackage != null){
				purchaseProductId = masterPackage.storeCode;
			}
		}
		return purchaseProductId;
	}

	/// <summary>
	/// パッケージ情報取得
	/// </summary>
	public IEnumerator GetPackageData(bool click = false)
	{
		if(!click){
			GameCore.instance.ActiveClick(false);
		}
		
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "shop/get_package_data");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return CommonController.ExecuteAndNowLoad(gameApi, !click);
		
		var result = CheckErrorForJson(gameApi);
		if(result == null){
			// Input is re-enabled on error even when click is true.
			GameCore.instance.ActiveClick(true);
			
			// A network error window is shown only when CheckErrorForJson has not already shown
			// one.
			if(!gameApi.IsShowWindow){
				WarningAction.CreateSingle(
					Localization.Get("NET_ERROR"),
					Localization.Get("Warning_NetErrorDetail_Update"),
					Localization.Get("CLOSE"), 10000);
			}
			
			yield return -1;
			yield break;
		}
		
		yield return null;
		GameDataModel.SetDataForMaster(result);
		yield return null;
		GameDataModel.SetDataForUser(result);
		yield return null;
		
		if(!click){
			GameCore.instance.ActiveClick(true);
		}
		
		yield return 1;
	}
	/// <summary>
	/// パッケージ受取処理
	/// </summary>
	public IEnumerator ReceivePackageReward()
	{
		GameCore.instance.ActiveClick(false);
		
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "shop/receive_package_reward");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return CommonController.ExecuteAndNowLoad(gameApi);
		
		var result = CheckErrorForJson(gameApi);
		if(result == null){
			GameCore.instance.ActiveClick(true);
			
			if(!gameApi.IsShowWindow){
				WarningAction.CreateSingle(
					Localization.Get("NET_ERROR"),
					Localization.Get("Warning_NetErrorDetail_2"),
					Localization.Get("CLOSE"), 10000);
			}
			
			yield break;
		}
		
		// The receivable packages are collected before the user data is updated, since the update
		// can change which packages pass IsReceiveDaily.
		var receiveList = UserPackageModels.Instance.FindAll(x => x.IsReceiveDaily());
		
		yield return GameDataModel.JunctionForUser(result);
		GameDataModel.SetDataForUser(result);
		yield return null;
		
		#region ウィンドウ
		var addRewardList = result.GetList("add_reward_list");
		var iconAction = string.Empty;
		if(!CustomList.IsEmpty(addRewardList)){
			foreach(var addReward in addRewardList){
				var json = new JsonObject(addReward);
				
				var gameReward = new GameRewardModel(
					json.GetInt("reward_type"),
					json.GetInt("reward_id"),
					json.GetInt("reward_value"),
					0
				);
				
				// Each reward name is followed by a newline, and the result goes into the format
				// argument of the reward message.
				iconAction += CustomString.Formats("{0}\n", gameReward.DisplayName);
			}
		}
		WarningAction.CreateFitSingle(
			Localization.Get("Warning_PackageRewardTitle"),
			CustomString.Formats(Localization.Get("Warning_PackageRewardDetail"), iconAction),
			
			Localization.Get("CLOSE"),
			delegate(){ return; },
			220
		);
		#endregion
		
		#region 通知
		if(UserPackageModels.Instance.IsNextNortice(XDate.NowDate.AddDays(1))){
			// 24 * 60 * 60 = 86400 seconds, so the reminder is set one day ahead, when a package
			// can still be received tomorrow.
			var addSec = 24 * 60 * 60;
			SingletonMonoBehaviour<GameManager>.Instance.SetPackageNotification(addSec);
		}
		#endregion
		
		// 受取完了送信
		foreach(UserPackageModel userPackage in receiveList){
			AnalyticsManager.Instance.SendEvent("receive_package", new Dictionary<string, object>{
				{"days", userPackage.CalcNextReceiveDay()},
			});
		}
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// パッケージ購入ウィンドウ
	/// </summary>
	public IEnumerator ShowPackageWindow(bool isReview = false)
	{
		GameCore.instance.ActiveClick(false);
		
		Debug.Log(GamePay.Instance.purchaseProductId);
		
		var iter = GetPackageData();
		yield return iter;
		// GetPackageData yields 1 on success, which iter.Current holds once it has finished.
		if((int)iter.Current > 0){
			
			bool isEmpty = CustomList.IsEmpty(MasterPackageModels.Instance.ShowList());
			
			var tranCount = GamePay.Instance.GetTransactionCount();
			
			Debug.Log("ShowPackageWindow:" + tranCount);
			
			if(isEmpty){
				// 情報なしウィンドウ
				WarningAction.CreateSingle(
					Localization.Get("CONFIRMATION"),
					Localization.Get("Warning_PackageDetail_Empty"),
					Localization.Get("CLOSE"),
					1000
				);
			}
			else {
				CoinShopPackageWindow.Create(1000, isReview);
			}
		}
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// VIPランクアップ
	/// </summary>
	public IEnumerator PaymentRankWindow(UserStatusModel prev, GameObject windowObj = null)
	{
		if(prev == null){
			yield break;
		}
		
		yield return null;
		
		// ウィンドウの完了待機
		while(windowObj != null){
			yield return null;
		}
		
		// ウィンドウの完了待機
		while(GameCore.instance.GetMainChildCount() > 2){
			yield return null;
		}
		
		var prevNowBonus = prev.GetNowPaymentBonus;
		while(prevNowBonus != UserModel.myUser.GetNowPaymentBonus)
		{
			var nextBonus = prevNowBonus.FindNextPaymentBonus;
			
			// VIPランクアップ
			var rankText = CustomString.Formats(Localization.Get("Warning_VipRankupDetail"), nextBonus.name);
			
			var rewardList = nextBonus.rewardList;
			if(!CustomList.IsEmpty(rewardList)){
				rankText += Localization.Get("Warning_VipRankupDetail_Bonus1");
				foreach(var reward in rewardList){
					rankText += CustomString.Formats("[FFFF00]{0}[-]\n", reward.DisplayName);
				}
				rankText += Localization.Get("Warning_VipRankupDetail_Bonus2");
			}
			
			var iter = CoinShopPaymentBonusRankupWindowAction.Create(rankText, 6500);
			// Waits until the rank-up window reference compares equal to null before moving to the
			// next tier.
			while(iter != null){
				yield return null;
			}
			
			// 課金中の変更のみ
			if(prevNowBonus.loginStone != nextBonus.loginStone){

				var rankText2 = CustomString.Formats(Localization.Get("Warning_VipDailyDetail"), nextBonus.loginStone);
				var window = WarningAction.CreateSingle(
					Localization.Get("Warning_VipDailyTitle"),
					rankText2,
					Localization.Get("CLOSE"),
					6500);
				
				while(window != null){
					yield return null;
				}
			}
			
			// Moves one tier at a time until the previous tier equals the user's current bonus
			// tier.
			prevNowBonus = prevNowBonus.FindNextPaymentBonus;
		}
	}

	/// <summary>
	/// 支払い金額ボーナスウィンドウ
	/// </summary>
	public IEnumerator PaymentBonusWindow()
	{
		// Opens the payment bonus window, with input blocked for one frame while it is created.
		GameCore.instance.ActiveClick(false);
		
		CoinShopPaymentBonusWindowAction.Create(1000);
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
}
