/*
 * Holds an NPC party read from server JSON: four NPC unit ids and a list of master item ids. The
 * ids are resolved into master item models on first read and cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserPartyNpcModel : BaseModel {

	private int _userId;
	private int _type;
	private int _userUnitNpcId1;
	private int _userUnitNpcId2;
	private int _userUnitNpcId3;
	private int _userUnitNpcId4;
	private List<MasterItemModel> _masterItemList;

	private List<int> _masterItemIdList = new List<int>();

	//分割線============================================================================================
	// コンストラクタ
	//分割線============================================================================================
	public UserPartyNpcModel (object jsonString) {
		SetData (jsonString);
	}
	public UserPartyNpcModel () {
	}

	//分割線============================================================================================
	// APIから受け取ったデータをセット
	//分割線============================================================================================
	public override void SetData (object jsonString) {
		JsonObject json = new JsonObject (jsonString);

		_userId = json.GetInt("user_id");
		_type = json.GetInt("type");
		// The userUnitId1 to userUnitId4 getters return these NPC unit ids.
		_userUnitNpcId1 = json.GetInt("user_unit_npc_id_1");
		_userUnitNpcId2 = json.GetInt("user_unit_npc_id_2");
		_userUnitNpcId3 = json.GetInt("user_unit_npc_id_3");
		_userUnitNpcId4 = json.GetInt("user_unit_npc_id_4");

		JsonObject jsonList = new JsonObject(json.GetString("master_item_id_list_json"));
		List<object> liveObjectList = jsonList.GetList();
		foreach (object jsonObject in liveObjectList)
		{
			// Ids are appended to the existing list; the cache is cleared just below so the next
			// read of masterItemList rebuilds from them.
			_masterItemIdList.Add(System.Convert.ToInt32(jsonObject));
		}
		_masterItemList = null;
	}

	//分割線============================================================================================
	// メンバー用
	// 設定で値が変わるので変数ではなくプロパティにしてます
	//分割線============================================================================================
	public int userId{
		get{ return _userId; }
	}
	public int type{
		get{ return _type; }
	}
	public int userUnitId1{
		get{ return _userUnitNpcId1; }
	}
	public int userUnitId2{
		get{ return _userUnitNpcId2; }
	}
	public int userUnitId3{
		get{ return _userUnitNpcId3; }
	}
	public int userUnitId4{
		get{ return _userUnitNpcId4; }
	}

	//==========================================================================================
	// 装備アイテム
	//==========================================================================================
	public List<int> masterItemIdList{
		get{ return _masterItemIdList; }
	}

	/// <summary>
	/// アイテムマスターリスト
	/// </summary>
	public List<MasterItemModel> masterItemList{
		get{
			// Built once from _masterItemIdList with MasterItemModel.FindId; ids with no master
			// are skipped, so the list can be shorter than the id list.
			if (_masterItemList == null) {
				_masterItemList = new List<MasterItemModel> ();
				foreach (int id in _masterItemIdList) {
					MasterItemModel model = MasterItemModel.FindId(id);
					if (model == null) continue;
					_masterItemList.Add(model);
				}
			}
			return _masterItemList;
		}
	}
}
