/*
 * Asks the server to expand the unit, item or friend slot limit, chosen by type 1, 2 or 3. It then
 * applies the returned user data and shows a matching completion dialog while input is blocked.
 */
using UnityEngine;
using System.Collections;
using UniRx;

public class PointController : CommonController {

	public IEnumerator ExecuteExtend(int type) {
		GameCore.instance.ActiveClick(false);

		var gameApi = new GameApi();
		// A type other than 1 to 3 adds no scene parameter and shows no dialog.
		if(type == 1){
			gameApi.AddParam("scene", "extend/execute_unit");
		}
		else if(type == 2){
			gameApi.AddParam("scene", "extend/execute_item");
		}
		else if(type == 3){
			gameApi.AddParam("scene", "extend/execute_friend");
		}
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad(gameApi,true,false);
		
		// Retry status None means a failed request simply ends the coroutine.
		JsonObject result = CheckErrorForJson(gameApi,GameRetry.RetryStatus.None,0,false,false);
		if (result == null){
			yield break;
		}
		
		GameDataModel.SetDataForUser(result);
		
		yield return null;
		
		if(type == 1){
			WarningAction.Create("ユニット枠拡張完了","ユニット枠を拡張しました！",220);
		}
		else if(type == 2){
			WarningAction.Create("アイテム枠拡張完了","アイテム枠を拡張しました！",220);
		}
		else if(type == 3){
			WarningAction.Create("フレンド枠完了","フレンド枠を拡張しました！",220);
		}
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
	
}
