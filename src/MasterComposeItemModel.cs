/*
 * Holds one compose recipe read from JSON: the town, the produced item, the money cost and a
 * priority. Its material requirements are MasterComposeItemConditionModel rows, found through
 * MasterComposeItemConditionModels by recipe id and cached on first use. The check, limit and
 * visibility methods all walk that list against the user's items and money.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterComposeItemModel : BaseModel
{
	int _id;
	int _masterTownId;
	int _masterItemId;
	int _needMoney;
	int _priority;
	
	List<MasterComposeItemConditionModel> _masterComposeItemConditionList;
	
	MasterItemModel _masterItem;
	
	public MasterComposeItemModel(object jsonString)
	{
		SetData(jsonString);
	}
	
	public MasterComposeItemModel() {}
	
	public override void SetData(object jsonString)
	{
		JsonObject jso = new JsonObject(jsonString);
		
		_id = jso.GetInt("id");
		_masterTownId = jso.GetInt("master_town_id");
		_masterItemId = jso.GetInt("master_item_id");
		_needMoney = jso.GetInt("need_money");
		_priority = jso.GetInt("priority");
	}

	public override int id {
		get {
			return this._id;
		}
	}
	public int masterTownId {
		get {
			return this._masterTownId;
		}
	}
	public int masterItemId {
		get {
			return this._masterItemId;
		}
	}
	public int needMoney {
		get {
			return this._needMoney;
		}
	}

	public int priority {
		get {
			return this._priority;
		}
	}

	public List<MasterComposeItemConditionModel> MasterComposeItemConditionList {
		get {
			if(this._masterComposeItemConditionList == null) {
				this._masterComposeItemConditionList = MasterComposeItemConditionModels.Instance.FindAll(x => x.masterComposeItemId == this.id );
			}
			return this._masterComposeItemConditionList;
		}
	}

	public bool CheckCompose(int count = 1) {
		foreach(var compose in MasterComposeItemConditionList) {
			// Each material must cover its per-compose count times count; a material needing 3
			// with count 2 needs 6 held. A recipe with no materials passes.
			if(UserItemModels.Instance.GetComposeCount(compose.masterItemId) < (compose.count * count) ) {
				return false;
			}
		}
		return true;
	}

	public bool CheckCompose2(int count = 1) {
		foreach(var compose in MasterComposeItemConditionList) {
			// Same test as CheckCompose, but holdings are counted with GetItemsCount instead of
			// GetComposeCount.
			if(UserItemModels.Instance.GetItemsCount(compose.masterItemId) < (compose.count * count) ) {
				return false;
			}
		}
		return true;
	}

	public int MaxComposeCount() {
		// This starting cap is returned unchanged when there are no materials and no money cost.
		int max = 999999;
		//素材チェック
		foreach(MasterComposeItemConditionModel mcim in MasterComposeItemConditionList) {
			int tmp = mcim.GetMaxCompose;
			if(max > tmp) {
				max = tmp;
			}
		}
		
		if(needMoney > 0) {
			// Money caps the result the same way: materials allowing 4 with 1000 money at 300 each
			// gives 3.
			int tmp = UserModel.myUser.money / needMoney;
			if(max > tmp) {
				max = tmp;
			}
		}
		return max;
	}

	/// <summary>
	/// リストに表示するか判断（表示条件に未所持素材が入っていたら、リストに表示しない）
	/// </summary>
	/// <returns><c>true</c>, if show list was ised, <c>false</c> otherwise.</returns>
	public bool IsShowList() {
		foreach(var compose in MasterComposeItemConditionList) {
			// Show type 0 is skipped; only show type 1 with none held hides the recipe, and any
			// other show type lets it through.
			if(compose.IsShowTypeAll) {
				continue;
			}
			//！未所持か
			if(	(compose.showType == 1) && 	((UserItemModels.Instance.GetItemsCount(compose.masterItemId)  <= 0)) ) {
				return false;
			}
		}
		return true;
	}
	
	public MasterItemModel MasterItem {
		get {
			if(this._masterItem == null) {
				this._masterItem = MasterItemModel.FindId(masterItemId);
			}
			return this._masterItem;
		}
	}
}
