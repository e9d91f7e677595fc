/*
 * Handles the mail list screen and mail actions against the server: reloading, opening, sending,
 * and claiming rewards with deletion. List runs ReloadOnly first and reads its last yielded value,
 * moving to the MailList scene only when that value is positive. OpenMail and MailReceiveDelete
 * notify screens through onMailOpen and onMailDelete. Each request carries the game key and login
 * token and applies returned user data through GameDataModel.SetDataForUser.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UniRx;

public class MailController : CommonController {
	public UnityEvent onMailOpen = new UnityEvent();
	public UnityEvent onMailDelete = new UnityEvent();

	public IEnumerator List () {
		GameCore.instance.ActiveClick (false);

		IEnumerator coroutine = ReloadOnly ();
		yield return coroutine;
		// ReloadOnly yields 1 on success and -1 on failure; CurrentCast reads that final value
		// after the coroutine has run to its end.
		int result = CustomIEnumrator.CurrentCast<int> (coroutine);
		if (result <= 0) {
			yield break;
		}

		// 非同期でシーンを読み込む
		Transition.SceneLoader.LoadScene ("MailList");

		// 遷移の終了を無限に待つ
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		SoundManager.Instance.PlayBGM (GameSoundDefine.BGM_MENU);

		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator OpenMail (UserMailModel userMail) {
		GameCore.instance.ActiveClick (false);

		// Already-open mail sends nothing. Otherwise the mail is marked open locally and the
		// request starts on its own coroutine without being awaited, so the window shows at once.
		if (!userMail.IsOpen) {
			userMail.ExecuteOpen ();
			GameApi api = new GameApi ();
			api.AddParam ("scene", "mail/open");
			api.AddParam ("game_key", GameValue.gameKey);
			api.AddParam ("user_token", UserModel.myUser.LoginToken);
			api.AddParam ("user_mail_id", userMail.id);
			GameCore.instance.StartCoroutine (api.Execute ());
		}

		yield return null;

		onMailOpen.Invoke ();
		MailWindowAction.Create (GameCore.instance.Main, 1000, userMail);

		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator ReloadOnly () {
		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "mail/reload");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad (gameApi, true);

		// On failure input is restored before the warning, and -1 tells callers such as List not
		// to proceed.
		JsonObject result = CheckErrorForJson (gameApi, 0);
		if (result == null) {
			GameCore.instance.ActiveClick (true);
			if (gameApi.IsShowWindow == false) {
				WarningAction.CreateSingle (Localization.Get ("NET_ERROR"), Localization.Get ("Warning_NetErrorDetail_Update"), Localization.Get ("CLOSE"), 10000);
			}
			yield return -1;
			yield break;
		}
		GameDataModel.SetDataForUser (result);

		GameCore.instance.ActiveClick (true);
		yield return 1;
	}

	public IEnumerator Send (int user_id, string text) {
		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "mail/send");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		// The text is URL-escaped before it is added as a parameter.
		gameApi.AddParam ("text", WWW.EscapeURL(text));
		gameApi.AddParam ("to_user_id", user_id);
		yield return ExecuteAndNowLoad (gameApi, true);
		JsonObject result = CheckErrorForJson (gameApi);
		if (result == null) {
			if (gameApi.IsShowWindow == false) {
				WarningAction.CreateSingle (Localization.Get ("NET_ERROR"), Localization.Get ("Warning_NetErrorDetail_2"), Localization.Get ("CLOSE"), 10000);
			}
			yield break;
		}
		GameDataModel.SetDataForUser (result);
		WarningAction.Create (Localization.Get ("CONFIRMATION"), "メールを送りました！", 1000);
		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator MailReceiveDelete (int userMailId) {
		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "mail/receive_mail_reward_and_delete_mail");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		// An id of 0 or less sends no user_mail_id parameter.
		if (userMailId > 0) {
			gameApi.AddParam ("user_mail_id", userMailId);
		}
		yield return ExecuteAndNowLoad (gameApi, true);

		JsonObject result = CheckErrorForJson (gameApi);
		if (result == null) {
			if (gameApi.IsShowWindow == false) {
				WarningAction.CreateSingle (Localization.Get ("NET_ERROR"), Localization.Get ("Warning_NetErrorDetail_2"), Localization.Get ("CLOSE"), 10000);
			}
			yield break;
		}
		GameDataModel.SetDataForUser (result);

		List<int> successList = result.GetListToInt ("success_user_mail_id_list");
		List<int> failureList = result.GetListToInt ("failure_user_mail_id_list");
		List<GameRewardModel> list = new List<GameRewardModel> ();
		// Only successful ids that match a loaded mail get tempStatus 1 and have their reward
		// collected; ids with no local mail are skipped.
		foreach (int id in successList) {
			UserMailModel mail = UserMailModels.Instance.Find (x => x.id == id);
			if (mail != null) {
				mail.tempStatus = 1;
				GameRewardModel reward = mail.GameReward;
				if (reward != null) {
					list.Add (reward);
				}
			}
		}

		// With no rewards collected, a summary shows the success and failure counts, for example 3
		// and 1; otherwise the item window lists the rewards.
		if (list.Count <= 0) {
			WarningAction.CreateSingle (Localization.Get ("CONFIRMATION"), CustomString.Formats (Localization.Get ("Warning_MailReserveDetail_Count0"), successList.Count, failureList.Count), Localization.Get ("CLOSE"), 1000);
		} else {
			ItemGetWindowAction.Create (1000, list, null);
		}
		// JunctionForUser runs after the window is created, and onMailDelete fires only once it
		// has completed.
		yield return GameDataModel.JunctionForUser (result);

		onMailDelete.Invoke ();

		GameCore.instance.ActiveClick (true);
	}
}
