using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バトル中にアイテムを消費するかどうかのクラス
/// </summary>
[System.Serializable]
public class GameBattleItemManager {
	[SerializeField]
	List<int> useItemList = new List<int> ();
	[SerializeField]
	List<int> possibleItemList = new List<int> ();

	/// <summary>
	/// 使ったアイテム
	/// </summary>
	public List<int> UsetemList{
		get{ 
			return useItemList;
		}
	}
	/// <summary>
	/// 使える残りアイテム
	/// </summary>
	/// <value>The possible item list.</value>
	public List<int> PossibleItemList{
		get{ 
			return possibleItemList;
		}
	}

	/// <summary>
	/// 使ったアイテム
	/// </summary>
	public void AddUseItem(int id) {
		useItemList.Add (id);
	}
	/// <summary>
	/// チェックだけのアイテム
	/// </summary>
	public void AddPossibleItem(int id) {
		possibleItemList.Add (id);
	}
	/// <summary>
	/// チェックだけのアイテム
	/// </summary>
	public bool AddPossibleItem(int id,int itemMax) {
		// Caps how many times one user item id can be listed as usable; at itemMax it is refused
		// and false is returned.
		if (possibleItemList.FindAll (x => x == id).Count < itemMax) {
			AddPossibleItem (id);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 再利用するなら
	/// </summary>
	public void Reset(){
		useItemList.Clear ();
		possibleItemList.Clear ();
	}
	/// <summary>
	/// 使った個数
	/// </summary>
	/// <returns>The use item count.</returns>
	public int UseItemCount(int id) {
		return useItemList.FindAll (x => x == id).Count;
	}


	/// <summary>
	/// 使える(残り)アイテムを取得
	/// </summary>
	/// <returns>The possible items.</returns>
	List<GameItemModel> GetPossibleItems() {
		var list = new List<GameItemModel> ();
		foreach (var i in PossibleItemList) {
			var item = UserItemModels.Instance.FindId (i);
			// Usable entries are grouped by master item, so several user items of one kind make a
			// single entry.
			var g = list.Find (x => x.masterItemId == item.masterItemId);
			if (g == null) {
				g = new GameItemModel ();
				g.SettingId (item.masterItemId);
				g.AddPossible (i);
				list.Add (g);
			} else {
				g.AddPossible (i);
			}
		}
		return list;
	}

	/// <summary>
	/// バトル中に使えるアイテムを取得
	/// </summary>
	/// <returns>The battle item list.</returns>
	public List<GameItemModel> GetBattleItems() {
		var list = GetPossibleItems ();
		foreach (var i in UsetemList) {
			var item = UserItemModels.Instance.FindId (i);
			var g = list.Find (x => x.masterItemId == item.masterItemId);
			// Used items whose master item is not in the usable list are not counted.
			if (g != null) {
				g.AddUse (i);
			}
		}
		// 0のアイテムを取る
		list.RemoveAll (x => x.count <= 0);
		return list;
	}
	public GameItemModel GetBattleItem(int userItemId) {
		var list = GetBattleItems ();
		return list.Find (x => x.GetSaveUserItemId() == userItemId);
	}



}
