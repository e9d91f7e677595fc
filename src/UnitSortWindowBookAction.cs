/*
 * Runs the sort-and-filter window for the book list, with settings keyed by sortBaseName and
 * stored through the Book variants of the user's sort, order and filter accessors. Create builds
 * the SortWindowBook prefab, attaches this component and queues Init and UpdateUI on the window's
 * start event. Init loads the saved book filter into the filter field and hooks the rarity,
 * element, other and have toggles so that each one sets or clears a flag. UpdateUI shows the saved
 * order, sort key and flags on those toggles. ActionOK saves all three settings and starts
 * ExecuteSort, which runs the callback behind a loading indicator and then destroys the window;
 * ActionNG only destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class UnitSortWindowBookAction : CommonWindowAction
{
	[UnityEngine.SerializeField]
	private View view;

	/// <summary>
	/// Pairs a toggle with a number that the handlers and UpdateUI translate into a sort key, a
	/// rarity, or one filter flag, depending on which list holds it.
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
		/// <summary>
		/// Extra toggle group for this window, read and written through the TypeMiss and TypeHave
		/// flags.
		/// </summary>
		public ToggleData[] filterHaveList;
		public UIButton filterAllOnBtn;
		public UIButton filterAllOffBtn;
	}

	/// <summary>
	/// Working copy of the book filter flags; toggle handlers edit it and only ActionOK saves it,
	/// so closing through ActionNG discards the changes.
	/// </summary>
	private UserModel.Filter filter;

	/// <summary>
	/// Called from ExecuteSort after the settings are saved, so the caller can re-sort using the
	/// stored values.
	/// </summary>
	private Action onCallback;
	string sortBaseName = string.Empty;
	public UnitSortWindowBookAction() { }
	/// <summary>
	/// Init and UpdateUI wait for OnStartAct, so the toggles are hooked and then filled in only
	/// after the window has started.
	/// </summary>
	public static UnityEngine.GameObject Create(UnityEngine.GameObject parent, int depth, Action callback, string sortBaseName)
	{
		// 展開.
		UnityEngine.GameObject obj = GameView.CreateObject("UI/Window/SortWindowBook", parent);
		// ビヘイビアを作成.
		UnitSortWindowBookAction act = CustomGameObject.AddComponentSafe<UnitSortWindowBookAction>(obj);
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

		// Starts from the stored book filter; each handler below flips one bit of this value.
		filter = UserModel.myUser.GetFilterForBook(sortBaseName);

		foreach (ToggleData data in view.filterRareList)
		{
			if (data.toggle == null)
				continue;

			// Checking sets the flag matching data.value and unchecking clears it, leaving every
			// other bit as it was. For example, turning off the value 5 toggle applies filter &
			// ~Rare5. Values with no branch change nothing.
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
				// Element values run from 2 to 6 and map to Element1 to Element5, the same offset
				// that UpdateUI uses.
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
				// Values 1 to 5 match the flags that UpdateUI reads for these toggles.
				if (data.value == 1) {
					filter = data.toggle.value ? filter | UserModel.Filter.TypeAtk : filter & ~UserModel.Filter.TypeAtk;
				} else if (data.value == 2 ) {
					filter = data.toggle.value ? filter | UserModel.Filter.TypeMat : filter & ~UserModel.Filter.TypeMat;
				} else if (data.value == 3 ) {
					filter = data.toggle.value ? filter | UserModel.Filter.TypeExp : filter & ~UserModel.Filter.TypeExp;
				} else if (data.value == 4 ) {
					filter = data.toggle.value ? filter | UserModel.Filter.TypePlus : filter & ~UserModel.Filter.TypePlus;
				} else if (data.value == 5 ) {
					// Value 5 here and value 2 in filterHaveList both drive TypeHave, so changing
					// either toggle sets or clears that same flag.
					filter = data.toggle.value ? filter | UserModel.Filter.TypeHave : filter & ~UserModel.Filter.TypeHave;
				}
			}));
		}
		foreach (ToggleData data in view.filterHaveList)
		{
			if (data.toggle == null)
				continue;

			EventDelegate.Add(data.toggle.onChange, new EventDelegate.Callback(() =>
			{
				// 数量で分ける.
				if (data.value == 1) {
					// Value 1 maps to TypeMiss and value 2 to TypeHave; other values leave filter
					// unchanged.
					filter = data.toggle.value ? filter | UserModel.Filter.TypeMiss : filter & ~UserModel.Filter.TypeMiss;
				} else if (data.value == 2 ) {
					filter = data.toggle.value ? filter | UserModel.Filter.TypeHave : filter & ~UserModel.Filter.TypeHave;
				}
			}));
		}

		// 全フィルターONボタン.
		if( view.filterAllOnBtn != null ) {
			// Switching the toggles on triggers their onChange handlers, and those handlers set
			// the flags in filter; the button never writes filter itself.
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
				foreach (ToggleData data in view.filterHaveList )
				{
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
				foreach (ToggleData data in view.filterHaveList )
				{
					data.toggle.value = false;
				}
			}, 1);
		}
	}

	// 表示を更新.
	public void UpdateUI()
	{
		// An order of 1 selects the low toggle and every other value selects the high toggle,
		// matching the 0 or 1 that OrderNum produces.
		int orderNum=UserModel.myUser.GetSortForBookOrder(sortBaseName);
		if (orderNum == 1) {
			view.orderLow.toggle.value = true;
		} else {
			view.orderHigh.toggle.value = true;
		}

		// Switches on only the toggle whose value equals the saved sort key and leaves the others
		// as they are.
		int sortNum = UserModel.myUser.GetSortForBook(sortBaseName);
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
			// Each pass re-reads the stored book filter, not the working field, so the toggles
			// reflect what was last saved.
			UserModel.Filter filter = UserModel.myUser.GetFilterForBook(sortBaseName);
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
			UserModel.Filter filter = UserModel.myUser.GetFilterForBook(sortBaseName);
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
			UserModel.Filter filter = UserModel.myUser.GetFilterForBook(sortBaseName);
			if (data.value == 1) {
				data.toggle.value = (filter&UserModel.Filter.TypeAtk) != 0;
			} else if (data.value == 2) {
				data.toggle.value = (filter&UserModel.Filter.TypeMat) != 0;
			} else if (data.value == 3) {
				data.toggle.value = (filter&UserModel.Filter.TypeExp) != 0;
			} else if (data.value == 4) {
				data.toggle.value = (filter&UserModel.Filter.TypePlus) != 0;
			} else if (data.value == 5) {
				data.toggle.value = (filter&UserModel.Filter.TypeHave) != 0;
			} 
		}
		foreach (ToggleData data in view.filterHaveList)
		{
			if (data.toggle == null)
				continue;
			// Both the have toggles and the other list's value 5 toggle read TypeHave, so they
			// always show the same state after this refresh.
			UserModel.Filter filter = UserModel.myUser.GetFilterForBook(sortBaseName);
			if (data.value == 1) {
				data.toggle.value = (filter&UserModel.Filter.TypeMiss) != 0;
			} else if (data.value == 2) {
				data.toggle.value = (filter&UserModel.Filter.TypeHave) != 0;
			} 
		}
	}

	/// <summary>
	/// Started on GameCore, so it survives the Destroy call at its end. Input is disabled before
	/// the loading indicator appears and re-enabled before the window is removed.
	/// </summary>
	IEnumerator ExecuteSort()
	{
		GameCore.instance.ActiveClick(false);

		yield return null;

		// The indicator goes up one frame after input is blocked, and the callback then runs while
		// it is showing.
		GameCore.instance.ActiveNowLoad(true, Localization.Get("NwetworkNowLoad_NwetworkNowLoad_Label_Sort", true));

		if (onCallback != null)
			onCallback();

		// Two frames pass after the callback before the indicator is hidden and the toggles are
		// refreshed.
		yield return null;
		yield return null;

		GameCore.instance.ActiveNowLoad(false, null);

		UpdateUI();

		yield return null;

		GameCore.instance.ActiveClick(true);

		UnityEngine.Object.Destroy(gameObject);
	}

	int OrderNum
	{
		get
		{
			// Returns 0 when the high toggle is on and 1 otherwise.
			return view.orderHigh.toggle.value ? 0 : 1;
		}
	}

	int SortNum
	{
		get
		{
			// The first sort toggle that is on, in array order, supplies the key; 0 is returned
			// when none is on.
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
		// All three settings are stored before the coroutine starts, so the callback reads the
		// updated values.
		UserModel.myUser.SetSortForBook(sortBaseName, SortNum);
		UserModel.myUser.SetSortForBookOrder(sortBaseName, OrderNum);
		UserModel.myUser.SetFilterForBook(sortBaseName, filter);

		GameCore.instance.StartCoroutine(ExecuteSort());
	}
}
