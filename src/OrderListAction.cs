/*
 * Lists the missions of one category in a scrolling grid. StartInit opens the tab for the category
 * chosen by GetShowMissionCategoryRecieve, then fills the list and the tab badges. Both refresh
 * whenever a reward is received. Filling runs as a coroutine that reuses pooled rows and adds one
 * row per frame, and a new fill stops the previous one so two fills never interleave. Indices in
 * tabList match category numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrderListAction : CommonUIAction
{
	[Serializable]
	public class View
	{
		public List<ToggleButton> tabList;

		public UILabel missionNumLabel;

		public UIGrid grid;

		public UIScrollView scrollView;

		public UILabel allReceiveBtn;
	}

	[SerializeField]
	private View view;

	private int category = 1;

	private Coroutine corList;

	/// <summary>
	/// Pool of rows; rows beyond the current list length stay hidden rather than being destroyed.
	/// </summary>
	public List<OrderButtonAction> objList = new List<OrderButtonAction>();

	/// <summary>
	/// Sorts the list that FindCategoryList returns in place, using sort below, and returns that
	/// same list.
	/// </summary>
	private List<MasterMissionModel> missionCategoryList
	{
		get
		{
			List<MasterMissionModel> list = MasterMissionModels.Instance.FindCategoryList(category);
			List<MasterMissionModel> list2 = list;
			list2.Sort(sort);
			return list;
		}
	}

	protected override void StartInit()
	{
		category = MasterMissionModels.Instance.GetShowMissionCategoryRecieve();
		ToggleButton at = CustomList.GetAt(view.tabList, category);
		if (at != null && at.toggle != null)
		{
			at.toggle.value = true;
		}
		UpdateUI();
		UpdateButtonUI();
		UniRx.DisposableExtensions.AddTo(UniRx.ObservableExtensions.Subscribe(UniRx.UnityEventExtensions.AsObservable(MasterMissionModel.callbackMissionRecieve), delegate
		{
			UpdateListUI();
			UpdateButtonUI();
		}), base.gameObject);
		base.StartInit();
		onHeaderBacked = delegate
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		};
	}

	private void UpdateUI()
	{
		UpdateListUI();
	}

	private void UpdateButtonUI()
	{
		// Tabs 1 to 6 show a badge when their category has unreceived rewards. Tab 5 is disabled
		// when nothing in it is uncleared, and isEnabled is never set back to true here.
		for (int i = 1; i < 7; i++)
		{
			ToggleButton at = CustomList.GetAt(view.tabList, i);
			if (at != null && at.countObj != null)
			{
				at.countObj.SetActive(MasterMissionModels.Instance.IsMissionCategoryNotRecieve(i));
				if (i == 5 && !MasterMissionModels.Instance.IsMissionCategoryNotClear(5))
				{
					at.button.isEnabled = false;
				}
			}
		}
	}

	private IEnumerator CorListUI()
	{
		// Hides every pooled row, then waits one frame before refilling.
		view.scrollView.ResetPosition();
		using (List<OrderButtonAction>.Enumerator enumerator = objList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				OrderButtonAction current = enumerator.Current;
				current.gameObject.SetActive(false);
			}
		}
		yield return null;
		GameObject parent = view.grid.gameObject;
		List<MasterMissionModel> list = missionCategoryList;
		int max = list.Count;
		int achivementNum = 0;
		for (int i = 0; i < max; i++)
		{
			OrderButtonAction act = CustomList.GetAt(objList, i);
			MasterMissionModel val = list[i];
			if (act == null)
			{
				act = OrderButtonAction.Create(parent);
				objList.Add(act);
			}
			act.gameObject.SetActive(true);
			act.Load(val);
			if (val.IsClear)
			{
				achivementNum++;
			}
			view.grid.Reposition();
			yield return null;
		}
		// For example, 3 cleared of 8 missions gives "3/8"; this is written only when the
		// coroutine runs to the end.
		view.missionNumLabel.text = CustomString.Formats("{0}/{1}", new object[2] { achivementNum, max });
	}

	private void UpdateListUI()
	{
		if (corList != null)
		{
			StopCoroutine(corList);
		}
		corList = StartCoroutine(CorListUI());
	}

	public void ActChangeTab(int type)
	{
		if (category != type)
		{
			category = type;
			UpdateListUI();
		}
	}

	public override string GetTitleName()
	{
		return Localization.Get("MissionList_Header_Title");
	}

	/// <summary>
	/// Unreceived missions come first, then cleared before uncleared, then lower priority, then
	/// lower id. For example, two unreceived cleared missions with priorities 3 and 5 give -2, so
	/// priority 3 comes first.
	/// </summary>
	private static int sort(MasterMissionModel x, MasterMissionModel y)
	{
		if (x.IsRecieve != y.IsRecieve)
		{
			return (!x.IsRecieve) ? (-1) : 1;
		}
		if (x.IsClear != y.IsClear)
		{
			return (!x.IsClear) ? 1 : (-1);
		}
		int num = x.priority - y.priority;
		return (num != 0) ? num : (x.id - y.id);
	}
}
