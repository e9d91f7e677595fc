/*
 * Runs the coin shop screens as coroutines started through GameCore. Top opens the shop top scene.
 * LoadAndList checks two warning counts, fetches shop data with DataLoad and then opens the trade
 * list scene with List. Confirm opens the exchange dialog, and Execute sends one exchange request.
 * Top, DataLoad, List, Confirm and Execute block input with ActiveClick(false) while they work.
 * Server calls go through ExecuteAndNowLoad and the static CheckErrorForJson from
 * CommonController, and a reply is written into GameDataModel before any follow-up window opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using Transition;
using System.IO;

public class CoinShopController : CommonController
{

	/// <summary>
	/// トップ遷移.
	/// </summary>
	public IEnumerator Top ()
	{
		GameCore.instance.ActiveClick (false);

		// Scene遷移
		Transition.SceneLoader.LoadScene("CoinShopTop");
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();

		SoundManager.Instance.PlayBGM (GameSoundDefine.BGM_SHOP);

		// When IsFindFirstKey reports true for flag 110, the flag is set through UserController
		// and the shop tutorial is started. In that branch this method does not re-enable input
		// itself.
		if (UserFlagModels.Instance.IsFindFirstKey (110)) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UserController> ().SetUserFlag (110, true));
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController> ().FirstAccess ("tutorial_shop"));
		} else {
			GameCore.instance.ActiveClick (true);
		}
	}

	/// <summary>
	/// 商品情報読込と表示.
	/// </summary>
	public IEnumerator LoadAndList (int type = 0)
	{
		// 初回ウィンドウの抑制
		if (GameCore.instance.LoadC<ItemController>().WarningCount()) {
			// A true WarningCount ends LoadAndList here, before DataLoad sends any request. The
			// UnitController check below does the same.
			yield break;
		}

		// 初回ウィンドウの抑制
		if (GameCore.instance.LoadC<UnitController>().WarningCount()) {
			yield break;
		}

		// 商品情報読込
		var coroutineLoad = DataLoad (type);
		yield return coroutineLoad;
		// DataLoad yields -1 as its last value when the check fails and 1 once the data is
		// applied. CurrentCast reads that value, so only a positive result goes on to the list
		// scene.
		int resultLoad = (int)CustomIEnumrator.CurrentCast<int> (coroutineLoad);
		if (resultLoad <= 0) {
			yield break;
		}

		// 商品リスト
		yield return List (type);
	}

	/// <summary>
	/// 商品情報読み込み.
	/// </summary>
	public IEnumerator DataLoad (int type = 0)
	{
		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "coin_shop/data_load");
		gameApi.AddParam ("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad (gameApi);

		// サーバからのレスポンスチェック.
		JsonObject result = CheckErrorForJson (gameApi);
		if (result == null) {
			// The static check leaves IsShowWindow unset for a transport error and for error codes
			// it has no dialog for, so the generic network window fills only those cases.
			if (!gameApi.IsShowWindow) {
				string str = Localization.Get ("NET_ERROR");
				string body = Localization.Get ("Warning_NetErrorDetail_Update");
				string next = Localization.Get ("CLOSE");
				WarningAction.CreateSingle (str, body, next, 10000);
			}
			GameCore.instance.ActiveClick (true);
			yield return -1;
			yield break;
		}

		yield return null;

		// JunctionForUser runs as a separate coroutine on this component so SetDataForMaster can
		// run in the same frame. It is awaited afterwards, before input is re-enabled.
		var userCor = base.StartCoroutine(GameDataModel.JunctionForUser (result));
		GameDataModel.SetDataForMaster (result);
	
		yield return userCor;
		GameCore.instance.ActiveClick (true);
		// Success value read by LoadAndList.
		yield return 1;
	}

	/// <summary>
	/// 商品リスト表示.
	/// </summary>
	public IEnumerator List (int type = 0)
	{
		GameCore.instance.ActiveClick (false);

		// The list type reaches the trade list scene through this data pack given to LoadScene.
		CoinShopTradeListAction.CoinShopTradeListSceneDataPack dataPack = new CoinShopTradeListAction.CoinShopTradeListSceneDataPack (type);
		// Scene遷移.
		Transition.SceneLoader.LoadScene ("CoinShopTradeList", dataPack);
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		SoundManager.Instance.PlayBGM (GameSoundDefine.BGM_SHOP);

		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// 確認ダイアログ.
	/// </summary>
	public IEnumerator Confirm (MasterItemShopModel masterShop)
	{
		GameCore.instance.ActiveClick (false);

		CoinShopConfirmAction.Create (1000, masterShop);

		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// 交換.
	/// </summary>
	public IEnumerator Execute (MasterItemShopModel masterShop)
	{
		GameCore.instance.ActiveClick (false);

		yield return null;


		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "coin_shop/execute");
		gameApi.AddParam ("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam ("master_item_shop_id", masterShop.id);
		yield return ExecuteAndNowLoad (gameApi);

		// サーバからのレスポンスチェック.
		JsonObject result = CheckErrorForJson (gameApi);
		// Any failure not already shown ends with a title-back-only warning instead of the generic
		// network window DataLoad uses.
		if (result == null) {
			if (!gameApi.IsShowWindow) {
				WarningAction.CreateForTitleBackOnly (Localization.Get ("Warning_ErrorTitleBackDetail"));
			}
			GameCore.instance.ActiveClick (true);
			yield break;
		}

		yield return null;

		// The user data is applied and JunctionForUser awaited first, so the sound, dialog and
		// callback below run after the models hold the reply.
		GameDataModel.SetDataForUser (result);
		yield return GameDataModel.JunctionForUser (result);

		yield return null;
		SoundManager.Instance.PlaySE (11 , false);			// 持ち物交換音
		SoundManager.Instance.PlayUnitBattleVoice (CustomArray.GetRandom (GameSoundDefine.ItemBuyVoices));

		string titlebody = masterShop.detail + "\n" + Localization.Get ("Warning_RewardListStoneDetail_2");
		WarningAction.CreateSingle (Localization.Get ("CONFIRMATION"), titlebody, Localization.Get ("CLOSE"), 1000); 
		// The static callback fires right after the result dialog is created, without waiting for
		// it to close.
		MasterItemShopModel.callbackItemExecuteEnd.Invoke ();

		yield return null;
		GameCore.instance.ActiveClick (true);
	}

}
