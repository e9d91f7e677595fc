/*
 * StartInit places the party status panel, binds the auto button to EquipController.AutoPartyItem,
 * subscribes UpdateList to PartyController.OnPartyChange, builds the list once and points the
 * header's back at UnitController.Top. UpdateList destroys the icons it made before and rebuilds
 * one for each equipment item held. An icon is marked as set when the party selected now holds
 * that item's id. A tap toggles that id in the selected party and sends the whole party with
 * PartyChangeEquip.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// The party's equipment (scene UnitEquipPage): the selected party with its items, and every
/// equipment item held; a tap puts the item on the party or takes it off (sent at once with
/// PartyController.PartyChangeEquip), and the auto button opens the automatic equip window.
/// </summary>
public class UnitEquipPageAction : CommonUIAction
{
	[System.Serializable]
	public class View
	{
		public GameObject statusPos;
		public UIGrid grid;
		public GameObject btnAuto;
	}
	[SerializeField]
	private View view;

	private List<ItemIconAction> icons = new List<ItemIconAction>();

	protected override void StartInit()
	{
		base.StartInit();
		if (view.statusPos != null)
		{
			UnitPartyStatusAction.Create(view.statusPos);
		}
		GameView.UpdateButtonAction(view.btnAuto, () =>
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().AutoPartyItem());
		});
		// AddTo ties the subscription to this object, so rebuilds stop once the page is destroyed.
		GameCore.instance.LoadC<PartyController>().OnPartyChange.AsObservable().Subscribe(_ => UpdateList()).AddTo(gameObject);
		UpdateList();
		onHeaderBacked = () =>
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Top());
		};
	}

	public void UpdateList()
	{
		// Only icons listed here are removed; emptying the list afterwards keeps repeated rebuilds
		// from stacking icons.
		foreach (var icon in icons)
		{
			Destroy(icon.gameObject);
		}
		icons.Clear();

		UserPartyModel party = UserPartyModels.Instance.GetNowSelect();
		GameObject parent = view.grid != null ? view.grid.gameObject : Objects;
		foreach (UserItemModel userItem in UserItemModels.Instance.GetEquipUserItem())
		{
			ItemIconAction icon = ItemIconAction.Create(parent, userItem);
			// With no selected party every icon shows as not set, and a tap on it does nothing.
			icon.SetShowSet(party != null && party.IsHaveUserItemList(userItem.id));
			var item = userItem;
			icon.SetButtonAction(_ => ActionItem(item));
			icons.Add(icon);
		}
		if (view.grid != null)
		{
			view.grid.Reposition();
		}
	}

	private void ActionItem(UserItemModel userItem)
	{
		UserPartyModel party = UserPartyModels.Instance.GetNowSelect();
		if (party == null)
		{
			return;
		}
		if (party.IsHaveUserItemList(userItem.id))
		{
			party.SubUserItemList(userItem.id);
		}
		else
		{
			party.AddUserItemList(userItem.id);
		}
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().PartyChangeEquip(party));
	}

	public override string GetTitleName()
	{
		return Localization.Get("UnitEquipPage_Header_Title");
	}

	public override int GetFooterType()
	{
		return FooterType.Unit;
	}
}
