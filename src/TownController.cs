/*
 * Drives the town screens: scene transitions, item sales, item detail dialogs and item
 * composition. Navigation coroutines load a scene and wait for the transition, and most of them
 * also play the town music. Confirm coroutines open a dialog and re-enable input one frame later.
 * Sales go through ItemController.ItemSell and are reported with OnItemSellExe or
 * OnItemSellListExe. Composition calls the server directly and is reported with OnItemComposeExe.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UniRx;
using UnityEngine.Events;

/// <summary>
/// TOWNへの行動を管理するコントローラ
/// </summary>
public class TownController : CommonController {
	
	//売る通知のイベント
	public UnityEvent OnItemSellExe = new UnityEvent();
	/// <summary>
	/// Fired after a successful multi-item sale in SellListExecute; OnItemSellExe covers single
	/// sales.
	/// </summary>
	public UnityEvent OnItemSellListExe = new UnityEvent();
	
	//商品購入完了後のイベント
	public UnityEvent OnItemComposeExe = new UnityEvent();
	
	/// <summary>
	/// TOWN画面へ遷移
	/// </summary>
	public IEnumerator Top() {
		GameCore.instance.ActiveClick(false);

		Transition.SceneLoader.LoadScene("TownTop", null, null, true);
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		
		SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_TOWN);
		
		// On the first visit the flag is set and the town tutorial starts, and input is not
		// re-enabled here.
		if(UserFlagModels.Instance.IsFindFirstKey(104)) {//はじめてのタウン
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().SetUserFlag(104, true));
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().FirstAccess("tutorial_town"));
		}
		else {
			GameCore.instance.ActiveClick(true);
		}
	}
	
	public IEnumerator ItemList(int townId) {
		GameCore.instance.ActiveClick(false);
		
		// The town id reaches the ComposeItemList scene through this data pack.
		var dataPack = new ComposeItemListAction.ComposeItemListSceneDataPack(townId);
		
		Transition.SceneLoader.LoadScene("ComposeItemList", dataPack, null, true);
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		
		SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_TOWN);
		
		GameCore.instance.ActiveClick(true);		
	}
	
	public IEnumerator Have() {
		GameCore.instance.ActiveClick(false);

		Transition.SceneLoader.LoadScene("ItemHavePage", null, null, true);
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		
		SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_TOWN);
		
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator Sell() {
		GameCore.instance.ActiveClick(false);

		Transition.SceneLoader.LoadScene("ItemSellPage", null, null, true);
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		
		GameCore.instance.ActiveClick(true);
	}
	

	//アイテム売却	
	public IEnumerator SellListConfirm(int totaleSell, List<UserItemModel> list) {
		
		GameCore.instance.ActiveClick(false);
		ItemSellListConfirmAction.Create(1000, totaleSell, list);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator SellExecute(UserItemModel item, int count) {
		// Sends one entry mapping the user item id to the count. A result above 0 counts as
		// success and is followed by the event, sound and dialog; otherwise nothing is shown here.
		var data = new Dictionary<int, int>(){{item.id, count}};
		var co = GameCore.instance.LoadC<ItemController>().ItemSell(data);
		yield return co;
		int result = CustomIEnumrator.CurrentCast<int>(co);
		
		if(result > 0) {
			var master = item.MasterItem;

			this.OnItemSellExe.Invoke();
			//SE 販売時
			SoundManager.Instance.PlaySE(11);			
			var description = CustomString.Formats(Localization.Get("Warninig_ItemSellConfirmDetail_End"),
				master.name, count);
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), description, Localization.Get("CLOSE"), 1000);
		}
	}
	public IEnumerator SellListExecute(List<UserItemModel> itemList) {
		
		// Each item is sold in its whole count. Dictionary.Add throws if the list holds the same
		// item id twice.
		var dic = new Dictionary<int,int>();
		foreach(var item in itemList) {
			dic.Add(item.id, item.count);
		}
		var co = GameCore.instance.LoadC<ItemController>().ItemSell(dic);
		yield return co;
		int result = CustomIEnumrator.CurrentCast<int>(co);
		
		if(result > 0) {
			this.OnItemSellListExe.Invoke();
			//SE 販売時
			SoundManager.Instance.PlaySE(11);			
			WarningAction.CreateSingle(Localization.Get("CONFIRMATION"),Localization.Get("Warninig_ItemSellConfirmDetail_EndAll"), Localization.Get("CLOSE"), 1000);		
		}
	}
	// アイテム　売却　確認
	public IEnumerator ItemSellDetailConfirm(UserItemModel item) {
		GameCore.instance.ActiveClick(false);
		ItemSellConfirmAction.Create(1000, item);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator ItemDetailConfirm(UserItemModel item) {
		GameCore.instance.ActiveClick(false);
		ItemDetailConfirmAction.Create(1205, item);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	/// <summary>
	/// Shows the same dialog for a master item, with the depth adjustable instead of fixed at 1205.
	/// </summary>
	public IEnumerator ItemDetailConfirm(MasterItemModel item, int depth = 1205) {
		GameCore.instance.ActiveClick(false);
		ItemDetailConfirmAction.Create(depth, item);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	//アイテム購入　確認
	public IEnumerator ShopConfirm(MasterComposeItemModel goods, int masterTownId) {
		GameCore.instance.ActiveClick(false);
		ItemComposeConfirmAction.Create(1000, goods, masterTownId);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator ComposeExecuteMulti(MasterComposeItemModel masterComposeItem, int count) {
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "item/compose");
		// The game key here comes from UserModel.myUser.gameKey, not from GameValue.gameKey as in
		// the other requests.
		gameApi.AddParam ("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam ("master_compose_item_id", masterComposeItem.id);
		gameApi.AddParam ("count", count);
		yield return ExecuteAndNowLoad(gameApi, true, false);
		
		// Retry data is stored before the error check, so the TownCompose retry can resend the
		// same item and count.
		GameRetry.retryData = new GameRetry.TownComposeRetryData(masterComposeItem, count);
		JsonObject result = CheckErrorForJson(gameApi,GameRetry.RetryStatus.TownCompose, 0, false, false);
		// On failure input is re-enabled, and no event or dialog is shown.
		if (result == null) {
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// JunctionForUser runs before SetDataForUser here, the reverse of the order in the party
		// organisation flow.
		yield return GameDataModel.JunctionForUser(result);
		GameDataModel.SetDataForUser(result);
		
		yield return null;
		
		// Listeners are notified before the completion dialog, which names the composed item and
		// the count.
		this.OnItemComposeExe.Invoke();	
		
		yield return null;
		var title = Localization.Get("CONFIRMATION");
		var description = CustomString.Formats(Localization.Get("Warning_ItemComposeDetail_End"), 
		                          masterComposeItem.MasterItem.name, count);
		var button = Localization.Get("CLOSE");
		WarningAction.CreateSingle(title, description, button, 1000);
		
		//SE 商品購入実行
		SoundManager.Instance.PlaySE(11);

		
		GameCore.instance.ActiveClick(true);
	}
	
}
