/*
 * Handles the data transfer flow: issuing a transfer password and running a transfer with a game
 * id and password. PasswordConfirm asks for confirmation, and on OK it runs UpdatePassword as an
 * observable whose string value opens the info window. ConvertConfirm opens the transfer window.
 * Execute sends the encrypted id and password, and on success it stores the game key the server
 * returns in UserModel.myUser.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;

public class ConvertController : CommonController
{

	/// <summary>
	/// パスワード発行確認.
	/// </summary>
	public IEnumerator PasswordConfirm ()
	{
		GameCore.instance.ActiveClick (false);

		string titlebody = Localization.Get ("Warning_ConvertDetail_Password");

		WarningAction.CreateFitConfirm (Localization.Get ("CONFIRMATION"), titlebody, () => {
			// On OK, UpdatePassword runs through Observable.FromCoroutineValue, and the yielded
			// password goes to ConvertInfoAction.Create. AddTo ties the subscription to this
			// object's lifetime. The cancel action does nothing.
			Observable
				.FromCoroutineValue<string>((CancellationToken _) => GameCore.instance.LoadC<ConvertController>().UpdatePassword())
				.Subscribe (x => ConvertInfoAction.Create (1000, x))
				.AddTo (this.gameObject);
		}, () => {
		});
		yield return null;
		// Input is re-enabled as soon as the dialog opens, before any password is issued.
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// パスワード発行.
	/// </summary>
	public IEnumerator UpdatePassword ()
	{
		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "convert/update_password");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad (gameApi);

		// サーバからのレスポンスチェック.
		JsonObject result = CheckErrorForJson (gameApi);
		// On a null result the static check has already re-enabled input. The generic window
		// appears only when nothing was shown.
		if (result == null) {
			if (!gameApi.IsShowWindow) {
				string str = Localization.Get ("NET_ERROR");
				string body = Localization.Get ("Warning_NetErrorDetail_Update");
				string next = Localization.Get ("CLOSE");
				WarningAction.CreateSingle (str, body, next, 10000);
			}
			yield break;
		}

		yield return null;

		// The password is read from the reply's user_converter object and yielded last, so
		// FromCoroutineValue can deliver it.
		JsonObject json = new JsonObject (result.GetDictionary ("user_converter"));

		string pass = json.GetString ("password");

		yield return null;

		GameCore.instance.ActiveClick (true);

		yield return pass;
	}

	/// <summary>
	/// 移行アクション.
	/// </summary>
	public IEnumerator ConvertConfirm ()
	{
		GameCore.instance.ActiveClick (false);
		ConvertAction.Create (1000);

		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// 移行実行.
	/// </summary>
	public IEnumerator Execute (string gameId, string password)
	{
		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "convert/game_convert");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		// Both values are encrypted with CustomString.EncryptString and then URL-escaped.
		gameApi.AddParam ("game_id", WWW.EscapeURL (CustomString.EncryptString (gameId)));
		gameApi.AddParam ("password", WWW.EscapeURL (CustomString.EncryptString(password)));
		yield return ExecuteAndNowLoad (gameApi);

		// サーバからのレスポンスチェック.
		JsonObject result = CheckErrorForJson (gameApi, 0, true);
		if (result == null) {
			if (!gameApi.IsShowWindow) {
				string str = Localization.Get ("NET_ERROR");
				string body = Localization.Get ("Warning_NetErrorDetail_2");
				string next = Localization.Get ("CLOSE");
				WarningAction.CreateSingle (str, body, next, 1000);
			}
			yield break;
		}

		// A positive success value shows the end message and stores the returned game_key in
		// UserModel.myUser.gameKey. Zero or less shows the failure message.
		if (result.GetInt ("success") > 0) {
			string body = Localization.Get ("Warning_ConvertEndDetail");
			string next = Localization.Get ("CLOSE");
			WarningAction.CreateSingle (Localization.Get ("CONFIRMATION"), body, next, 6000);

			UserModel.myUser.gameKey = result.GetString ("game_key");

		} else {
			string body = Localization.Get ("Warning_ConvertFailedDetail");
			string next = Localization.Get ("CLOSE");
			WarningAction.CreateSingle (Localization.Get ("CONFIRMATION"), body, next, 6000);
		}
			
		yield return null;

		GameCore.instance.ActiveClick (true);
	}
}
