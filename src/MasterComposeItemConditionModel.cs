/*
 * Holds one material requirement of a compose recipe read from JSON: the recipe id, the material
 * item id, the count needed per compose and a show type. GetMaxCompose turns the user's holding of
 * that material into how many composes it covers.
 */
using UnityEngine;

public class MasterComposeItemConditionModel : BaseModel
{
	int _masterComposeItemId;
	int _masterItemId;
	int _count;
	int _showType;

	MasterItemModel _masterItem;

	public MasterComposeItemConditionModel(object jsonString)
	{
		SetData(jsonString);
	}

	public MasterComposeItemConditionModel() {}

	public override void SetData(object jsonString)
	{
		JsonObject jso = new JsonObject(jsonString);

		_masterComposeItemId = jso.GetInt("master_compose_item_id");
		_masterItemId = jso.GetInt("master_item_id");
		_count = jso.GetInt("count");
		_showType = jso.GetInt("show_type");
	}

	public int masterComposeItemId {
		get {
			return this._masterComposeItemId;
		}
	}
	public int masterItemId {
		get {
			return this._masterItemId;
		}
	}
	public int count {
		get {
			return this._count;
		}
	}
	
	/// <summary>
	///  表示タイプ　（0:すべて表示・現在の個数表示、1:最低1個持っていたら、現在の個数表示）
	/// </summary>
	/// <returns>The type.</returns>
	public int showType {
		get {
			return this._showType;
		}
	}
	
	/// <summary>
	/// Only show type 0 counts as show-all; every other value is false here.
	/// </summary>
	public bool IsShowTypeAll {
		get {
			return showType == 0;
		}
	}

	public MasterItemModel MasterItem {
		get {
			if(this._masterItem == null) {
				this._masterItem = MasterItemModel.FindId(masterItemId);
			}
			return this._masterItem;
		}
	}

	public int GetMaxCompose {
		get {
			int src = UserItemModels.Instance.GetComposeCount(this.masterItemId);
			int cnt = this.count;
			// Integer division truncates: 7 held with 3 needed per compose gives 2.
			return src / cnt;
		}
	}
}
