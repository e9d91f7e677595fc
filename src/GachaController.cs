/*
 * Runs the gacha flow as chained coroutines: a warning check, a server fetch of gacha info, the
 * top scene, confirmation dialogs, the execute request, and a handoff to the result scene. Each
 * step turns click input off at its start, and it is turned back on either at that step's end or
 * by a later step. DataLoadOnly reports success through its last yielded value (1 or -1), which
 * callers read with CustomIEnumrator.CurrentCast. ExecuteStart copies the unit book before it
 * applies the server result, so that it can find newly obtained units. It then passes those units,
 * the rewards and the effect types on to GachaPlay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using AnimationOrTween;
using UniRx;

public class GachaController : CommonController
{
	/// <summary>
	/// The unit controller is checked first and short-circuits, so the item controller's
	/// WarningCount is not called when the unit check is already true.
	/// </summary>
	public bool CheckOver()
	{
		if (GameCore.instance.LoadC<UnitController>().WarningCount())
			return true;

		if (GameCore.instance.LoadC<ItemController>().WarningCount())
			return true;

		return false;
	}
	/// <summary>
	/// This coroutine ends at once; DataLoad runs separately on GameCore, on the GachaController
	/// that LoadC returns.
	/// </summary>
	public IEnumerator GachaTopUI()
	{
		if (CheckOver())
			yield break;

		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<GachaController>().DataLoad());
	}

	/// <summary>
	/// The fetch is awaited here. TICKET goes to TopTicket, and any other value goes to Top with
	/// its default type 0, so this type is not forwarded into Top's data pack.
	/// </summary>
	public IEnumerator GachaTopUI(int type)
	{
		if (CheckOver())
			yield break;

		var coroutine = DataLoadOnly();
		yield return coroutine;
		var result = CustomIEnumrator.CurrentCast<int>(coroutine);
		// -1 marks a failed fetch, after which click input was already restored and a dialog may
		// be showing.
		if(result <= 0)
			yield break;

		if(type == GachaUITopAction.TopType.TICKET)
			GameCore.instance.StartCoroutine(TopTicket());
		else
			GameCore.instance.StartCoroutine(Top());
	}

	IEnumerator DataLoadOnly()
	{
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "gacha/info_data");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("is_compress", "1");
		yield return ExecuteAndNowLoad(gameApi);
		var result = CheckErrorForJson(gameApi, 100, false);
		if (result == null)
		{
			// A generic network dialog appears only when the API has not shown its own window, so
			// the user never gets two dialogs.
			if(!gameApi.IsShowWindow)
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_Update"), Localization.Get("CLOSE"));
			// CheckErrorForJson has already enabled click input on each path that returns null.
			yield return -1;
			yield break;
		}

		GameDataModel.SetDataForInfo(result);

		GameCore.instance.ActiveClick(true);

		// The final yield of 1 is the success signal that callers read back, and it comes only
		// after the info data is stored.
		yield return 1;
	}
		
	/// <summary>
	/// Unlike GachaTopUI(int), this method forwards its type into Top's data pack.
	/// </summary>
	public IEnumerator DataLoad(int type = 0)
	{
		var coroutine = DataLoadOnly();
		yield return coroutine;
		var result = CustomIEnumrator.CurrentCast<int>(coroutine);
		if(result <= 0)
			yield break;

		yield return null;

		GameCore.instance.StartCoroutine(Top(type));
	}

	public IEnumerator Top(int type = 0)
	{
		GameCore.instance.ActiveClick(false);

		// During the gacha tutorial, the first TopList entry flagged isTutorial is saved as
		// PREV_GACHA_UI_ID. If no entry is flagged, the key is left unchanged.
		if(UserModel.myUser.tutorialPoint == TutorialType.Gacha)
		{
			foreach(var item in InfoGachaModels.Instance.TopList)
			{
				if(item.isTutorial)
				{
					UserModel.myUser.SetSaveDataTable("PREV_GACHA_UI_ID", item.id);
					break;
				}
			}
		}

		GachaUITopAction.GachaTopSceneDataPack dataPack = new GachaUITopAction.GachaTopSceneDataPack(type);
		Transition.SceneLoader.LoadScene("GachaTop", dataPack);
		// The BGM and the flag check wait until the scene transition has finished.
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();

		SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);
		// When flag 114 is found, it is set and the gacha tutorial starts; this branch does not
		// re-enable click input itself.
		if(UserFlagModels.Instance.IsFindFirstKey(114) == true)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().SetUserFlag(114, true));
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().FirstAccess("tutorial_gacha"));
		}
		else
		{
			GameCore.instance.ActiveClick(true);
		}
	}

	/// <summary>
	/// Mirrors Top, but loads GachaTopTicket without a data pack and skips the tutorial id step.
	/// </summary>
	IEnumerator TopTicket()
	{
		GameCore.instance.ActiveClick(false);
		Transition.SceneLoader.LoadScene("GachaTopTicket");
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();

		SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);
		if(UserFlagModels.Instance.IsFindFirstKey(114) == true)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().SetUserFlag(114, true));
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().FirstAccess("tutorial_gacha"));
		}
		else
		{
			GameCore.instance.ActiveClick(true);
		}
	}

	/// <summary>
	/// ConfirmPay, ConfirmSingle and ConfirmMulti differ in which WarningAction update fills the
	/// dialog, and ConfirmSingle also has a tutorial hook. In each, input returns one frame after
	/// the dialog is created.
	/// </summary>
	public IEnumerator ConfirmPay(InfoGachaModel infoGacha, GameConsumeRewardModel reward)
	{
		GameCore.instance.ActiveClick(false);

		var main = WarningAction.CreateFit(GameCore.instance.Main, 1000);
		var warning = main.GetComponent<WarningAction>();
		warning.UpdateGachaPay(infoGacha, reward);
		yield return null;

		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator ConfirmSingle(InfoGachaModel infoGacha, GameConsumeRewardModel reward)
	{
		GameCore.instance.ActiveClick(false);
		var main = WarningAction.CreateFit(GameCore.instance.Main, 1000);
		var warning = main.GetComponent<WarningAction>();
		warning.UpdateGachaSingle(infoGacha, reward);
		yield return null;

		// The tutorial receives the dialog's OK button, found by child path, so that path must
		// exist under the created dialog.
		if(UserModel.myUser.tutorialPoint == TutorialType.Gacha)
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().TutorialGachaExecuteConfirm(CustomGameObject.FindChild(main, "MainPanel/Buttons/ButtonOK")));

		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator ConfirmMulti(InfoGachaModel infoGacha, GameConsumeRewardModel reward)
	{
		GameCore.instance.ActiveClick(false);

		var main = WarningAction.CreateFit(GameCore.instance.Main, 1000);
		var warning = main.GetComponent<WarningAction>();
		warning.UpdateGachaMulti(infoGacha, reward);
		yield return null;

		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// A null infoGacha does nothing. SelectGacha opens the selection list and ignores count and
	/// reward. Other types read reward.IsFree and reward.IsPay, so reward must be non-null.
	/// </summary>
	public IEnumerator GachaStart(int count, InfoGachaModel infoGacha, GameConsumeRewardModel reward)
	{
		if(infoGacha != null)
		{
			if(infoGacha.type == InfoGachaType.SelectGacha)
			{
				yield return GachaSelectUI(infoGacha.id);
			}
			else
			{
				yield return ExecuteStart(infoGacha.id, count, infoGacha.type, isFree:reward.IsFree, isPay:reward.IsPay);
			}
		}
	}

	public IEnumerator ExecuteStart(int gachaId, int count, int type, int gachaGoodsId = -1, bool isFree = false, bool isPay = false)
	{
		// Cleared first so that bonus rewards from an earlier pull never carry over, including
		// when this request fails.
		GameValue.gachaExtra.Clear();

		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "gacha/execute");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("info_gacha_id", gachaId);
		// The default of -1 (or any value of zero or less) leaves the goods id out of the request.
		if(gachaGoodsId > 0)
			gameApi.AddParam("info_gacha_goods_id", gachaGoodsId);
		if(isFree)
			gameApi.AddParam("is_free", 1);
		if(isPay)
			gameApi.AddParam("is_pay", 1);
		gameApi.AddParam("count", count);
		// Saved before the request is sent, so the id is stored whether or not the pull succeeds.
		UserModel.myUser.SetSaveDataTable("PREV_GACHA_UI_ID", gachaId);
		yield return ExecuteAndNowLoad(gameApi);
		var result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.None, 0, false, false);
		if (result == null)
			yield break;

		// This copy holds the book state from before the pull; the loop below compares against it
		// after SetDataForUser.
		var preUserUnitBookList = new List<UserUnitBookModel>(UserUnitBookModels.Instance.List());

		yield return GameDataModel.JunctionForUser(result);

		GameDataModel.SetDataForUser(result);

		AnalyticsManager.Instance.SendEvent("gacha", new Dictionary<string, object>()
		{
			{"id", gachaId},
			{"count", count},
			{CustomString.Formats("free{0}/pay{1}", isFree, isPay), string.Empty}
		});

		yield return null;

		// rewardType ends as the type of the last reward, or 0 when the list is empty, and is
		// passed to GachaPlay as gachaType.
		var rewardType = 0;
		var rewards = new List<GameRewardModel>();
		var list = result.GetList("reward");
		foreach (var item in list) {
			var reward = new GameRewardModel(new JsonObject(item));
			rewards.Add(reward);
			rewardType = reward.type;
		}

		// Bonus rewards go into the shared GameValue.gachaExtra rather than into the list passed
		// to GachaPlay.
		var exList = result.GetList("bonus_reward");
		foreach (var item in exList) {
			var reward = new GameRewardModel(new JsonObject(item));
			GameValue.gachaExtra.Add(reward);
		}

		var gacheEffectTypes = result.GetListToInt("effect_type");

		var listId = result.GetListToInt("user_unit_id");
		var newIdList = new List<int>();
		// A unit counts as new when its book getFlg is now 2 and it either had no earlier entry or
		// had a different flag. For example, 1 before and 2 now adds it; 2 before and 2 now skips
		// it. The same new unit pulled twice in one call adds its master id twice.
		foreach(var uuid in listId)
		{
			var uuModel = UserUnitModels.Instance.FindId(uuid);
			if(uuModel != null)
			{
				var masterUnitId = uuModel.masterUnitId;
				var preBook = preUserUnitBookList.Find((x) => x.masterUnitId == masterUnitId);
				var currentBook = UserUnitBookModels.Instance.Find((y) => y.masterUnitId == masterUnitId);
				if(currentBook != null)
				{
					if(preBook == null)
					{
						if(currentBook.getFlg == 2)
						{
							newIdList.Add(currentBook.masterUnitId);
						}
					}
					else
					{
						if(currentBook.getFlg == 2 && preBook.getFlg != 2)
						{
							newIdList.Add(currentBook.masterUnitId);
						}
					}
				}
			}
		}
		// Started on GameCore, so ExecuteStart returns without waiting for the result scene.
		GameCore.instance.StartCoroutine(GachaPlay(gachaId, rewardType, count, gacheEffectTypes, newIdList, rewards, listId));
	}

	public IEnumerator GachaSelectUI(int gachaId)
	{
		// The scene below loads after the fetch whatever the fetch's outcome, using the goods list
		// held at that moment.
		yield return GetGachaSelectData(gachaId);

		GameCore.instance.ActiveClick(false);

		GachaSelectListAction.GachaSelectListSceneDataPack dataPack 
			= new GachaSelectListAction.GachaSelectListSceneDataPack(GachaGoodsModels.Instance.List(), gachaId);
		Transition.SceneLoader.LoadScene("GachaSelectList", dataPack);
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();

		SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);

		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator GetGachaSelectData(int gachaId)
	{
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "gacha/get_goods_data");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam("info_gacha_id", gachaId);
		yield return ExecuteAndNowLoad(gameApi);
		var result = CheckErrorForJson(gameApi, 0, false);
		if (result == null)
		{
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		var data = result.GetObject("info_gacha_goods");
		var jsonData = new JsonObject(data);
		// Only sets the goods models when a JsonObject was built from info_gacha_goods.
		if(jsonData != null)
		{
			GachaGoodsModels.Instance.Set(jsonData);
		}
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Runs the transition with fadeTime (0.1 by default), then loads GachaEx along with
	/// GachaExecuteResultEx. Click input is left disabled when this coroutine ends.
	/// </summary>
	public IEnumerator GachaPlay(int gachaId, int gachaType, int count, List<int> effectTypeList, List<int> newIdList, List<GameRewardModel> rewards, List<int> userUnitIds = null, float fadeTime = 0.1f)
	{
		GameCore.instance.ActiveClick(false);

		yield return Transition.TransitionManager.Instance.CorPlay(true, fadeTime);
		GachaExecuteActionEx.GachaExecuteSceneDataPack dataPack = new GachaExecuteActionEx.GachaExecuteSceneDataPack(gachaId, gachaType, count, newIdList, rewards, userUnitIds, effectTypeList);
		Transition.SceneLoader.LoadScene("GachaEx", dataPack, new string[]{"GachaExecuteResultEx"});
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
	}
}
