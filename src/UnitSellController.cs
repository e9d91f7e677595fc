/*
 * Sells units: opens the sell list scene, shows a confirmation window, then sends the selected
 * unit IDs to the "unit/sell" API as one JSON text. After the server result is applied, it clears
 * the shared selection in GameValue.selectList, plays a sound effect and reloads the sell list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Transition;
using UniRx;

public class UnitSellController : CommonController {
	public IEnumerator List() {
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("UnitSellPageList");
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator Confirm(List<int> list, int sell) {
		GameCore.instance.ActiveClick(false);

		UnitSellWindow.Create(1000, list, sell);

		yield return null;

		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator UnitSell(List<int> sellIdList) {
		GameCore.instance.ActiveClick(false);
		GameApi api = new GameApi();

		api.AddParam("scene", "unit/sell");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("user_token", UserModel.myUser.LoginToken);

		// The ID list is encoded as a single JSON text and sent in one parameter.
		string jsonText = JsonObject.JsonEncode(sellIdList);

		api.AddParam("user_unit_id_list_json", jsonText);

		yield return ExecuteAndNowLoad(api);

		// Retry data is set before the error check, so a UnitSell retry can send the same IDs
		// again.
		GameRetry.retryData = new GameRetry.UnitSellRetryData(sellIdList);
		JsonObject result = CheckErrorForJson(api, status: GameRetry.RetryStatus.UnitSell);
		if(result == null) {
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		GameDataModel.SetDataForUser(result);
		yield return null;

		yield return GameDataModel.JunctionForUser(result);

		// The shared selection is cleared, so the reloaded list starts with nothing selected.
		GameValue.selectList = new List<int>();

		//コメントによると売却Sound鳴らしてないそうなので、一応SE鳴らしておく.
		SoundManager.Instance.PlaySE(11, false);
		yield return null;

		// The list scene is reloaded to show the remaining units; it is started, not awaited.
		StartCoroutine(List());
	}
}
