/*
 * Shows the sorted unit list one page at a time. Each page is a panel placed horizontally at page
 * number times baseWidth, and UICenterOnChild centers on it. At most three page panels exist; a
 * request for another page reuses the one farthest from it. The current page is stored per prefix
 * in the user's settings. Arrow buttons, flicks and drag-centering all change it, and each change
 * redraws the page's frames and labels. Frames per page depend on rowCount, which changes with the
 * header, bottom detail and footer state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class UnitPageCommonAction : UnitCommonAction {
  private const int MAX_PANEL = 3;

  [SerializeField]
  private GameObject _pageLeft;
  [SerializeField]
  private GameObject _pageRight;
  [SerializeField]
  private UILabel _pageCount;
  [SerializeField]
  private UICenterOnChild _centerOnChild;

  [SerializeField]
  protected GameFlickAction flickAction = new GameFlickAction();

  /// <summary>
  /// Page panels keyed by page number, never more than MAX_PANEL entries.
  /// </summary>
  private Dictionary<int, GameObject> panels = new Dictionary<int, GameObject>();

  protected override void StartTrasitionEnd () {
    base.StartTrasitionEnd ();

    flickAction.flickActionAreaUp = GetFlickActionPageRateUp ();
    flickAction.flickActionAreaDown = GetFlickActionPageRateDown ();

    // Subscriptions end with this GameObject; a left flick goes to the next page and a right flick
    // to the previous one.
    flickAction.OnFlickLeft.AsObservable().Subscribe(_ => ActionNextPage()).AddTo(gameObject);
    flickAction.OnFlickRight.AsObservable().Subscribe(_ => ActionPrevPage()).AddTo(gameObject);
  }

  private void Update() {
    FlickAction();
  }

  protected virtual float GetFlickActionPageRateUp() {
    if (IsHeadDetail == false) {
      return 0.15f;
    }
    else {
      return 0.3f;
    }
  }

  protected virtual float GetFlickActionPageRateDown() {
    return 0.26f;
  }

  protected virtual void FlickAction() {
    // Flicks are ignored while a unit detail view is open or when two or more main children are
    // loaded.
    if (UserUnitDetailUIAction.instance != null) return;
    if (GameCore.instance.GetMainChildCount () >= 2) return;

    flickAction.FlickAction ();
  }

  protected int nowPage {
    get {
      // Clamps the stored page into the current page range, since filtering can shrink it: a
      // stored 7 with maxPage 3 reads as 2. The setter stores the value as given.
      int page = UserModel.myUser.GetPageUserUnit(prefix);
      if (page < 0) {
        page = 0;
      } else if (page >= maxPage) {
        page = maxPage-1;
      }
      return page;
    }
    set {
      UserModel.myUser.SetPageUserUnit(prefix, value);
    }
  }
  private int maxPage {
    get {
      return GameValue.CalMaxPageCount(nowCount, panelCount);
    }
  }
  protected virtual int rowCount {
    get {
      // Five rows by default, minus one each for a head or bottom detail, plus one without a
      // footer. A head detail with a footer gives 4 rows, so panelCount is 20.
      int count = 5;
      if (IsHeadDetail) { count = count - 1;}
      if (IsBottomDetail) { count = count - 1;}
      if (!IsFooter) {count++;}
      return count;
    }
  }
  protected override int panelCount { get { return rowCount * 5; } }
  protected virtual bool IsHeadDetail {
    get {
      return false;
    }
  }
  protected virtual bool IsBottomDetail {
    get {
      if (DetailAndButtonWindow == null) {
        return false;
      }
      return DetailAndButtonWindow.activeSelf;
    }
  }
  protected virtual bool IsFooter {
    get {
      return CommonFooterAction != null;
    }
  }

  protected override void UpdateSort() {
    GameView.UpdateButtonAction(Sort, ActionSort);
  }

  public override void ActionSort() {
    GameCore.instance.StartCoroutine(
        GameCore.instance.LoadC<UnitController>().Sort(
          () => {
            UpdateNowPageList();
          },
          prefix
        )
    );
  }

  protected override void UpdateCount() {
    SetCountName(string.Format("{0}/{1}", nowCount, maxCount));
  }

  public virtual void UpdateList(int page) {
    // Page 2 with 25 frames per page covers indexes 50 to 74. Indexes past the list end are
    // hidden.
    int startCount = page * panelCount;
    int endCount = startCount + panelCount;
    int count = nowCount;
    List<GameSortModel> sorts = sortUnits;

    GameSortModel gameSort = null;
    GameObject parent = null;
    for (int i = startCount; i < endCount; i++) {
      if (i >= count || i < 0) {
        UpdateData(null, i);
      } else {
        gameSort = sorts[i];
        UpdateData(gameSort, i);
        // Every index of a page maps to the same panel, so the first one found is the one
        // repositioned.
        if (parent == null) { parent = GetUnitPanel(i); }
      }
    }
    if (parent != null) { parent.GetComponent<UIGrid>().Reposition(); }
  }

  public virtual IEnumerator CorUpdateList(int page) {
    int startCount = page * panelCount;
    int endCount = startCount + panelCount;
    int count = nowCount;
    List<GameSortModel> sorts = sortUnits;

    GameSortModel gameSort = null;
    GameObject parent = GetUnitPanel(startCount);
    for (int i = startCount; i < endCount; i++) {
      if (i >= count || i < 0) {
        UpdateData(null, i);
      } else {
        gameSort = sorts[i];
        UpdateData(gameSort, i);
        // Repositions and yields after each in-range index divisible by 5, which is one row of
        // five per frame.
        if (i % 5 == 0) {
          if (parent != null) { parent.GetComponent<UIGrid>().Reposition(); }
          yield return null;
        }
      }
    }
    if (parent != null) { parent.GetComponent<UIGrid>().Reposition(); }
  }

  public override GameObject UpdateData(GameSortModel gameSort, int index) {
    UserUnitModel userUnit = null;
    if (gameSort != null) {
      userUnit = gameSort.UserUnit;
    }

    // Unlike the base, accepts a null gameSort and does not add a drag-scroll component to new
    // frames.
    GameObject obj = GetUnitObject(index);
    if (userUnit != null) {
      if (obj == null) {
        obj = CreateData(userUnit.id, index);
        ActionSelectUnitList(obj, userUnit);
      } else {
        obj.SetActive(true);
        LoadData(obj, userUnit.id);
        ActionSelectUnitList(obj, userUnit);
      }
    } else {
      if (obj != null) { obj.SetActive(false); }
    }
    return obj;
  }

  public override GameObject GetUnitPanel(int index) {
    int panelNum = index / panelCount;
    GameObject panel = null;

    // 作成済みチェック
    if (!panels.TryGetValue(panelNum, out panel)) {
      // 合計数チェック

      if (panels.Count >= MAX_PANEL) {
        int removePanleNum = GetFarPanelId(panelNum);
        // 削除
        GameObject destPanel = panels[removePanleNum];
        panels.Remove(removePanleNum);

        panels.AddOrReplase(panelNum, destPanel);
        panel = destPanel;
      }else {
        panel = GameView.CreateObject ("UI/Common/BasePagePanel", Objects, ScrollPanel.GetComponent<UIPanel> ().depth);
        panels.AddOrReplase(panelNum, panel);
        if (IsHeadDetail) {
          Vector3 pos = panel.LocalPosition();
          // The head-detail offset is applied only when a panel is created; recycled panels keep
          // their Y position.
          panel.SetPositionY(pos.y - 150f);
        }
      }

      // お引越し

      panel.name = panelNum.ToString();
      panel.SetPositionX (panelNum * GameValue.baseWidth);
    }
    return panel;
  }

  /// <summary>
  /// Returns the key with the largest distance from panelNum; on a tie the first one found wins.
  /// With panels 0, 1 and 2 and a request for 5, the distances are 5, 4 and 3, so panel 0 is
  /// reused.
  /// </summary>
  private int GetFarPanelId(int panelNum) {
    int difMax = -1;
    int ret = 0;

    foreach (KeyValuePair<int, GameObject> item in panels) {
      int abs = Mathf.Abs(item.Key - panelNum);

      if (difMax < abs) {
        difMax = abs;
        ret = item.Key;
      }
    }

    return ret;
  }

  public override GameObject CreateData(int id, int index) {
    GameObject frame = DefaultDollAction.Create(GetUnitPanel(index), id);
    frame.name = (index % panelCount).ToString();
    return frame;
  }

  public override void ActionSelectUnitList(GameObject obj, UserUnitModel userUnit) {
    BaseUnitFrame unitFrame = obj.GetComponent<BaseUnitFrame>();
    if (unitFrame != null) {
      GameView.UpdateButtonAction(unitFrame.ButtonObj, ActionUnitSelect, userUnit);
      // Binds both a tap and a long press on the frame's button to the same unit.
      GameView.UpdateLongButtonAction(unitFrame.ButtonObj, ActionUnitSelectLong, userUnit);
      return;
    }
    BaseUnitFrame unitFrame2 = obj.GetComponent<BaseUnitFrame>();
    if (unitFrame2 != null) {
      GameView.UpdateButtonAction(unitFrame2.ButtonObj, ActionUnitSelect, userUnit);
      GameView.UpdateLongButtonAction(unitFrame2.ButtonObj, ActionUnitSelectLong, userUnit);
    }
  }

  public override void ActionUnitSelect(object param) { }

  public virtual void ActionUnitSelectLong(object param) {
    UserUnitModel userUnit = param as UserUnitModel;
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().DetailNoneParty(userUnit, true));
  }

  private GameObject PageLeft {
    get {
      if (_pageLeft == null) { _pageLeft = PageWindow.FindChild("Left"); }
      return _pageLeft;
    }
  }
  private GameObject PageRight {
    get {
      if (_pageRight == null) { _pageRight = PageWindow.FindChild("Right"); }
      return _pageRight;
    }
  }
  protected virtual void InitPage() {
    GameView.UpdateButtonAction(PageRight, ActionNextPage);
    GameView.UpdateButtonAction(PageLeft, ActionPrevPage);

    // onFinished keeps nowPage in step when the user drags a page to the center instead of using
    // the buttons.
    Objects.GetComponent<UICenterOnChild>().Recenter();
    Objects.GetComponent<UICenterOnChild>().onFinished = ActionFinished;
  }
  protected override void UpdatePage() {
    // Each arrow shows only when a page exists in its direction.
    PageLeft.SetActive(nowPage > 0);
    PageRight.SetActive(nowPage < maxPage - 1);
  }

  private UILabel PageCount {
    get {
      if (_pageCount == null) { _pageCount = PageWindow.FindComponent<UILabel>("Count"); }
      return _pageCount;
    }
  }
  protected override void UpdatePageCount() {
    // Shows the page 1-based, such as "1 / 3" for page 0.
    PageCount.text = string.Format("{0} / {1}", nowPage + 1, maxPage);
  }

  private UICenterOnChild CenterOnChild {
    get {
      if (_centerOnChild == null) { _centerOnChild = Objects.GetComponent<UICenterOnChild>(); }
      return _centerOnChild;
    }
  }
  protected override void ActionPrevPage() {
    if (nowPage <= 0) return;
    nowPage--;

    // UpdateList must run first: it registers the new page's panel in panels through GetUnitPanel,
    // which the lookup below needs.
    UpdateList(nowPage);

    UpdatePageCount();
    UpdatePage();

    int key = nowPage;
    CenterOnChild.CenterOn(panels[key].transform);
  }
  protected override void ActionNextPage() {
    if (maxPage <= nowPage + 1) return;
    nowPage++;

    UpdateList(nowPage);

    UpdatePageCount();
    UpdatePage();

    int key = nowPage;
    CenterOnChild.CenterOn(panels[key].transform);
  }

  protected virtual void ActionFinished() {
    UICenterOnChild center = CenterOnChild;
    if (center == null) return;

    GameObject centerObj = center.centeredObject;
    if (centerObj != null) {
      string name = centerObj.name;
      // Panels are named after their page number, so the centered panel's name gives the page.
      nowPage = int.Parse(name);
    }

    UpdatePageCount();
  }

  /// <summary>
  /// Full refresh after sorting or on start: count, filter indicator, frames, page labels and
  /// centering.
  /// </summary>
  public virtual void UpdateNowPageList() {
    UpdateCount();  // ここに記述する事じゃないけど
    if (CommonHeaderAction != null) {
      UserModel.Filter filter = UserModel.myUser.GetFilterForUnit(prefix);
      CommonHeaderAction.ShowFilter(filter != UserModel.Filter.None);
    }
    UpdateList(nowPage);
    UpdatePageCount();
    UpdatePage();

    if (panels.Count <= 0) return;

    int key = nowPage;
    if (panels[key] != null) {
      CenterOnChild.CenterOn(panels[key].transform);
    }
  }

  protected void CheckSelectList() {
    // Drops every selected id whose unit cannot be sold and keeps the others in their order.
    List<int> ret = new List<int>(GameValue.selectList.Count);
    foreach (var item_num in GameValue.selectList) {
      UserUnitModel item = UserUnitModel.FindId(item_num);
      if (item.IsEnableSell) ret.Add(item_num);
    }
    GameValue.selectList.Clear();
    GameValue.selectList.AddRange(ret);
  }
  public override void OnHeaderSortButton() {
    ActionSort();
  }
  public override string GetCountName () {
    return string.Format("{0}/{1}", nowCount, maxCount);
  }

  public override int GetFooterType() {
    return FooterType.Unit;
  }
}
