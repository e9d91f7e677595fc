/*
 * Drives the unit sell list page and keeps the chosen unit ids in the shared GameValue.selectList.
 * StartInit empties that list, wires the sell and auto-pick buttons and refreshes the counters.
 * Tapping a unit toggles its id and redraws only that tile, while a favourite-change event
 * triggers a full reload. The sell button hands the list and its gold total to
 * UnitSellController.Confirm. The auto-pick coroutine rebuilds the list from low-rarity
 * candidates, up to GameValue.unitSellMax.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UniRx;

public class UnitSellPageAction : UnitPageCommonAction
{
	[SerializeField]
	GameObject sellBtn;
	[SerializeField]
	GameObject recommendationBtn;

	[SerializeField]
	UILabel text1Label;
	[SerializeField]
	UILabel text2Label;
	[SerializeField]
	UILabel text3Label;

	override protected string prefix
	{
		get{return "sell_list_unit";}
	}

	override protected void StartInit()
	{
		base.StartInit();
		// A fresh list each time the page starts, so no selection carries over from an earlier
		// visit.
		GameValue.selectList = new List<int>();
		UpdateUI();
		// The sell confirmation window also raises this event when a unit is removed there, so
		// this page recounts afterwards.
		GameCore.instance.LoadC<UnitController>().onFavariteChange
			.AsObservable()
				.Subscribe(_ => 
				           {
					CheckSelectList();
					Reload();
				})
				.AddTo(gameObject);
		onHeaderBacked = () => GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Top());

	}

	override protected void StartTrasitionEnd()
	{
		base.StartTrasitionEnd();
	}

	public void UpdateUI()
	{
		if(sellBtn != null)
		{
			GameView.UpdateButtonAction(sellBtn, ActionDicision);
		}
		if(recommendationBtn != null)
		{
			GameView.UpdateButtonAction(recommendationBtn, () => StartCoroutine(CorActionRecommendation()));
		}
		Reload();
		UpdateNowPageList();
		InitPage();
	}

	/// <summary>
	/// Does nothing when no unit is selected; the gold passed along is recomputed from the current
	/// selection.
	/// </summary>
	public void ActionDicision()
	{
		if(GameValue.selectList.Count > 0)
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitSellController>().Confirm(GameValue.selectList, GetSell));
		}
	}

	/// <summary>
	/// Updates the selected/limit counter, the gold the selection would fetch and the player's
	/// money, then redraws the visible page.
	/// </summary>
	void Reload()
	{
		text1Label.text = string.Format("{0}/{1}", GameValue.selectList.Count,  GameValue.unitSellMax);
		text2Label.text = GetSell.ToString();
		text3Label.text = UserModel.myUser.money.ToString();
		UpdateNowPageList();
	}

	/// <summary>
	/// Sets the same counters as Reload but skips redrawing the page, for a change that affects one
	/// tile.
	/// </summary>
	void Reload2()
	{
		text1Label.text = string.Format("{0}/{1}", GameValue.selectList.Count,  GameValue.unitSellMax);
		text2Label.text = GetSell.ToString();
		text3Label.text = UserModel.myUser.money.ToString();
	}

	int GetSell
	{
		get
		{
			return UserUnitModels.Instance.CalcSellTotalGold(GameValue.selectList);
		}
	}

	/// <summary>
	/// Clicks are blocked for the whole run and restored at the end; the yields spread the work
	/// over several frames.
	/// </summary>
	IEnumerator CorActionRecommendation()
	{
		GameCore.instance.ActiveClick(false);

		GameValue.selectList.Clear();

		// Non-bonus candidates must be sellable, have totalPlus of 0 or less, and have either
		// rareMax at most 3 or rare at most 2; sorting by ascending rare puts the lowest rarity
		// first.
		List<UserUnitModel> unitList = UserUnitModels.Instance.FindAll((x) => x.IsSell && (x.rareMax <= 3 || x.rare <= 2) && x.totalPlus <= 0 && x.masterUnit.isBonusUnit == false);
		yield return null;
		unitList.Sort((x, y) => x.rare - y.rare);

		// Bonus units with rare at most 2 are appended after every non-bonus candidate, so they
		// are picked only when the non-bonus ones run out before the limit.
		List<UserUnitModel> bonusUnitList = UserUnitModels.Instance.FindAll((x) => x.IsSell && x.totalPlus <= 0 && x.masterUnit.isBonusUnit && (x.rare <= 2));
		bonusUnitList.Sort((x, y) => x.rare - y.rare);

		unitList.AddRange(bonusUnitList);
		yield return null;

		// The limit test follows each add, so at least one candidate is taken whenever any exist;
		// e.g. with unitSellMax 20 and 35 candidates, the first 20 are selected.
		int addNum = 0;
		foreach(UserUnitModel unit in unitList)
		{
			GameValue.selectList.Add(unit.id);
			++addNum;
			if(addNum >= GameValue.unitSellMax)
			{
				break;
			}
		}
		yield return null;
		Reload();
		UpdateNowPageList();
		yield return null;
		// The notice includes the no-candidate text only when nothing was picked.
		if(CustomList.IsEmpty(GameValue.selectList))
		{
			WarningAction.CreateFitSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_UnitSellAutoDetail_None") + Localization.Get("Warning_UnitSellAutoDetail"), Localization.Get("CLOSE"), () => {} );
		}
		else
		{
			WarningAction.CreateFitSingle(Localization.Get("CONFIRMATION"), Localization.Get("Warning_UnitSellAutoDetail"), Localization.Get("CLOSE"), () => {} );
		}

		GameCore.instance.ActiveClick(true);
	}

	override public GameObject CreateData(int id, int index)
	{
		GameObject obj = SellDollAction.Create(GetUnitPanel(index), id);
		// Names the tile by index modulo panelCount; e.g. with panelCount 12, index 13 is named
		// "1".
		obj.name = (index % panelCount).ToString();
		return obj;
	}

	override public void LoadData(GameObject obj, int id)
	{
		obj.GetComponent<SellDollAction>().Load(id);

	}

	/// <summary>
	/// Toggles the tapped unit: a selected id is always removed, but an unselected one is added
	/// only if IsSell. Afterwards only the tile at the unit's position in sortUnits is reloaded.
	/// </summary>
	override public void ActionUnitSelect(object param)
	{
		UserUnitModel unit = param as UserUnitModel;
		if(GameValue.selectList.Contains(unit.id))
		{
			GameValue.selectList.Remove(unit.id);
		}
		else
		{
			if(!unit.IsSell) return;
			GameValue.selectList.Add(unit.id);
		}
		Reload2();
		int sortId = sortUnits.FindIndex(x => x.id == unit.id);
		LoadData(GetUnitObject(sortId), unit.id);
	}

	/// <summary>
	/// A long press opens the unit detail instead of changing the selection.
	/// </summary>
	override public void ActionUnitSelectLong(object param)
	{
		UserUnitModel model = param as UserUnitModel;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().DetailNoneParty(model, true));
	}

	override protected bool IsBottomDetail
	{
		get{return true;}
	}

	public override string GetTitleName ()
	{
		return Localization.Get("UnitSellPageList_Header_Title");
	}
}
