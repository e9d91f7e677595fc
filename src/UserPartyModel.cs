/*
 * Holds one party: four unit ids in numbered slots, plus the user item ids equipped to the party.
 * It has queries that resolve those ids into unit and item models. Equipment edits are kept apart
 * from the committed item list and are recorded in a pending list, where a positive id means an
 * addition and a negative id means a removal. The pending list is merged only when the
 * server-bound list is built or when the count and cost limits are checked. The resolved item and
 * master item lists are cached on first read, so they show only the committed ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserPartyModel : BaseModel {

	private int _number;
	private int _member1;
	private int _member2;
	private int _member3;
	private int _member4;
	private int _id;
	private int _userId;
	public const int PartyTypeQuest = 1;
	public const int PartyTypeStudy = 2;
	/// <summary>
	/// Built lazily by GetUserItemList from _userItemIdList and kept until set back to null.
	/// </summary>
	private List<UserItemModel> _userItemList;
	/// <summary>
	/// Built lazily by GetMasterItemList from the cached user item list; in this code only
	/// DeepClone resets it, and only on the copy.
	/// </summary>
	private List<MasterItemModel> _masterItemList;
	/// <summary>
	/// A party built with the parameterless or party-number constructor keeps status 1 and type
	/// PartyTypeQuest.
	/// </summary>
	private int _status = 1;
	private int _type = 1;

	/// <summary>
	/// The committed item ids as received from the server; duplicates are allowed and
	/// EquipUserItemCount counts them.
	/// </summary>
	private List<int> _userItemIdList = new List<int>();
	/// <summary>
	/// Pending edits applied in insertion order: id 9 means add item 9, and -9 means remove one
	/// copy of item 9.
	/// </summary>
	private List<int> _tempUserItemIdList = new List<int>();

//分割線============================================================================================
// コンストラクタ
//分割線============================================================================================
	public UserPartyModel (object jsonString) {
 		SetData (jsonString);
	}
	public UserPartyModel () {
	}
	/// <summary>
	/// Creates an empty party in slot partyNum for the current user; all member ids stay 0 and the
	/// id stays 0.
	/// </summary>
	public UserPartyModel (int partyNum) {
		_number = partyNum;
		_userId = UserModel.myUser.userId;
	}

//分割線============================================================================================
// APIから受け取ったデータをセット
//	__ID__		：idも返します
//	__NUMBER__	：パーティ番号
//	__MEMBER_1__～__MEMBER_4__ :
//		パーティメンバー
//分割線============================================================================================
	public override void SetData (object jsonString) {
		JsonObject json = new JsonObject (jsonString);

		_number = json.GetInt("number");
		_member1 = json.GetInt("member_1");
		_member2 = json.GetInt("member_2");
		_member3 = json.GetInt("member_3");
		_member4 = json.GetInt("member_4");

		JsonObject jsonList = new JsonObject(json.GetString("user_item_id_list_json"));
		List<object> liveObjectList = jsonList.GetList();
		// Ids are appended to whatever _userItemIdList already holds, and _userItemList is reset
		// just below so it is rebuilt from them.
		foreach (object jsonObject in liveObjectList)
		{
			_userItemIdList.Add(System.Convert.ToInt32(jsonObject));
		}
		_userItemList = null;
		_status = json.GetInt("status");
		_id = json.GetInt("id");
		_type = json.GetInt("type");
		// A missing or non-positive type falls back to the quest party type.
		if (_type <=0) _type = PartyTypeQuest;
		_userId = json.GetInt("user_id");
	}

//分割線============================================================================================
// メンバー用
// 設定で値が変わるので変数ではなくプロパティにしてます
//分割線============================================================================================
	public static int MaxParty{
		get{ return 8; }
	}
	public static int MaxMember{
		get{ return 4; }
	}
	public int number{
		get{ return _number; }
	}
	public int userId{
		get{ return _userId; }
	}
	public int type{
		get{ return _type; }
	}
	public int member1{
		get{ return _member1; }
	}
	public int member2{
		get{ return _member2; }
	}
	public int member3{
		get{ return _member3; }
	}
	public int member4{
		get{ return _member4; }
	}
	public UserUnitModel member_1{
		get{ return UserUnitModel.FindId(_member1); }
	}
	public UserUnitModel member_2{
		get{ return UserUnitModel.FindId(_member2); }
	}
	public UserUnitModel member_3{
		get{ return UserUnitModel.FindId(_member3); }
	}
	public UserUnitModel member_4{
		get{ return UserUnitModel.FindId(_member4); }
	}
	public override int status {
		get { return _status; }
	}
	public override int id{
		get{ return _id; }
	}
	
	/// <summary>
	/// Always returns four raw ids in slot order, including 0 or ids that resolve to no unit.
	/// </summary>
	public List<int> UnitUnitIdList
	{
		get
		{
			List<int> result = new List<int>();
			result.Add(member1);
			result.Add(member2);
			result.Add(member3);
			result.Add(member4);
			return result;
		}
	}
	/// <summary>
	/// どのメンバーもパーティに登録していない場合はtrue
	/// 全員一人もパーティに登録していない場合
	/// </summary>
	/// <returns></returns>
	public bool IsNoMemberUnit()
	{
		// Looks only at the raw ids, so a slot holding an id with no matching unit still counts as
		// filled here, unlike CheckParty().
		if(_member1 <= 0 && _member2 <= 0 && _member3 <= 0 && _member4 <= 0)
			return true;
		return false;
	}

	//分割線============================================================================================
	// メンバー取得関係
	//分割線============================================================================================
	/// <summary>
	/// 指定した番号のメンバー（UserUnitModel）を返す
	/// </summary>
	/// <returns>The memeber.</returns>
	/// <param name="member">Member.</param>
	public UserUnitModel GetMemeber(int member)
	{
		// Slots are 1-based; any other value, such as 0 or 5, returns null.
		if(member == 1) return member_1;
		if(member == 2) return member_2;
		if(member == 3) return member_3;
		if(member == 4) return member_4;
		return null;
	}

	/// <summary>
	/// リストの中にメンバー（UserUnitModel）が入っているリストを返す
	/// </summary>
	/// <returns>The member list.</returns>
	public List<UserUnitModel> GetMemberList()
	{
		List<UserUnitModel> retList = new List<UserUnitModel>();
		// Each member_N property runs UserUnitModel.FindId, twice per slot here, and slots with no
		// matching unit are left out.
		if(member_1 != null)retList.Add(member_1);
		if(member_2 != null)retList.Add(member_2);
		if(member_3 != null)retList.Add(member_3);
		if(member_4 != null)retList.Add(member_4);

		return retList;
	}

	/// <summary>
	/// 渡されたユーザーユニットIDがパーティにいるかどうか
	/// </summary>
	/// <param name="userUnitId">User unit identifier.</param>
	public bool CheckParty(int userUnitId)
	{
		// A userUnitId of 0 matches any empty slot holding 0.
		if(_member1 == userUnitId) return true;
		if(_member2 == userUnitId) return true;
		if(_member3 == userUnitId) return true;
		if(_member4 == userUnitId) return true;
		return false;
	}

	public int CheckPartyNum(int userUnitId)
	{
		// Returns the 1-based slot of the first match, or -1 when there is none.
		if(_member1 == userUnitId) return 1;
		if(_member2 == userUnitId) return 2;
		if(_member3 == userUnitId) return 3;
		if(_member4 == userUnitId) return 4;
		return -1;
	}

	/// <summary>
	/// パーティにメンバがいるかどうか
	/// </summary>
	/// <returns><c>true</c> if this instance check party; otherwise, <c>false</c>.</returns>
	public bool CheckParty()
	{
		// どれかのメンバがあればokにしたい
		if(member_1 != null) return true;
		if(member_2 != null) return true;
		if(member_3 != null) return true;
		if(member_4 != null) return true;
		return false;
	}

	//分割線============================================================================================
	// アリーナ用
	//分割線============================================================================================
	public bool CheckArena()
	{
		// A party is arena-valid only if at least one slot resolves to a unit and no two resolved
		// units share a masterUnitId.
		if(!CheckParty()) return false;

		for (int i=1; i<=UserPartyModel.MaxMember; i++) {
			int id_1 = 0;
			id_1 = (GetMemeber(i) != null) ? GetMemeber(i).masterUnitId : -1 ;
			// Missing units (-1) and master ids below 1 are never compared. Example: slots 1 and 3
			// both with masterUnitId 12 make the method return false at i=1, j=3.
			if( id_1 < 1 ) continue; 
			for (int j=1; j<=UserPartyModel.MaxMember; j++) {
				if( i == j ) continue;
				int id_2 = (GetMemeber(j) != null) ? GetMemeber(j).masterUnitId : -1;
				if( id_1 == id_2 ) return false;
			}
		}
		return true;
	}

	public int GetEquipParam( BaseUnitModel unit, int type )
	{
		// The equipped master items and the combined target bits of the members are handed to
		// GameCalc, which works out the value for the given unit and type.
		List<MasterItemModel> item_master = GetMasterItemList;
		return GameCalc.PartyEquipItemParam( unit, type, item_master, PartyTargetBit );
	}

	//分割線============================================================================================
	// アイテム
	//分割線============================================================================================
	public List<int> userItemIdList{
		get{ return _userItemIdList; }
	}
	
	public List<UserItemModel> GetUserItemList{
		get{
			// Ids with no UserItemModel are dropped; pending edits in _tempUserItemIdList are not
			// applied here.
			if (_userItemList == null) {
				List<UserItemModel> list = new List<UserItemModel>();
				foreach (int id in _userItemIdList) {
					UserItemModel model = UserItemModels.Instance.FindId(id);
					if (model != null) {
						list.Add(model);
					}
				}
				_userItemList = list;
			}
			return _userItemList;
		}
	}
	
	public List<int> masterItemIdList{
		get{
			List<MasterItemModel> masterList = GetMasterItemList;
			List<int> retList = new List<int>();
			foreach (MasterItemModel model in masterList) {
				retList.Add(model.id);
			}
			return retList;
		}
	}
	
	public List<MasterItemModel> GetMasterItemList{
		get{
			// Items without a MasterItem are skipped, so this list can be shorter than
			// userItemIdList.
			if (_masterItemList == null) {
				_masterItemList = new List<MasterItemModel> ();
				List<UserItemModel> itemList = GetUserItemList;
				foreach (UserItemModel model in itemList) {
					if (model.MasterItem != null) {
						_masterItemList.Add (model.MasterItem);
					}
				}
			}
			return _masterItemList;
		}
	}
	
	public string UserItemIdListToJsonString()
	{
		// The encoded list includes pending adds and removals, not just the committed ids.
		List<int> userItemIdList = UserItemIdList();
		return JsonObject.JsonEncode(userItemIdList);
	}
	
	public void TempClear()
	{
		_tempUserItemIdList.Clear ();
	}
	
	// サーバーチェック用のuseritem_idリスト(_useItemIdList + _tempUserItemIdList)
	private List<int> UserItemIdList() {
		// Starts from a copy so the committed list is never changed. Example: committed [5,7,5]
		// with pending [9,-5] gives [5,7,5,9], then one 5 is removed to give [7,5,9].
		List<int> retUserItemIdList = new List<int>(_userItemIdList);
		foreach (int id in _tempUserItemIdList){
			if (id >= 0){
				retUserItemIdList.Add (id);
			}else{
				// List.Remove drops only the first matching copy and does nothing when the id is
				// absent.
				retUserItemIdList.Remove(Mathf.Abs(id));
			}
		}
		return retUserItemIdList;
	}
	
	public bool IsHaveUserItemList(int userItemId)
	{
		// Checks committed ids only, so an item added in the pending list is not found.
		return _userItemIdList.Contains (userItemId);
	}
	
	public int EquipUserItemCount(int userItemId)
	{
		int count = 0;
		foreach (int itemId in _userItemIdList) {
			if (itemId == userItemId) {
				count++;
			}
		}
		return count;
	}

	public bool AddUserItemList(int userItemId)
	{
		// Always succeeds; the limits are checked afterwards through IsEnableEquipUserItem.
		_tempUserItemIdList.Add (userItemId);
		return true;
	}
	
	public bool SubUserItemList(int userItemId)
	{
		// A removal is recorded only for an item in the committed list, stored as its negated id.
		if (IsHaveUserItemList (userItemId)) {
			_tempUserItemIdList.Add (-userItemId);
			return true;
		} else {
			return false;
		}
	}
	
	public int CalcTotalUserItemCost{
		get{
			int result = 0;
			// Sums costs over the cached committed items, skipping entries without a MasterItem.
			if (!CustomList.IsEmpty(GetUserItemList))	{
				foreach (UserItemModel model in GetUserItemList) {
					if (model == null || model.MasterItem == null)
						continue;
					result += model.MasterItem.cost;
				}
			}
			return result;
		}
	}
	
	public int CalcTotalUserItemAndTempCost{
		get{
			int result = CalcTotalUserItemCost;
			List<int> tempList = _tempUserItemIdList;
			// Each pending id is looked up as stored; removal entries are not subtracted, and only
			// ids that resolve to a model add a cost.
			foreach (int id in tempList) {
				UserItemModel m = UserItemModels.Instance.FindId(id);
				if (m != null) {
					result += m.MasterItem.cost;
				}
			}
			return result;
		}
	}
	
	/// <summary>
	/// True only when neither the count limit nor the cost limit is exceeded.
	/// </summary>
	public bool IsEnableEquipUserItem()
	{
		// The cost check runs only when the count limit passes.
		bool result = !IsMaxEquipUserItem;
		
		if (result) {
			result = !IsCheckEquipItemCost;
		}
		return result;
	}
	
	/// <summary>
	/// パーティ装備個数最大チェック
	/// </summary>
	public bool IsMaxEquipUserItem{
		// Uses the merged list, so pending adds and removals count; reaching the limit exactly is
		// still allowed. Example: a limit of 10 with 11 ids returns true.
		get{ return UserItemIdList().Count > MasterDefineModel.MaxPartyEquipItem(); }
	}
	
	/// <summary>
	/// 装備金額チェック
	/// </summary>
	public bool IsCheckEquipItemCost{
		get{
			
			bool result = false;
			
			// パーティ一時処理かどうかをチェック(tempが装備金額を変えます
			bool isParty = false;
			// The cost check runs only when at least one pending entry is an addition; removals
			// alone never exceed the cost.
			foreach (int id in _tempUserItemIdList) {
				if(id >= 0){
					isParty =true;
				}
			}
			
			if (isParty){
				
				int userCost = UserModel.myUser.equipCost;
				int useCost = CalcTotalUserItemAndTempCost;
				
				// Example: equipCost 100, committed items costing 80 and a pending add costing 30
				// give 110, so the result is true.
				result = userCost < useCost;
			}
			
			return result;
		}
	}
	
	//==========================================================================================
	// 装備させているアイテムからステータスを割り出す
	//==========================================================================================
	public int PartyTargetBit{
		get{
			int bit = 0;
			foreach (UserUnitModel m in GetMemberList()) {
				if(m == null) continue;
				
				// Starts from 0 and folds in each resolved member's TargetBit with
				// CustomInt.OnBit.
				bit = CustomInt.OnBit(bit,m.TargetBit);
			}
			return bit;
		}
	}

	//分割線============================================================================================
	// クローン
	//分割線============================================================================================
	public UserPartyModel Clone() {
		// The copy is shallow, so both objects share the same item id lists and caches, and edits
		// through one show in the other.
		UserPartyModel pm = (UserPartyModel)this.MemberwiseClone();
		return pm;
	}
	public UserPartyModel DeepClone() {
		UserPartyModel pm = (UserPartyModel)this.MemberwiseClone();
		// The copy gets its own committed list, an empty pending list and empty caches, so pending
		// edits are not carried over.
		pm._userItemIdList = new List<int>(userItemIdList);
		pm._userItemList = null;
		pm._tempUserItemIdList = new List<int>();
		pm._masterItemList = null;
		return pm;
	}

}
