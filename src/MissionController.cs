/*
 * Loads mission data from the server before opening the MissionList scene, and claims a single
 * mission's reward. MissionDataLoad applies the response and then starts SceneLoadMission on its
 * own coroutine. MissionRecieveReward applies the response, may show a notice naming the mission,
 * and then invokes the shared MasterMissionModel.callbackMissionRecieve. Both requests send the
 * user's game key and login token.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;

public class MissionController : CommonController
{
	public IEnumerator MissionDataLoad (int type = 0) {
		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "mission/data_load");
		gameApi.AddParam ("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		yield return ExecuteAndNowLoad (gameApi, true);
		// On failure input is restored, a warning appears only if the API layer has not shown one,
		// and the scene is not loaded.
		JsonObject result = CheckErrorForJson (gameApi, 0);
		if (result == null) {
			GameCore.instance.ActiveClick (true);
			if (gameApi.IsShowWindow == false) {
				WarningAction.CreateSingle (Localization.Get ("NET_ERROR"), Localization.Get ("Warning_NetErrorDetail_Update"), Localization.Get ("CLOSE"), 10000);
			}
			yield break;
		}

		yield return null;

		GameDataModel.SetDataForUser (result);

		yield return null;

		// Started separately rather than yielded, so this coroutine ends while the scene loads.
		GameCore.instance.StartCoroutine (SceneLoadMission (type));
	}

	public IEnumerator SceneLoadMission (int type = 0) {
		GameCore.instance.ActiveClick (false);

		// 非同期でシーンを読み込む
		Transition.SceneLoader.LoadScene ("MissionList");

		// 遷移の終了を無限に待つ
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		SoundManager.Instance.PlayBGM (GameSoundDefine.BGM_MENU);

		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator MissionRecieveReward (UserMissionModel mission, int type = 0) {
		GameCore.instance.ActiveClick (false);

		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "mission/receive_reward");
		gameApi.AddParam ("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam ("user_mission_id", mission.id);
		yield return ExecuteAndNowLoad (gameApi, true);
		JsonObject result = CheckErrorForJson (gameApi, 0);
		if (result == null) {
			if (gameApi.IsShowWindow == false) {
				WarningAction.CreateSingle (Localization.Get ("NET_ERROR"), Localization.Get ("Warning_NetErrorDetail_2"), Localization.Get ("CLOSE"), 10000);
			}
			yield break;
		}

		yield return null;
		// Here JunctionForUser runs before SetDataForUser, the reverse of the item and mail
		// controllers.
		yield return GameDataModel.JunctionForUser (result);
		GameDataModel.SetDataForUser (result);

		yield return null;

		MasterMissionModel masterMission = mission.MasterMission;
		if (masterMission != null) {
			GameRewardModel reward = masterMission.rewardInfo;
			// The notice appears only when the mission has master data and a reward flagged
			// IsReceiveShowWindow; its text is the mission name followed by the localised suffix.
			if (reward != null && reward.IsReceiveShowWindow) {
				string text = masterMission.name + Localization.Get ("Warning_MissionReceiveDetail_Soon");
				WarningAction.CreateSingle (Localization.Get ("CONFIRMATION"), text, Localization.Get ("CLOSE"), 220);
			}
		}

		MasterMissionModel.callbackMissionRecieve.Invoke ();

		GameCore.instance.ActiveClick (true);
	}
}
