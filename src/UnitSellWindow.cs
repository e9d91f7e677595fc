/*
 * Shows the sell confirmation window for a list of unit ids, with the gold and crystal they yield.
 * SetUI fills the totals, decides whether selling is blocked and writes the notice text;
 * CorCreateList then adds one removable unit tile per frame. Removing a tile edits the shared
 * GameValue.selectList, reruns SetUI on it and raises onFavariteChange so the list page behind the
 * window recounts. OK sends idList to UnitSellController.UnitSell and destroys the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitSellWindow : CommonWindowAction
{
	[SerializeField]
	View view;

	/// <summary>
	/// Holds the ids sold on OK; SetUI replaces it, so after any tile removal it refers to
	/// GameValue.selectList.
	/// </summary>
	List<int> idList;

	public static GameObject Create(int depth, List<int> list, int sell)
	{
		GameObject obj = GameView.CreateObject("UI/Unit/UnitSellWindow", GameCore.instance.Main);
		UnitSellWindow act = obj.AddComponentSafe<UnitSellWindow>();
		act.idList = list;
		obj.SetUIPanelDepthAll(depth);

		// Here UpdateUI runs before Init when the window starts.
		act.OnStartAct.AddListener(() =>
		{
			act.UpdateUI(list, sell);
			act.Init();
		});

		act.PlayWindow();
		return obj;
	}

	void SetGold(int sell)
	{
		if(view.goldNum != null)
		{
			view.goldNum.text = sell.ToString();
		}
	}

	/// <summary>
	/// Each unit yields its master crystal value once, plus once more per power-up; e.g. crystal 5
	/// with powerUpCount 2 adds 15. Ids that are no longer found are skipped.
	/// </summary>
	int GetTotalCrystalCount()
	{
		int crystalTotal = 0;
		foreach(var id in idList)
		{
			var model = UserUnitModels.Instance.FindId(id);
			if (model == null)
			{
				continue;
			}

			crystalTotal += model.masterUnit.crystal + model.masterUnit.crystal * model.powerUpCount;
		}

		return crystalTotal;
	}

	/// <summary>
	/// Selling is blocked when it would remove as many units as are owned or more (e.g. 10 owned
	/// and 10 selected) or when the list is empty; a blocked window switches to SingleMode, and the
	/// blocked flag is returned.
	/// </summary>
	bool CheckSell(List<int> list)
	{
		int nowUnitCount = UserModel.myUser.nowUnitCount;
		int sellUnitCount = list.Count;
		bool isNoSell = false;
		if(nowUnitCount <= sellUnitCount)
		{
			isNoSell = true;
		}

		if(!isNoSell)
		{
			isNoSell = CustomList.IsEmpty(list);
		}

		if(isNoSell)
		{
			SingleMode();
		}

		return isNoSell;
	}

	void SetDetailText(List<int> list, bool isNoSell)
	{
		if(view.detail != null)
		{
			view.detail.text = CustomString.Formats(Localization.Get("UnitSellWindow_Window_Label"), list.Count);
			if(isNoSell)
			{
				view.detail.text += Localization.Get("UnitSellWindow_Window_Label_Not");
			}
			else
			{
				// A single unit of rare 3 or higher is enough to append the rarity warning.
				bool isExistRare3 = false;
				foreach(int id in list)
				{
					UserUnitModel unit = UserUnitModel.FindId(id);
					if(unit.rare >= 3)
					{
						isExistRare3 = true;
						break;
					}
				}

				if(isExistRare3)
				{
					view.detail.text += Localization.Get("UnitSellWindow_Window_Label_Rare");
				}
			}
		}
	}

	public void UpdateUI(List<int> list, int sell)
	{
		SetUI(list, sell);

		// Any tile-building run already in progress is stopped before a new one starts.
		if(corCreateList != null)
		{
			StopCoroutine(corCreateList);
		}
		corCreateList = StartCoroutine(CorCreateList(list));
	}

	void SetUI(List<int> list, int sell)
	{
		idList = list;
		SetGold(sell);
		if(view.crystalCount != null)
		{
			view.crystalCount.text = GetTotalCrystalCount().ToString();
		}

		bool isSellCheck = CheckSell(list);
		SetDetailText(list, isSellCheck);
	}

	Coroutine corCreateList;

	IEnumerator CorCreateList(List<int> list)
	{
		if(view.grid == null) yield break;
		// Iterates over a copy, so removals made by the tile buttons do not change the sequence
		// being walked.
		List<int> newList = new List<int>(list);
		GameObject parent = view.grid.gameObject;

		int i = 0;
		foreach(int id in newList)
		{
			GameObject obj = DefaultDollAction.CreateNonPartyLabel(parent, id);
			DefaultDollAction act = obj.GetComponent<DefaultDollAction>();
			act.OnDragScrollView();
			view.grid.Reposition();

			// The id is captured per iteration; the handler removes it, recomputes gold from the
			// remaining ids, hides the tile and reflows the grid.
			GameView.UpdateButtonAction(act.ButtonObj, (_)=>
				{
					GameValue.selectList.Remove(id);
					SetUI(GameValue.selectList, UserUnitModels.Instance.CalcSellTotalGold(GameValue.selectList));
					if(act.gameObject != null)
					{
						act.gameObject.SetActive(false);
					}
					view.grid.Reposition();
					GameCore.instance.LoadC<UnitController>().onFavariteChange.Invoke(null);
				}, null);
			
			++i;
			yield return null;
		}
	}

	protected override string ButtonTextOK 
	{
		get{ return string.Empty;}
	}

	protected override string ButtonTextNG
	{
		get{ return string.Empty;}
	}

	public override void ActionOK()
	{
		// The sale runs as a coroutine on GameCore, so it keeps running after this window's
		// GameObject is destroyed on the next line.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitSellController>().UnitSell(idList));
		Destroy(gameObject);
	}

	[Serializable]
	public class View
	{
		public UILabel goldNum;
		public UILabel crystalCount;
		public UIGrid grid;
		public UIPanel panel;
		public UIScrollView scrollView;
		public UILabel detail;
	}

}
