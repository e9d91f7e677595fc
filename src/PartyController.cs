/*
 * Sends party organisation changes (unit and equipment lists) to the server and opens the
 * party-related scenes. Every server path ends in OrganizeParty. The coroutines that call the
 * server yield an int as their last value, 1 on success and -1 on failure, and callers read it
 * with CustomIEnumrator.CurrentCast after yielding the coroutine. Input is blocked with
 * ActiveClick(false) while work is in flight and re-enabled on the normal exit paths. Listeners
 * learn of results through OnPartyChange and OnRemoveEquipEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;
using UniRx;

//
// パーティ管理系のコントローラー
//
public class PartyController : CommonController {
	/// <summary>
	/// Fired only when PartyRemoveEquip has processed every affected party without a failed
	/// request.
	/// </summary>
	public UnityEvent OnRemoveEquipEnd = new UnityEvent();
	/// <summary>
	/// Fired after each successful OrganizeParty, so PartyRemoveEquip can fire it once for each
	/// party it changes.
	/// </summary>
	public UnityEvent OnPartyChange = new UnityEvent();
	
	
	// パーティ編成画面に遷移 Lodding & UnloadScene
	public IEnumerator Edit() {
		GameCore.instance.ActiveClick(false);
		Transition.SceneLoader.LoadScene("UnitEditPageList", null, null, true);
		// Input is re-enabled only after the scene transition has finished.
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		GameCore.instance.ActiveClick(true);
	}
	
	// 外す確認
	public IEnumerator RemoveConfirm(UserUnitModel userUnit, UserPartyModel userParty = null) {
		GameCore.instance.ActiveClick(false);
		PartyRejectConfirmAction.Create(1000, userUnit, userParty);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	
	/// <summary>
	/// 装備の編集画面にいく
	/// </summary>
	/// <returns>The equip page.</returns>
	public IEnumerator PartyEquipPage() {
		GameCore.instance.ActiveClick(false);
		Transition.SceneLoader.LoadScene("UnitEquipPage", null, null, true);
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction();
		// When flag 109 is found, the flag is set and the unit_equip tutorial starts, and input is
		// not re-enabled here.
		if(UserFlagModels.Instance.IsFindFirstKey(109)) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().SetUserFlag(109, true));
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().FirstAccess("unit_equip"));
		}
		else {
			GameCore.instance.ActiveClick(true);
		}
	}
	
	/// <summary>
	/// その装備をリジェクトして，現在装備しているやつを外す。
	/// </summary>
	/// <returns>The party equip all reject.</returns>
	public IEnumerator PartyEquipAllReject(int number, int type) {
		// Sends the empty equipment list from GetEmptyEquipToJson for the given party number and
		// type, with retry enabled.
		string jsonStr = UserPartyModels.Instance.GetEmptyEquipToJson();
		yield return this.PartyChangeEquip(number, type, jsonStr);
	}
	
	/// <summary>
	/// UserPartyModelの要素を信用して，パーティの装備のみを変更する
	/// </summary>
	public IEnumerator PartyChangeEquip(
		UserPartyModel party, 
		bool isRetry = true) {
		var co = PartyChangeEquip(party, party.UserItemIdListToJsonString(), isRetry);
		yield return co;
		// Forwards the inner result, so callers see the same 1 or -1.
		yield return CustomIEnumrator.CurrentCast<int>(co);
	}
	
	public IEnumerator PartyChangeEquip(
		UserPartyModel party, 
		string equipJsonText,
		bool isRetry = true) {
		
		// Both limit checks run before any request. If either fails, the warning is shown, the
		// party's temporary state is cleared, and -1 is yielded without contacting the server.
		if(party.IsMaxEquipUserItem) {
			var title = Localization.Get("CONFIRMATION", true);
			var description = Localization.Get("Warning_PartyChangeEquipDetail_Max", true);
			var button = Localization.Get("CLOSE", true);
			WarningAction.CreateSingle(title, description, button, 10000);
			party.TempClear();
			GameCore.instance.ActiveClick(true);
			yield return -1;
			yield break;
		}
		
		if(party.IsCheckEquipItemCost) {
			var title = Localization.Get("CONFIRMATION", true);
			var description = Localization.Get("Warning_PartyChangeEquipDetail_CostMax", true);
			var button = Localization.Get("CLOSE", true);
			WarningAction.CreateSingle(title, description, button, 10000);
			party.TempClear();
			GameCore.instance.ActiveClick(true);
			yield return -1;
			yield break;
		}
		
		var co = OrganizeParty(party.number, party.type, equipJsonText, isRetry: isRetry);
		yield return co;
		
		// TempClear runs whether the request succeeded or failed.
		party.TempClear();
		yield return CustomIEnumrator.CurrentCast<int>(co);
	}
	
	public IEnumerator PartyChangeEquip(
		int number,
		int type,
		string equipJsonText) {
		
		var co = OrganizeParty(number, type, equipJsonText, isRetry: true);
		yield return co;
		yield return CustomIEnumrator.CurrentCast<int>(co);
	}
	
	//その装備のいずれかを装備しているパーティをさがし，全てからその装備を外す
	public IEnumerator PartyRemoveEquip(List<int> itemIdList) {
		GameCore.instance.ActiveClick(false);
		
		// itemIdList holds master item ids. They are mapped to the user's own item ids, which are
		// the values the party lists contain.
		var userItemList = UserItemModels.Instance.FindAll(x => itemIdList.Contains(x.masterItemId));
		if(CustomList.IsEmpty(userItemList)) {
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		var userItemIdList = new List<int>();
		foreach(var userItem in userItemList) {
			userItemIdList.Add(userItem.id);
		}
		
		yield return null;
		
		bool isError = false;
		var partyList = new List<UserPartyModel>(UserPartyModels.Instance.List());
		foreach(var party in partyList) {
			
			//tempはこの時のみ使う。送信後外す。
			var tParty = party.DeepClone();
			
			// RemoveAll shortens the list rather than leaving gaps. With user ids 11 and 12
			// matched, [11, 0, 30] becomes [0, 30]. Parties with no match are skipped and send
			// nothing.
			var removeCount = tParty.userItemIdList.RemoveAll(x=>userItemIdList.Contains(x));
			if(removeCount <= 0) {
				continue;
			}
			
			// Retry is off here, so a failure comes back as -1 and is handled by the dialog below
			// rather than by the per-request retry.
			var co = PartyChangeEquip(tParty, false);
			yield return co;
			
			// OrganizeParty re-enables input on success, so input is blocked again until every
			// party is done.
			GameCore.instance.ActiveClick(false);
			
			if(CustomIEnumrator.CurrentCast<int>(co) <= -1) {
				isError = true;
				break;
			}
		}
		
		if(isError) {
			
			// On failure the user can rerun the whole removal with the same ids, or return to the
			// title. A rerun skips parties already cleared, since they no longer match.
			WarningAction.CreateForConfirm(
				Localization.Get("NET_ERROR", true),
				Localization.Get("Warning_NetErrorDetail_2", true),
				() => {
					
					GameCore.instance.StartCoroutine(PartyRemoveEquip(itemIdList));
			},
				() => {
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<MainController>().Title());
			});
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		
		OnRemoveEquipEnd.Invoke();
		GameCore.instance.ActiveClick(true);
	}
	
	
	/// <summary>
	/// パーティのユニットだけ変更する。
	/// </summary>
	public IEnumerator UpdatePartyUnit(UserUnitModel userUnit, int selectMember) {

		// Uses the party currently selected in UserPartyModels.
		var party = UserPartyModels.Instance.GetNowSelect();	
		yield return this.UpdatePartyUnit(party, userUnit, selectMember);
	}
	
	public IEnumerator UpdatePartyUnit(UserPartyModel party, UserUnitModel userUnit, int selectMember) {
		List<int> tempList = null;
		if(party != null) {
			//設定済み
			tempList = party.UnitUnitIdList;
		}
		else {
			//空のパーティ
			tempList = UserPartyModels.Instance.GetEmptyUnitList();
		}
		// selectMember is 1-based, and a null unit writes 0. Selecting slot 2 with unit id 45
		// turns [10, 20, 30] into [10, 45, 30].
		tempList[selectMember-1] = userUnit==null?0:userUnit.id;
		
		var jsonStr = JsonObject.JsonEncode(tempList);

		// Only the unit list is sent; the empty equipment string leaves that parameter out of the
		// request.
		yield return OrganizeParty(party, "", jsonStr);
	}
	
	
	//引数に有れば，そっちを優先する
	public IEnumerator OrganizeParty(UserPartyModel party, string equipJsonText = "", string unitJsonText = "", bool isRetry = true) {
		var co = OrganizeParty(party.number, party.type, equipJsonText, unitJsonText, isRetry);
		yield return co;
		yield return CustomIEnumrator.CurrentCast<int>(co);
	}
	
	/// <summary>
	/// 汎用パーティ編成.
	/// 引数に有れば，そっちを優先する
	/// </summary>
	public IEnumerator OrganizeParty(int number, int type, string equipJsonText = "", string unitJsonText = "", bool isRetry = true) {
		GameCore.instance.ActiveClick(false);
		
		var gameApi = new GameApi ();
		gameApi.AddParam ("scene", "unit/organize_party");
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("user_token", UserModel.myUser.LoginToken);
		gameApi.AddParam ("type",type);
		gameApi.AddParam ("number", number);
		// Null or empty JSON strings are not sent, so either list can be changed on its own.
		if(CustomString.IsNullOrEmpty(unitJsonText) == false) {
			gameApi.AddParam ("user_unit_id_list_json",unitJsonText);
		}
		if(CustomString.IsNullOrEmpty(equipJsonText) == false) {
			gameApi.AddParam ("user_item_id_list_json", equipJsonText);
		}
		
		yield return ExecuteAndNowLoad(gameApi, true, false);
		
		JsonObject result = null;
		if(isRetry) {
			// With retry on, the request arguments are stored in GameRetry.retryData before the
			// error check, so the OrganizeParty retry status has what it needs to resend.
			GameRetry.retryData = new GameRetry.PartyOrganizeRetryData(type, number, equipJsonText, unitJsonText);
			result = CheckErrorForJson(gameApi, GameRetry.RetryStatus.OrganizeParty, 0, false, false);
		}
		else {
			result = CheckErrorForJson(gameApi, 0, false);
		}
		
		if(result == null) {
			if(!gameApi.IsShowWindow) {
				GameCore.instance.ActiveClick(false);
			}
			// -1 is yielded for callers, and input is not re-enabled on this path.
			yield return -1;
			yield break;
		}
		
		// The response is applied to the user models first, and one extra frame passes before
		// OnPartyChange fires.
		GameDataModel.SetDataForUser(result);
		yield return GameDataModel.JunctionForUser(result);
		
		yield return null;
		
		OnPartyChange.Invoke();
		
		GameCore.instance.ActiveClick(true);
		yield return 1;
	}
}
