/*
 * StartInit builds the screen once through UpdateUI. UpdateUI binds the item list and sale buttons
 * to TownController coroutines, then walks SHOP_TYPES in order and adds one button for each shop
 * that MasterTownModels.GetShops returns for that type. An open shop's button shows its name, and
 * a tap loads that shop's item list by id. A closed shop's button shows its NeedDisplay text, and
 * a tap shows that text in a warning. The grid is laid out once, after every button exists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The town (scene TownTop): one button per shop that makes or strengthens equipment and
/// materials (the open ones and the next to open, as MasterTownModels.GetShops lists them), and
/// the item list and item sale buttons.
/// </summary>
public class TownTopAction : CommonUIAction
{
	[System.Serializable]
	public class View
	{
		public UIGrid grid;
		public GameObject btnHave;
		public GameObject btnSell;
	}
	[SerializeField]
	private View view;

	/// <summary>The shop types shown, in order.</summary>
	static readonly int[] SHOP_TYPES =
	{
		TownType.WepCr, TownType.WepSt, TownType.ProtectCr, TownType.ProtectSt,
		TownType.AccesaryCr, TownType.AccesarySt, TownType.MaterialCr, TownType.MaterialSt,
	};

	protected override void StartInit()
	{
		base.StartInit();
		UpdateUI();
	}

	public void UpdateUI()
	{
		GameView.UpdateButtonAction(view.btnHave, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().Have()));
		GameView.UpdateButtonAction(view.btnSell, () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().Sell()));

		// Without a grid the buttons go under Objects, and no Reposition lays them out.
		GameObject parent = view.grid != null ? view.grid.gameObject : Objects;
		foreach (int type in SHOP_TYPES)
		{
			foreach (MasterTownModel town in MasterTownModels.Instance.GetShops(type))
			{
				CreateTownButton(parent, town);
			}
		}
		if (view.grid != null)
		{
			view.grid.Reposition();
		}
	}

	private void CreateTownButton(GameObject parent, MasterTownModel town)
	{
		GameObject obj = GameView.CreateObject("UI/Town/ButtonTown", parent);
		obj.name = town.id.ToString();
		var label = CustomGameObject.FindChild(obj, "Label").GetComponent<UILabel>();
		label.text = town.IsOpen ? town.name : town.NeedDisplay;
		var icon = CustomGameObject.FindChild(obj, "Icon").GetComponent<UISprite>();
		icon.spriteName = town.IconSpriteKey;
		var townId = town.id;
		// The closure reads town.IsOpen when tapped, so the shop's state at that moment, not when
		// the button was built, picks the warning or the item list.
		GameView.UpdateButtonAction(obj, () =>
		{
			if (!town.IsOpen)
			{
				WarningAction.CreateSingle(Localization.Get("CONFIRMATION"), town.NeedDisplay, Localization.Get("CLOSE"), 1000);
				return;
			}
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TownController>().ItemList(townId));
		});
	}

	public override string GetTitleName()
	{
		return Localization.Get("TownTop_Header_Title");
	}

	public override int GetFooterType()
	{
		return FooterType.Compose;
	}
}
