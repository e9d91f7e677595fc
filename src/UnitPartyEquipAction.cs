using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items a party carries into battle, as icons, with their total cost against the player's
/// equip cost (UserModel.equipCost, the limit the equip checks use).
/// </summary>
public class UnitPartyEquipAction : MonoBehaviour
{
	[System.Serializable]
	public class View
	{
		public UIGrid grid;
		public UILabel costLabel;
	}
	[SerializeField]
	private View view;

	/// <summary>The items of party number partyNumber.</summary>
	public static UnitPartyEquipAction Create(GameObject parent, int partyNumber)
	{
		var act = CreateObject(parent);
		act.Initilaze(partyNumber);
		return act;
	}

	/// <summary>The given items (an arena party's).</summary>
	public static UnitPartyEquipAction Create(GameObject parent, List<MasterItemModel> itemList)
	{
		var act = CreateObject(parent);
		act.Initilaze(itemList);
		return act;
	}

	private static UnitPartyEquipAction CreateObject(GameObject parent)
	{
		GameObject obj = GameView.CreateObject("UI/Unit/PartyEquip", parent);
		return CustomGameObject.AddComponentSafe<UnitPartyEquipAction>(obj);
	}

	public void Initilaze(int partyNumber)
	{
		UserPartyModel party = UserPartyModels.Instance.GetByNumber(partyNumber);
		Initilaze(party != null ? party.GetMasterItemList : new List<MasterItemModel>());
	}

	public void Initilaze(List<MasterItemModel> itemList)
	{
		GameObject parent = view.grid != null ? view.grid.gameObject : gameObject;
		foreach (ItemIconAction icon in parent.GetComponentsInChildren<ItemIconAction>(true))
		{
			Destroy(icon.gameObject);
		}
		int cost = 0;
		foreach (MasterItemModel item in itemList)
		{
			ItemIconAction.Create(parent, item);
			cost += item.cost;
		}
		if (view.grid != null)
		{
			view.grid.Reposition();
		}
		SetArenaCost(cost);
	}

	/// <summary>Shows cost against the player's equip cost.</summary>
	public void SetArenaCost(int cost)
	{
		if (view.costLabel != null)
		{
			view.costLabel.text = CustomString.Formats("{0}/{1}", cost, UserModel.myUser.equipCost);
		}
	}
}
