/*
 * Opens the unit screens and windows (top, list, detail, sort), toggles a unit's favorite mark
 * through the "unit/favorite" API, and warns when the unit count is over its limit. Each coroutine
 * disables input, then either loads a scene or creates a window between playing the transition
 * cover in and out, and re-enables input. Successful favorite toggles are announced through
 * onFavariteChange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Transition;
using UnityEngine.Events;
using UniRx;

public class UnitController : CommonController {
	/// <summary>
	/// Invoked with the unit after each successful favorite toggle, so listeners can refresh their
	/// display.
	/// </summary>
	public FavoriteEvent onFavariteChange = new FavoriteEvent();
	/// <summary>Detail's partyTargetBit for units shown outside a party.</summary>
	public static class DetailParam
	{
		/// <summary>An assisting unit: no party passives count.</summary>
		public const int AssitsUnit = 0;
	}


	public IEnumerator Top() {
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("UnitTop");
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_MENU);
		// When the flag check is true, the flag is saved on the server and the "unit_top" help is
		// started, and re-enabling input is left to those coroutines. Otherwise input is
		// re-enabled here.
		if(UserFlagModels.Instance.IsFindFirstKey(UserFlagData.Key.ColosseumDetailSkillTutorialFlag) == true) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().SetUserFlag(UserFlagData.Key.ColosseumDetailSkillTutorialFlag, true));
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().FirstAccess("unit_top"));
		} else {
			GameCore.instance.ActiveClick(true);
		}
	}

	//List
	public IEnumerator List() {
		GameCore.instance.ActiveClick(false);
		SceneLoader.LoadScene("UnitPageList");
		yield return SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}

	// Detail
	public IEnumerator Detail(UserUnitModel userUnit, UserPartyModel party = null) {
		GameCore.instance.ActiveClick(false);
		// The cover is played in only when no transition is showing. After the window is created,
		// the cover is played out whenever a transition is showing, so one started elsewhere is
		// removed here too.
		if(!SceneLoader.IsShowTransiton) {
			yield return TransitionManager.Instance.CorPlay(true);
		}
		if(null == party) {
			UserUnitDetailUIAction.Create(GameCore.instance.Main, 1005, userUnit, true);
		} else {
			UserUnitDetailUIAction.Create(GameCore.instance.Main, 1005, userUnit, party, true);
		}
		if(SceneLoader.IsShowTransiton) {
			yield return TransitionManager.Instance.CorPlay(false);
		}

		GameCore.instance.ActiveClick(true);
	}

	// Detail(パーティエディットから可変パーティの時のみ編成不可能)
	public IEnumerator DetailNoneParty(UserUnitModel userUnit, bool isLock = true) {
		GameCore.instance.ActiveClick(false);
		// Always plays the cover in and out around creating the window; isLock is passed through
		// unchanged.
		yield return TransitionManager.Instance.CorPlay(true);
		UserUnitDetailUIAction.CreateNoneParty(GameCore.instance.Main, 1005, userUnit, isLock);
		yield return TransitionManager.Instance.CorPlay(false);

		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// itemList and partyTargetBit are forwarded unchanged; the default of 0 equals
	/// DetailParam.AssitsUnit.
	/// </summary>
	public IEnumerator Detail(GameUnitModel userUnit, List<MasterItemModel> itemList = null, int partyTargetBit = 0) {
		GameCore.instance.ActiveClick(false);
		yield return TransitionManager.Instance.CorPlay(true);
		UserUnitDetailUIAction.Create(GameCore.instance.Main, 1005, userUnit, itemList, partyTargetBit);
		yield return TransitionManager.Instance.CorPlay(false);
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator DetailClose() {
		GameCore.instance.ActiveClick(false);
		yield return TransitionManager.Instance.CorPlay(true);
		// Nothing is destroyed when no detail window exists; the cover still plays in and out.
		if(null != UserUnitDetailUIAction.instance) {
			Object.Destroy(UserUnitDetailUIAction.instance.gameObject);
		}
		yield return TransitionManager.Instance.CorPlay(false);
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator Favorite(UserUnitModel userUnit) {
		GameCore.instance.ActiveClick(false);
		GameApi api = new GameApi();
		api.AddParam("scene", "unit/favorite");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("user_token", UserModel.myUser.LoginToken);
		api.AddParam("user_unit_id", userUnit.id);

		yield return ExecuteAndNowLoad(api);

		JsonObject result = CheckErrorForJson(api, 0, false);
		if(result == null) {
			if(!api.IsShowWindow) {
				WarningAction.CreateSingle(Localization.Get("NET_ERROR"), Localization.Get("Warning_NetErrorDetail_2"), Localization.Get("CLOSE"), 10000);
			}
			yield break;
		}

		GameDataModel.SetDataForUser(result);
		// The local value is flipped only after the server call succeeds: 2 becomes 0, and any
		// other value becomes 2.
		userUnit.favorite = (userUnit.favorite == 2 ? 0 : 2);
		onFavariteChange.Invoke(userUnit);
		yield return null;

		GameCore.instance.ActiveClick(true);
	}

	//UnitSort
	public IEnumerator Sort(System.Action callback, string sortBaseName) {
		GameCore.instance.ActiveClick(false);

		// Input is re-enabled one frame after the sort window is created, not when it closes.
		UnitSortWindowAction.Create(GameCore.instance.Main, 1000, callback, sortBaseName);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	//UnitSort
	public IEnumerator SortBook(System.Action callback, string sortBaseName) {
		GameCore.instance.ActiveClick(false);

		UnitSortWindowBookAction.Create(GameCore.instance.Main, 1000, callback, sortBaseName);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Returns IsOverUnit. When it is true, a warning is also shown, and its callback opens the
	/// unit top screen.
	/// </summary>
	public bool WarningCount() {
		var warning = UserModel.myUser.IsOverUnit;
		if(warning) {
			WarningAction.Create(Localization.Get("WARNING"), Localization.Get("Warning_UnitDetail_Max"), 
			() => {
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Top());
			});
		}

		return warning;
	}

	/// <summary>
	/// Concrete subclass of the generic UnityEvent; it is the type of onFavariteChange.
	/// </summary>
	public class FavoriteEvent : UnityEvent<UserUnitModel> { }
}
