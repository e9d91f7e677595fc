/*
 * Runs a sort-and-filter window for a unit list whose saved settings are keyed by sortBaseName.
 * Create builds the window from its prefab, attaches this component and defers Init and UpdateUI
 * until the window's start event fires. Init copies the saved filter flags into the filter field
 * and hooks every filter toggle so that checking or unchecking it sets or clears one flag.
 * UpdateUI pushes the saved order, sort key and flags back onto the toggles. ActionOK saves the
 * chosen sort, order and filter, then ExecuteSort runs the caller's callback behind a loading
 * indicator and destroys the window; ActionNG destroys it without saving anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class UnitSortWindowAction : CommonWindowAction
{
	[UnityEngine.SerializeField]
	private View view;

	/// <summary>
	/// Pairs a toggle with a number whose meaning depends on the list that holds it: a sort key in
	/// sorts, a rarity in filterRareList, or a code that the handlers in Init and the checks in
	/// UpdateUI map to one filter flag.
	/// </summary>
	[Serializable]
	public class ToggleData
	{
		public UIToggle toggle;
		public int value;
	}

	[Serializable]
	public class View
	{
		public UIPanel mainPanel;
		public UIPanel scrollPanel;
		public ToggleData orderLow;
		public ToggleData orderHigh;
		public ToggleData[] sorts;
		public ToggleData[] filterRareList;
		public ToggleData[] filterElementList;
		public ToggleData[] filterOtherList;
		public UIButton filterAllOnBtn;
		public UIButton filterAllOffBtn;
	}

	/// <summary>
	/// Working copy of the filter flags, edited by the toggle handlers and saved only in ActionOK,
	/// so cancelling leaves the stored filter untouched.
	/// </summary>
	private UserModel.Filter filter;

	/// <summary>
	/// Supplied by the caller and invoked from ExecuteSort after the new settings are saved, so the
	/// callback can read them back and re-sort its list.
	/// </summary>
	private Action onCallback;
	string sortBaseName = string.Empty;

	public UnitSortWindowAction() { }
	/// <summary>
	/// Init and UpdateUI are queued on OnStartAct rather than called here, so they run only once
	/// the window has started.
	/// </summary>
	public static UnityEngine.GameObject Create(UnityEngine.GameObject parent, int depth, Action callback, string sortBaseName)
	{
		// 展開.
		UnityEngine.GameObject obj = GameView.CreateObject("UI/Window/SortWindow", parent);
		// ビヘイビアを作成.
		UnitSortWindowAction act = CustomGameObject.AddComponentSafe<UnitSortWindowAction>(obj);
		// 深さ.
		GameView.SetUIPanelDepthAll(obj, depth);
		act.onCallback = callback;
		act.sortBaseName = sortBaseName;
		// 開始したら初期化する.
		act.OnStartAct.AddListener(() =>
		{
			// ボタン登録とか.
			act.Init();
			// 表示を更新.
			act.UpdateUI();
		});

		// ウィンドウのアニメーションをつける.
		act.PlayWindow();

		return obj;
	}

	// OKボタン用処理.

	protected override string ButtonTextNG { get { return string.Empty; } }
	protected override string ButtonTextOK { get { return string.Empty; } }

	// 登録.
	public override void Init()
	{
		base.Init();

		// Seeds the working flags from the saved filter; each toggle handler below then changes
		// one bit of this value.
		filter = UserModel.myUser.GetFilterForUnit(sortBaseName);

		foreach (ToggleData data in view.filterRareList)
		{
			if (data.toggle == null)
				continue;

			// Each handler sets its flag when the toggle turns on and clears it when it turns off,
			// leaving the other bits alone. For example, unchecking the toggle with value 3
			// applies filter & ~Rare3. A value with no matching branch leaves filter unchanged.
			EventDelegate.Add(data.toggle.onChange, new EventDelegate.Callback(() =>
			{
				if (data.value == 5 ) {
					filter = data.toggle.value ? filter | UserModel.Filter.Rare5 : filter & ~UserModel.Filter.Rare5;
				} else if (data.value == 4) {
					filter = data.toggle.value ? filter | UserModel.Filter.Rare4 : filter & ~UserModel.Filter.Rare4;
				} else if (data.value == 3) {
					filter = data.toggle.value ? filter | UserModel.Filter.Rare3 : filter & ~UserModel.Filter.Rare3;
				} else if (data.value == 2) {
					filter = data.toggle.value ? filter | UserModel.Filter.Rare2 : filter & ~UserModel.Filter.Rare2;
				} else if (data.value == 1) {
					filter = data.toggle.value ? filter | UserModel.Filter.Rare1 : filter & ~UserModel.Filter.Rare1;
				}

			}));
		}
		foreach (ToggleData data in view.filterElementList)
		{
			if (data.toggle == null)
				continue;

			EventDelegate.Add(data.toggle.onChange, new EventDelegate.Callback(() =>
			{	
				// Element toggles are numbered 2 to 6 and map to Element1 to Element5, so value 2
				// means Element1; UpdateUI uses the same offset.
				if (data.value == 2) {
					filter = data.toggle.value ? filter | UserModel.Filter.Element1 : filter & ~UserModel.Filter.Element1;
				} else if (data.value == 3 ) {
					filter = data.toggle.value ? filter | UserModel.Filter.Element2 : filter & ~UserModel.Filter.Element2;
				} else if (data.value == 4 ) {
					filter = data.toggle.value ? filter | UserModel.Filter.Element3 : filter & ~UserModel.Filter.Element3;
				} else if (data.value == 5 ) {
					filter = data.toggle.value ? filter | UserModel.Filter.Element4 : filter & ~UserModel.Filter.Element4;
				} else if (data.value == 6 ) {
					filter = data.toggle.value ? filter | UserModel.Filter.Element5 : filter & ~UserModel.Filter.Element5;
				}

			}));
		}
		foreach (ToggleData data in view.filterOtherList)
		{
			if (data.toggle == null)
				continue;

			EventDelegate.Add(data.toggle.onChange, new EventDelegate.Callback(() =>
			{
				if (data.value == 1) {
					filter = data.toggle.value ? filter | UserModel.Filter.TypeAtk : filter & ~UserModel.Filter.TypeAtk;
				} else if (data.value == 2 ) {
					filter = data.toggle.value ? filter | UserModel.Filter.TypeMat : filter & ~UserModel.Filter.TypeMat;
				} else if (data.value == 3 ) {
					filter = data.toggle.value ? filter | UserModel.Filter.TypeExp : filter & ~UserModel.Filter.TypeExp;
				} else if (data.value == 4 ) {
					filter = data.toggle.value ? filter | UserModel.Filter.TypePlus : filter & ~UserModel.Filter.TypePlus;
				}
			}));
		}

		// 全フィルターONボタン.
		if( view.filterAllOnBtn != null ) {
			// Setting each toggle's value lets the onChange handlers registered above update
			// filter, so this button has no direct effect on the flags.
			GameView.UpdateButtonAction(view.filterAllOnBtn.gameObject, () => {
				foreach (ToggleData data in view.filterElementList ) {
					data.toggle.value = true;
				}
				foreach (ToggleData data in view.filterRareList ) {
					data.toggle.value = true;
				}
				foreach (ToggleData data in view.filterOtherList ) {
					data.toggle.value = true;
				}
	
			}, 1);
		}

		// 全フィルターOFFボタン.
		if( view.filterAllOffBtn != null ) {
			GameView.UpdateButtonAction(view.filterAllOffBtn.gameObject, () => {
				foreach (ToggleData data in view.filterElementList ) {
					data.toggle.value = false;
				}
				foreach (ToggleData data in view.filterRareList ) {
					data.toggle.value = false;
				}
				foreach (ToggleData data in view.filterOtherList ) {
					data.toggle.value = false;
				}
			}, 1);
		}

	}

	// 表示を更新.
	public void UpdateUI()
	{
		// A stored order of 1 selects the low toggle; any other value, 0 included, selects the
		// high toggle, which mirrors OrderNum.
		int orderNum=UserModel.myUser.GetSortForUnitOrder(sortBaseName);
		if (orderNum == 1) {
			view.orderLow.toggle.value = true;
		} else {
			view.orderHigh.toggle.value = true;
		}

		// Only the toggle whose value equals the saved sort key is switched on; the others are not
		// changed here.
		int sortNum = UserModel.myUser.GetSortForUnit(sortBaseName);
		foreach (ToggleData data in view.sorts)
		{
			if (data == null || data.toggle == null)
				continue;
			
			if (data.value == sortNum)
			{
				data.toggle.value = true;
			}
		}

		foreach (ToggleData data in view.filterRareList)
		{
			if (data.toggle == null)
				continue;
			// Reads the saved filter, not the working field, so after ActionOK the toggles reflect
			// what was stored.
			UserModel.Filter filter = UserModel.myUser.GetFilterForUnit(sortBaseName);
			if (data.value == 5) {
				data.toggle.value = (filter&UserModel.Filter.Rare5) != 0;
			} else if (data.value == 4) {
				data.toggle.value = (filter&UserModel.Filter.Rare4) != 0;
			} else if (data.value == 3) {
				data.toggle.value = (filter&UserModel.Filter.Rare3) != 0;
			} else if (data.value == 2) {
				data.toggle.value = (filter&UserModel.Filter.Rare2) != 0;
			} else if (data.value == 1) {
				data.toggle.value = (filter&UserModel.Filter.Rare1) != 0;
			} 
		}

		foreach (ToggleData data in view.filterElementList)
		{
			if (data.toggle == null)
				continue;
			UserModel.Filter filter = UserModel.myUser.GetFilterForUnit(sortBaseName);
			if (data.value == 2) {
				data.toggle.value = (filter&UserModel.Filter.Element1) != 0;
			} else if (data.value == 3) {
				data.toggle.value = (filter&UserModel.Filter.Element2) != 0;
			} else if (data.value == 4) {
				data.toggle.value = (filter&UserModel.Filter.Element3) != 0;
			} else if (data.value == 5) {
				data.toggle.value = (filter&UserModel.Filter.Element4) != 0;
			} else if (data.value == 6) {
				data.toggle.value = (filter&UserModel.Filter.Element5) != 0;
			} 
		}

		foreach (ToggleData data in view.filterOtherList)
		{
			if (data.toggle == null)
				continue;
			UserModel.Filter filter = UserModel.myUser.GetFilterForUnit(sortBaseName);
			if (data.value == 1) {
				data.toggle.value = (filter&UserModel.Filter.TypeAtk) != 0;
			} else if (data.value == 2) {
				data.toggle.value = (filter&UserModel.Filter.TypeMat) != 0;
			} else if (data.value == 3) {
				data.toggle.value = (filter&UserModel.Filter.TypeExp) != 0;
			} else if (data.value == 4) {
				data.toggle.value = (filter&UserModel.Filter.TypePlus) != 0;
			} 
		}

	}

	/// <summary>
	/// Runs on GameCore rather than on this component, so it keeps running after the window object
	/// is destroyed at its end.
	/// </summary>
	IEnumerator ExecuteSort()
	{
		GameCore.instance.ActiveClick(false);

		// Lets a frame pass with input disabled before the loading indicator appears.
		yield return null;

		GameCore.instance.ActiveNowLoad(true, Localization.Get("NwetworkNowLoad_NwetworkNowLoad_Label_Sort", true));

		// The sort work happens in the callback, while the indicator is showing.
		if (onCallback != null)
			onCallback();

		// Two more frames pass before the indicator is hidden.
		yield return null;
		yield return null;

		GameCore.instance.ActiveNowLoad(false, null);

		UpdateUI();

		yield return null;

		GameCore.instance.ActiveClick(true);

		// The window is destroyed only after input has been re-enabled.
		UnityEngine.Object.Destroy(gameObject);
	}

	int OrderNum
	{
		get
		{
			// Gives 0 when the high toggle is on and 1 otherwise, the same encoding UpdateUI reads
			// back.
			return view.orderHigh.toggle.value ? 0 : 1;
		}
	}

	int SortNum
	{
		get
		{
			// Returns the value of the first sort toggle that is on, in array order; if none is
			// on, the result is 0.
			foreach (ToggleData data in view.sorts)
			{
				if (data == null || data.toggle == null)
					continue;

				if (data.toggle.value)
				{
					return data.value;
				}
			}

			return 0;
		}
	}

	// 終了.
	public override void ActionNG()
	{
		UnityEngine.Object.Destroy(gameObject);
	}

	// 終了.
	public override void ActionOK()
	{
		// Sort, order and filter are saved before ExecuteSort starts, so the callback sees the new
		// settings.
		UserModel.myUser.SetSortForUnit(sortBaseName, SortNum);
		UserModel.myUser.SetSortForUnitOrder(sortBaseName, OrderNum);
		UserModel.myUser.SetFilterForUnit(sortBaseName, filter);

		GameCore.instance.StartCoroutine(ExecuteSort());
	}
}
