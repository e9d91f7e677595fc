/*
 * Wraps item server calls: a capacity check that warns and routes the player to the town top
 * screen, using an item, and selling items. Both requests block input, post the scene, game key
 * and login token, and apply the returned user data through GameDataModel before restoring input.
 * ItemSell reports its outcome as its last yielded value: -1 for empty input or failure, 1 for
 * success.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ItemController : CommonController
{
	/// <summary>
	/// Returns the over-capacity flag so callers can stop; when it is true, a warning opens whose
	/// callback starts TownController.Top.
	/// </summary>
	public bool WarningCount () {
		bool isOver = UserModel.myUser.IsOverItem;
		if (isOver) {
			GameCore.Callback tempCallback = () => { GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController> ().Top());};
			WarningAction.Create (
				Localization.Get ("WARNING"),
				Localization.Get ("Warning_ItemDetail_Max"),
				tempCallback, 
				10000
			);
		}
		return isOver;
	}

	public IEnumerator ItemUsed (int itemId) {
		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "item/use_for_user");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam ("master_item_id", itemId);
		yield return ExecuteAndNowLoad (gameApi, true);
		// Retry data records the item id before the error check, which receives the
		// ItemUserForUser retry status.
		GameRetry.retryData = new GameRetry.TypeRetryData (itemId);
		JsonObject result = CheckErrorForJson (gameApi, GameRetry.RetryStatus.ItemUserForUser);
		if (result == null) {
			GameCore.instance.ActiveClick (true);
			yield break;
		}
		GameDataModel.SetDataForUser (result);
		yield return GameDataModel.JunctionForUser (result);

		// アイテム使用時のアラート
		List<string> messageList = result.GetListToString ("message_list");
		// Only the first message of the list is shown.
		if (!messageList.IsEmpty ()) {
			WarningAction.CreateSingle (Localization.Get ("CONFIRMATION"), messageList [0], Localization.Get ("CLOSE"), 220);
		}
		yield return null;
		GameCore.instance.ActiveClick (true);
	}
	
	public IEnumerator ItemSell (Dictionary<int, int> data) {
		// -1 is yielded before any request when data is null or empty; callers read it as the
		// final value.
		if (data == null || data.Count <= 0) {
			yield return -1;
			yield break;
		}
		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "item/sell");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		// All key and count pairs of data are sent as one JSON-encoded parameter.
		string jsonText = JsonObject.JsonEncode (data);
		gameApi.AddParam ("user_item_count_hash_json", jsonText);
		yield return ExecuteAndNowLoad (gameApi, true);

		JsonObject result = CheckErrorForJson (gameApi);
		if (result == null) {
			yield return -1;
			yield break;
		}

		GameDataModel.SetDataForUser (result);
		yield return GameDataModel.JunctionForUser (result);

		GameCore.instance.ActiveClick (true);
		yield return 1;
	}
}
