/*
 * Shows the unit book as a paged grid of up to 100 entries per page, built from master units with
 * a positive bookId. The sortUnits property filters and orders those units by the user's book
 * sort, order and filter settings, and it caches the result until one of them changes. maxPage,
 * the page buttons, the page label and the header count all read from that list. UpdateUI brings
 * the static nowPage into range and refreshes the controls. UpdateListAsync fills the grid slots
 * for that page over several frames, reusing slot objects by name through GetUnitObject,
 * CreateData and LoadData, while page buttons go through ReList and the sort dialog callback
 * reruns UpdateUI and UpdateListAsync.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// BookListAction
/// </summary>
public class BookListAction : UnitCommonAction
{
    /// <summary>前のページ</summary>
	[SerializeField] GameObject leftBtn = null;
    /// <summary>次のページ</summary>
    [SerializeField] GameObject rightBtn = null;
    /// <summary>表示Label</summary>
	[SerializeField] UILabel pageLabel = null;
    /// <summary>グリッド</summary>
    [SerializeField] UIGrid grid = null;
    /// <summary>
    /// 図鑑に載るユニットのリスト
    /// </summary>
    private List<MasterUnitModel> books_ = null;

    //--------------------------------

    //表示数
	private int onePageCount = 100;
    /// <summary>
    /// Static, so the current page is shared by every instance and is still set when the screen
    /// opens again; UpdateUI brings it back into range before it is used for the buttons and label.
    /// </summary>
    private static int nowPage = 0;

    //--------------------------------

    /// <summary>最大ページ</summary>
	private int maxPage
	{
		// Page count comes from the filtered, sorted list, so changing a filter changes maxPage;
		// reading it may rebuild sortUnits when the book settings changed since the last build.
		get{ return GameValue.CalMaxPageCount(sortUnits.Count, onePageCount); }
	}

    //--------------------------------

    protected override void StartInit()
    {
        base.StartInit();

        // The fill runs as a coroutine over several frames, so UpdateUI below runs before the grid
        // is complete.
        StartCoroutine(UpdateListAsync());
        UpdateUI();

        // Header back returns to the unit controller's top screen; the coroutine runs on GameCore,
        // so it keeps going after this screen's object is destroyed.
        onHeaderBacked = () => {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController> ().Top());
        };
    }

    /// <summary>
    /// 各種ボタンの変更
    /// </summary>
    public void UpdateUI()
    {
        // Page 0 is left alone; a negative page is raised to 0 and a page past the end drops to
        // the last one, e.g. nowPage 3 with maxPage 2 becomes 1.
        if(nowPage == 0){
        }
        else if(nowPage < 0){
            nowPage = 0;
        }
        else if(nowPage >= maxPage){
            nowPage = maxPage - 1;
        }
        PageWindow.SetActive(true);
        if (CommonHeaderAction != null) {
            // The header's filter indicator shows whenever any filter flag is set for this prefix.
            UserModel.Filter enabledFilter = UserModel.myUser.GetFilterForBook(prefix);
            CommonHeaderAction.ShowFilter (enabledFilter != UserModel.Filter.None);
        }

        UpdatePage();
        UpdatePageCount();
        UpdateCount();
    }

    protected override void UpdatePage()
    {
        if (leftBtn != null) {
            // Previous is visible only after the first page and Next only before the last, e.g.
            // with maxPage 3, page 0 shows only Next and page 2 only Previous.
            leftBtn.SetActive (nowPage > 0);
            GameView.UpdateButtonAction (leftBtn, ActionPrevPage);
        }
        if (rightBtn != null) {
            rightBtn.SetActive (nowPage < maxPage - 1);
            GameView.UpdateButtonAction (rightBtn, ActionNextPage);
        }
    }

    protected override void UpdatePageCount()
    {
        if (pageLabel != null) {
            // The label is 1-based: nowPage 0 with maxPage 4 reads 1 / 4.
            pageLabel.text = CustomString.Formats ("{0} / {1}", 
                                                   nowPage + 1,
                                                   maxPage);
        }
    }

    /// <summary>
    /// 前のページへ
    /// </summary>
    protected override void ActionPrevPage()
    {
		// No bounds check here; the button is hidden on the first page, and UpdateUI inside ReList
		// clamps the value.
		nowPage--;
		StartCoroutine(ReList());
    }

    /// <summary>
    /// 次のページへ
    /// </summary>
    protected override void ActionNextPage()
    {
		nowPage++;
		StartCoroutine(ReList());
    }

    IEnumerator ReList()
    {
		// Clicks stay off from before the cover transition until after the uncover transition
		// finishes.
		GameCore.instance.ActiveClick(false);
        yield return Transition.TransitionManager.Instance.CorPlay(true);
        if (grid.gameObject != null) {
            GameObject scorll = grid.gameObject.gameObject;
            if (scorll != null) {
                GameObject[] obj = CustomGameObject.GetChilds (scorll);
                // Every existing slot is hidden first; UpdateListAsync reactivates only slots that
                // get a unit on the new page.
                foreach (GameObject val in obj) {
                    val.SetActive (false);
                }
            }
        }
        // Not awaited: the uncover transition can run while the refill is still spreading over
        // later frames.
        StartCoroutine(UpdateListAsync());
        UpdateUI();
        yield return Transition.TransitionManager.Instance.CorPlay(false);
		GameCore.instance.ActiveClick(true);
    }

    //------------------------------------------------
    // ユニット共通アクション
    //------------------------------------------------

    /// <summary>ユニットマスターデータ</summary>
    protected List<MasterUnitModel> books
    {
        get {
            if (books_ != null) {
                return books_;
            }
            // Built once per instance: only master units with bookId above 0 belong to the book,
            // sorted by bookId ascending; later reads return this same list.
            books_ = MasterUnitModels.Instance.FindAll(x => {return x.bookId > 0;});
            books_.Sort((x, y) => {return x.bookId - y.bookId;});
            return books_;
        }
    }

    /// <summary>
    /// １ページの数を返す
    /// </summary>
    protected override int panelCount {
        // Fixed at 100, the same value onePageCount uses for paging.
        get { return 100; }
    }

    /// <summary>
    /// ソート可能なユニットのリストを返却
    /// </summary>
    protected override List<GameSortModel> sortUnits
    {
        get{
            // The cached list is reused only while the sort key, order and filter for this prefix
            // all equal the values stored at the last build; any change causes a full rebuild.
            if (sortUnits_ != null && 
                lastSort == UserModel.myUser.GetSortForBook (prefix) &&
                lastOrder == UserModel.myUser.GetSortForBookOrder (prefix) &&
                lastFilter == UserModel.myUser.GetFilterForBook (prefix)) {
                return sortUnits_;
            }

            List<MasterUnitModel> list = books;
            List<GameSortModel> sort = new List<GameSortModel> ();
            // These flags live outside the loop, so once the chosen sort key is rarity or element,
            // that key is not appended again as a tie-breaker.
            bool isNewRare = false;
            bool isNewSubElement = false;

            foreach (MasterUnitModel val in list) {
                var sortModel = new GameSortModel();
                sortModel.id = val.id;
                sortModel.masterId = val.id;
                // Entries whose MasterUnit cannot be resolved from the id are dropped.
                if (sortModel.MasterUnit == null) {
                    continue;
                }

                // 絞り込み
                UserModel.Filter enabledFilter = UserModel.myUser.GetFilterForBook (prefix);
                // Filtering works per group: in the rarity, element, attack type and possession
                // groups, a unit passes if it matches any selected flag of that group. Groups with
                // no flag set are ignored, and a unit must pass every group that has a selection.
                if (enabledFilter != UserModel.Filter.None) {
                    if ((enabledFilter & (UserModel.Filter.Rare5 | UserModel.Filter.Rare4 | UserModel.Filter.Rare3 | UserModel.Filter.Rare2 | UserModel.Filter.Rare1)) != 0) {
                        bool flg = false;
                        // A unit whose rarity is outside 1 to 5 matches no case, so it is excluded
                        // whenever any rarity flag is set.
                        switch (sortModel.MasterUnit.rare) {
                        case 5:
                            if ((enabledFilter & UserModel.Filter.Rare5) != 0) {
                                flg = true;
                            }
                            break;
                        case 4:
                            if ((enabledFilter & UserModel.Filter.Rare4) != 0) {
                                flg = true;
                            }
                            break;
                        case 3:
                            if ((enabledFilter & UserModel.Filter.Rare3) != 0) {
                                flg = true;
                            }
                            break;
                        case 2:
                            if ((enabledFilter & UserModel.Filter.Rare2) != 0) {
                                flg = true;
                            }
                            break;
                        case 1:
                            if ((enabledFilter & UserModel.Filter.Rare1) != 0) {
                                flg = true;
                            }
                            break;
                        }
                        if (!flg) {
                            continue;
                        }
                    }
                    if ((enabledFilter & (UserModel.Filter.Element1 | UserModel.Filter.Element2 | UserModel.Filter.Element3 | UserModel.Filter.Element4 | UserModel.Filter.Element5)) != 0) {
                        bool flg = false;
                        // Element values 2 to 6 map to Element1 to Element5; any other element
                        // value is excluded when an element flag is set.
                        switch (sortModel.MasterUnit.element) {
                        case 2:
                            if ((enabledFilter & UserModel.Filter.Element1) != 0) {
                                flg = true;
                            }
                            break;
                        case 3:
                            if ((enabledFilter & UserModel.Filter.Element2) != 0) {
                                flg = true;
                            }
                            break;
                        case 4:
                            if ((enabledFilter & UserModel.Filter.Element3) != 0) {
                                flg = true;
                            }
                            break;
                        case 5:
                            if ((enabledFilter & UserModel.Filter.Element4) != 0) {
                                flg = true;
                            }
                            break;
                        case 6:
                            if ((enabledFilter & UserModel.Filter.Element5) != 0) {
                                flg = true;
                            }
                            break;
                        }
                        if (!flg) {
                            continue;
                        }
                    }

                    if ((enabledFilter & (UserModel.Filter.TypeAtk | UserModel.Filter.TypeMat | UserModel.Filter.TypeExp)) != 0) {
                        bool flg = false;
                        // The checks chain, so any matching trait lets the unit through: a unit
                        // with AttackType 2 and bonusExp 10 passes when only TypeExp is selected.
                        if (sortModel.MasterUnit.AttackType == 1) {
                            flg = !((enabledFilter & UserModel.Filter.TypeAtk) == 0);
                        }
                        if (!flg && sortModel.MasterUnit.AttackType == 2) {
                            flg = !((enabledFilter & UserModel.Filter.TypeMat) == 0);
                        }
                        if (!flg && sortModel.MasterUnit.bonusExp > 0) {
                            flg = !((enabledFilter & UserModel.Filter.TypeExp) == 0);
                        }
                        if (!flg) {
                            continue;
                        }
                    }
                    if ((enabledFilter & (UserModel.Filter.TypeMiss | UserModel.Filter.TypeHave)) != 0) {
                        bool flg = false;
                        // bookFlg 0 counts as missing and any positive bookFlg as owned.
                        if (sortModel.MasterUnit.bookFlg == 0) {
                            flg = !((enabledFilter & UserModel.Filter.TypeMiss) == 0);
                        }
                        if (!flg && sortModel.MasterUnit.bookFlg > 0) {
                            flg = !((enabledFilter & UserModel.Filter.TypeHave) == 0);
                        }
                        if (!flg) {
                            continue;
                        }
                    }
					
                }

                // ソート
                switch (UserModel.myUser.GetSortForBook (prefix)) {
                // The selected sort key becomes the first sub value. Element is negated so that,
                // after the final reverse, lower element numbers come first under order 0.
                case (int)UserModel.Sort.HP:
                    sortModel.AddSubValue(val.hp);
                    break;
                case (int)UserModel.Sort.MP:
                    sortModel.AddSubValue(val.mp);
                    break;
                case (int)UserModel.Sort.Atk:
                    sortModel.AddSubValue(val.atk);
                    break;
                case (int)UserModel.Sort.Def:
                    sortModel.AddSubValue(val.def);
                    break;
                case (int)UserModel.Sort.Int:
                    sortModel.AddSubValue(val.mat);
                    break;
                case (int)UserModel.Sort.Res:
                    sortModel.AddSubValue(val.mdf);
                    break;
                case (int)UserModel.Sort.Rare:
                    sortModel.AddSubValue(val.rare);
                    isNewRare = true;
                    break;
                case (int)UserModel.Sort.Element:
                    sortModel.AddSubValue(val.element * -1);
                    isNewSubElement = true;
                    break;
				case (int)UserModel.Sort.Num:
					sortModel.AddSubValue(val.bookId);
					break;
                }

                // Rarity and then negated element are appended as tie-breakers unless already used
                // as the main key, e.g. an HP sort gives keys hp, rare, -element and a Rare sort
                // gives rare, -element.
                if (!isNewRare) {
                    sortModel.AddSubValue(val.rare);
                }
                if (!isNewSubElement) {
                    sortModel.AddSubValue(val.element * -1);
                }
                sort.Add(sortModel);
            }

            if (!sort.IsEmpty ()) {
                // 並び変え
                int order = UserModel.myUser.GetSortForBookOrder (prefix);
                // The key count is read from the first entry; each entry got the same keys because
                // the sort setting is read the same way for every unit.
                int count = sort [0].subValues.Count;
                // Starts from the masterId difference and replaces it with the first differing sub
                // value, ascending for order 0 and descending otherwise; masterId decides only
                // when every sub value ties.
                sort.Sort ((x, y) => {
                    int result = 0;
                    if (order == 0) {
                        result = x.masterId - y.masterId;
                    } else {
                        result = y.masterId - x.masterId;
                    }
                    if (count > 0) {
                        int subResult = 0;
                        for (int i = 0; i < count; i++) {
                            if (x.subValues [i] != y.subValues [i]) {
                                if (order == 0) {
                                    subResult = x.subValues [i] - y.subValues [i];
                                } else {
                                    subResult = y.subValues [i] - x.subValues [i];
                                }
                                if (subResult != 0) {
                                    result = subResult;
                                    break;
                                }
                            }
                        }
                    }
                    return result;
                });
                // Reversing flips the comparator's direction, so order 0 ends descending: hp 500
                // against 300 compares as 200, placing 300 first, and the reverse puts 500 on top.
                sort.Reverse ();
            }
            sortUnits_ = sort;
            // The settings are stored after the build so that the cache check above matches them
            // on the next read.
            lastSort = UserModel.myUser.GetSortForBook (prefix);
            lastOrder = UserModel.myUser.GetSortForBookOrder (prefix);
            lastFilter = UserModel.myUser.GetFilterForBook (prefix);
            return sort;
        }
    }

    protected override int nowCount {
        // Reports the full filtered total, not only the entries on the current page.
        get{ return maxCount; }
    }

    protected override int maxCount
    {
        get{ return sortUnits.Count; }
    }

    protected override void UpdateSort ()
    {
        GameView.UpdateButtonAction (Sort, ActionSort);
    }

    /// <summary>
    /// ユニットコレクションの変更
    /// </summary>
    protected override void UpdateCount()
    {
        if (CommonHeaderAction != null) {
            // Shows the filtered total, so the count shrinks while a filter is active.
            CommonHeaderAction.SetCountLabelText(CustomString.Formats(Localization.Get("BookTop_Header_Count"), maxCount));
            CommonHeaderAction.AdjustCountLablePosBySortButton ();
        }
    }

    /// <summary>
    /// ユニット描画情報
    /// </summary>
    public override IEnumerator UpdateListAsync()
    {
        UIGrid localGrid = this.ScrollGrid;

        UIScrollView scrollView = ScrollPanel.GetComponent<UIScrollView> ();

        // 全体数
        for (int i = 0; i < onePageCount ; i++) {
            // Slot i on page p shows entry i + 100 * p, e.g. slot 0 on nowPage 1 shows entry 100;
            // slots past the end get null, which hides them.
            int index = i + (onePageCount * nowPage);
            GameSortModel unit = null;
            if (sortUnits.Count > index) {
                unit = sortUnits[index];
            }
            UpdateData(unit, i);

            // グリッドの再表示
            if (localGrid != null) {
                // The grid is repositioned after each slot so that newly shown or hidden objects
                // are laid out.
                localGrid.Reposition();
            }

            // 6個毎にスクロール位置リセットとフレーム待ち
            if (i % 6 == 5) {
                // At i = 5, 11, 17 and so on, the scroll view is reset and the coroutine yields a
                // frame, so one page of 100 slots yields 16 times.
                if (scrollView != null) {
                    scrollView.ResetPosition();
                }
                yield return null;
            }
        }

        UpdateCount();
    }

    /// <summary>
    /// 図鑑情報更新
    /// </summary>
    public override GameObject UpdateData(GameSortModel gameSort, int index)
    {
        MasterUnitModel unit = null;
        if (gameSort != null)
            unit = gameSort.MasterUnit;
        // Slot objects are found by their name, the slot index, so one object is reused for
        // whatever unit lands in that slot on any page.
        GameObject obj = GetUnitObject (index);
        if (unit != null) {
            if (obj == null) {
                // 新規作成
                obj = CreateData (unit.id, index);

                // 操作
                ActionSelectUnitList (obj, unit);
            } else {
                // 再利用
                obj.SetActive (true);

                // 各種変更があった部分のみ更新
                LoadData (obj, unit);

                // 操作
                ActionSelectUnitList (obj, unit);
            }
        } else {
            // 非表示
            if (obj != null) {
                // A slot with no unit is hidden instead of destroyed, so a later page can reuse
                // it.
                obj.SetActive (false);
            }
        }

        return obj;
    }

    public override GameObject GetUnitObject(int index) {
        // Finds the grid child named after the slot index, the name CreateData assigns.
        return CustomGameObject.FindChild(grid.gameObject, index.ToString());
    }

    public override GameObject CreateData(int id, int index)
    {
        var obj = BookUnitDollAction.Create (grid.gameObject, MasterUnitModels.Instance.FindId (id));
        // The name must be the slot index for GetUnitObject to find this object later.
        obj.name = index.ToString();
        return obj;
    }

    public void LoadData(GameObject obj, MasterUnitModel masterUnit)
    {
        BookUnitDollAction unitAct = obj.GetComponent<BookUnitDollAction>();
        unitAct.Load(masterUnit);
    }

    public void ActionSelectUnitList(GameObject obj, MasterUnitModel masterUnit)
    {
        BaseUnitFrame unitActFrame = obj.GetComponent<BaseUnitFrame>();
        if (unitActFrame != null)
        {
            var btn = unitActFrame.ButtonObj;
            // Each refill binds the tap handler again, so a reused slot passes its current unit.
            GameView.UpdateButtonAction (btn, ActionUnitSelect, masterUnit);
        }
    }

    public override void ActionUnitSelect(object param)
    {
        MasterUnitModel unit = param as MasterUnitModel;
        // Only units with a positive bookFlg open the detail screen; a tap on any other unit does
        // nothing.
        if (unit.bookFlg > 0) {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BookController>().Detail(unit, 1000));
        }
    }

    public override string GetTitleName ()
    {
        return Localization.Get ("BookTop_Header_Title");
    }

    public override bool IsHeaderSortShow ()
    {
        return true;
    }

    public override int GetFooterType ()
    {
        return 1;
    }

    public override void OnHeaderSortButton ()
    {
        ActionSort ();
    }

    public override void ActionSort ()
    {
        // The sort dialog receives this screen's prefix, so it edits the same settings that
        // sortUnits compares against.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().SortBook(
            () => {
                // After the sort dialog closes, the page is clamped to the new count and then the
                // list is refilled.
                UpdateUI();
                StartCoroutine(UpdateListAsync());
            },
            prefix
        ));
    }
}
