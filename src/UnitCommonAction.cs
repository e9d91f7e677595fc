/*
 * Builds, caches and shows a filtered, sorted list of the user's units as frames in a scroll view.
 * The sortUnits property turns every unit into a GameSortModel, drops units that fail the saved
 * filter, and sorts by the saved sort key and order. It keeps the result until the sort, order or
 * filter stored under prefix changes, or until Reset is called. UpdateList and UpdateListAsync
 * walk that list by index. GetUnitPanel and GetUnitObject map each index onto a panel child, and
 * UpdateData creates, reloads or hides the frame there. Subclasses override the virtual members to
 * change the source units, the prefix key and the paging layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UnitCommonAction : CommonUIAction {
  [SerializeField]
  private GameObject _pageWindow;
  [SerializeField]
  private GameObject _detailButtonWindow;

  /// <summary>
  /// Cache for sortUnits, valid only while lastSort, lastOrder and lastFilter match the user's
  /// current settings; the start value -100 forces a build on the first read.
  /// </summary>
  protected List<GameSortModel> sortUnits_;
  protected UserModel.Filter lastFilter;
  protected int lastSort  = -100;
  protected int lastOrder = -100;

  /// <summary>
  /// Key under which the user's sort, order, filter and page settings are read and stored.
  /// </summary>
  protected virtual string prefix { get { return "user_page_common"; } }
  protected virtual GameObject PageWindow {
    get {
      if (_pageWindow == null) { _pageWindow = BottomAnchor.FindChild("Type3Window"); }
      return _pageWindow;
    }
  }
  protected virtual GameObject DetailAndButtonWindow {
    get {
      if (_detailButtonWindow == null) { _detailButtonWindow = BottomAnchor.FindChild("Type4Window"); }
      return _detailButtonWindow;
    }
  }
  protected virtual GameObject Sort { get { return Header.FindChild("Sort"); } }
  /// <summary>
  /// Number of frames per panel child; index 150 with 100 lands in panel "1", frame "50".
  /// </summary>
  protected virtual int panelCount { get { return 100; } }
  protected virtual string detail { get { return string.Empty; } }

  /// <summary>
  /// Source units before filtering. Changes to this list are not noticed by the cache in sortUnits,
  /// so Reset must be called to rebuild.
  /// </summary>
  protected virtual List<UserUnitModel> units {
    get {
      return UserUnitModels.Instance.GetAllUnits();
    }
  }

  /// <summary>
  /// 1 puts an evolution state (0, 1 or 2) and 2 puts a limit flag in front of the sort values, so
  /// these group units before the chosen sort key does.
  /// </summary>
  protected virtual int sortType { get { return 0; } }

  protected virtual List<GameSortModel> sortUnits { get {
      UserModel.Filter filter = UserModel.myUser.GetFilterForUnit(prefix);
      // Reuses the previous result only when all three saved settings are unchanged.
      if (sortUnits_ != null
          && lastSort == UserModel.myUser.GetSortForUnit(prefix)
          && lastOrder == UserModel.myUser.GetSortForUnitOrder(prefix)
          && lastFilter == UserModel.myUser.GetFilterForUnit(prefix)) {
        return sortUnits_;
      }

      List<UserUnitModel> units = this.units;
      List<GameSortModel> sortUnits = new List<GameSortModel>();
      bool hasSubLv = false;
      bool hasSubRare = false;
      bool hasSubElement = false;

      foreach (UserUnitModel unit in units) {
        GameSortModel model = new GameSortModel();
        model.id = unit.id;
        model.masterId = unit.masterUnitId;

        // Units whose master data cannot be resolved are dropped, not shown.
        if (model.MasterUnit == null) {
          continue;
        }

        if (sortType == 1) {
          int addVal = unit.IsEvolutionSelect ? 1 : 0;
          // Evolution outranks evolution-select: a unit with both gets 2.
          addVal = unit.IsEvolution ? 2 : addVal;

          model.AddSubValue(addVal);
        }else if (sortType == 2) {
          int addVal2 = unit.IsLimit ? 1 : 0;
          model.AddSubValue(addVal2);
        }

        /*
         * フィルター機能のロジック
         */
        if (filter != UserModel.Filter.None) {
          // Within each filter group the set bits are ORed, and the groups are ANDed. A group with
          // no bits set lets every unit through.
          if ((filter & (UserModel.Filter.Rare5 | UserModel.Filter.Rare4 | UserModel.Filter.Rare3 | UserModel.Filter.Rare2 | UserModel.Filter.Rare1)) != 0) {
            bool b = false;
            switch (model.MasterUnit.rare) {
              case 5:  if ((filter & UserModel.Filter.Rare5) != 0) { b = true; } break;
              case 4:  if ((filter & UserModel.Filter.Rare4) != 0) { b = true; } break;
              case 3:  if ((filter & UserModel.Filter.Rare3) != 0) { b = true; } break;
              case 2:  if ((filter & UserModel.Filter.Rare2) != 0) { b = true; } break;
              case 1:  if ((filter & UserModel.Filter.Rare1) != 0) { b = true; } break;
              default: break;
            }
            if (b == false) { continue; }
          }
          if ((filter & (UserModel.Filter.Element1 | UserModel.Filter.Element2 | UserModel.Filter.Element3 | UserModel.Filter.Element4 | UserModel.Filter.Element5)) != 0) {
            bool b = false;
            // Element codes 2 to 6 map onto Element1 to Element5. Any other element fails once an
            // element bit is set.
            switch (model.MasterUnit.element) {
              case 2: if ((filter & UserModel.Filter.Element1) != 0) { b = true; } break;
              case 3: if ((filter & UserModel.Filter.Element2) != 0) { b = true; } break;
              case 4: if ((filter & UserModel.Filter.Element3) != 0) { b = true; } break;
              case 5: if ((filter & UserModel.Filter.Element4) != 0) { b = true; } break;
              case 6: if ((filter & UserModel.Filter.Element5) != 0) { b = true; } break;
            }
            if (b == false) { continue; }
          }
          if ((filter & (UserModel.Filter.TypeAtk | UserModel.Filter.TypeMat | UserModel.Filter.TypeExp | UserModel.Filter.TypePlus)) != 0) {
            bool b = false;
            // Each test runs only while b is still false, so a unit passes when any one of its
            // traits matches a set bit. For example, a unit with AttackType 1 and bonusExp above 0
            // passes when only TypeExp is set.
            if (model.MasterUnit.AttackType == 1) b = ((filter & UserModel.Filter.TypeAtk) != 0);
            if (!b && model.MasterUnit.AttackType == 2) b = ((filter & UserModel.Filter.TypeMat) != 0);
            if (!b && model.MasterUnit.bonusExp > 0) b = ((filter & UserModel.Filter.TypeExp) != 0);
            if (!b && unit.totalPlus > 0) b = ((filter & UserModel.Filter.TypePlus) != 0);
            if (b == false) { continue; }
          }
        }

        // The chosen sort key is added first. The has flags then keep lv, rare and element from
        // being added twice as tie-breakers. With key 10 the values are [rare, lv, -element], and
        // with key 8 only the three tie-breakers remain.
        switch (UserModel.myUser.GetSortForUnit(prefix)) {
          case 1: model.AddSubValue(unit.lv); hasSubLv = true; break;
          case 2: model.AddSubValue(GameCalc.FixedUnitHp(unit)); break;
          case 3: model.AddSubValue(GameCalc.FixedUnitMp(unit)); break;
          case 4: model.AddSubValue(GameCalc.FixedUnitTotalAtk(unit)); break;
          case 5: model.AddSubValue(GameCalc.FixedUnitDef(unit)); break;
          case 6: model.AddSubValue(GameCalc.FixedUnitMat(unit)); break;
          case 7: model.AddSubValue(GameCalc.FixedUnitMdf(unit)); break;
          case 8: break;
          case 9: model.AddSubValue(unit.totalPlus); break;
          case 10: model.AddSubValue(unit.rare); hasSubRare = true; break;
          // Element is negated so that, after the final Reverse, lower element codes come first: 2
          // and 3 become -2 and -3, sort as -3, -2, and reverse to 2, 3.
          case 11: model.AddSubValue(unit.element*-1); hasSubElement = true; break;
          case 12: model.AddSubValue(unit.powerUpCount); break;
          case 13: model.AddSubValue(unit.favorite); break;
          case 14: model.AddSubValue(unit.masterUnit.bookId); break;
          case 15: model.AddSubValue(unit.GetTotalpower()); break;
          default: model.AddSubValue(unit.id); break;
        }

        if (!hasSubLv) { model.AddSubValue(unit.lv); }
        if (!hasSubRare) { model.AddSubValue(unit.rare); }
        if (!hasSubElement) { model.AddSubValue(unit.element * -1); }
        sortUnits.Add(model);
      }

      if (!sortUnits.IsEmpty()) {
        int order = UserModel.myUser.GetSortForUnitOrder(prefix);
        // Every model gets the same number of sub values because sortType and the sort key are the
        // same for all units, so the count from the first one applies to all.
        int subValCount = sortUnits[0].subValues.Count;
        sortUnits.Sort(
          delegate(GameSortModel x, GameSortModel y) {
            int sortVal = 0;
            if(order == 0){
              sortVal = x.masterId - y.masterId;
            }else{
              sortVal = y.masterId - x.masterId;
            }
            if (subValCount > 0) {
              int subSortVal = 0;
              for (int i = 0; i < subValCount; i++) {
                if (x.subValues[i] != y.subValues[i]) {
                  if(order == 0){
                    subSortVal = x.subValues[i] - y.subValues[i];
                  }else{
                    subSortVal = y.subValues[i] - x.subValues[i];
                  }
                  if (subSortVal != 0) {
                    sortVal = subSortVal;
                    break;
                  }
                }
              }
            }
            return sortVal;
          }
          );
        // With order 0 the comparison sorts ascending, and this reversal turns it into descending:
        // lv 10 and 20 sort as 10, 20 and then show 20 first. Any other order value shows
        // ascending.
        sortUnits.Reverse();
      }

      sortUnits_ = sortUnits;
      lastSort = UserModel.myUser.GetSortForUnit(prefix);
      lastOrder = UserModel.myUser.GetSortForUnitOrder(prefix);
      lastFilter = UserModel.myUser.GetFilterForUnit(prefix);
      return sortUnits;
    } }

  /// <summary>
  /// Reads sortUnits, so it may rebuild the list when the settings have changed.
  /// </summary>
  protected virtual int nowCount { get { return sortUnits.Count; } }
  protected virtual int maxCount { get { return UserModel.myUser.maxUnitCount; } }

  protected virtual void UpdateSort() {
    GameView.UpdateButtonAction(Sort, ActionSort);
  }

  public virtual void ActionSort() {
    // Runs the controller's sort coroutine and redraws the list through UpdateListAsync in its
    // callback.
    GameCore.instance.StartCoroutine(
      GameCore.instance.LoadC<UnitController>().Sort(
        () => {
          GameCore.instance.StartCoroutine( UpdateListAsync() );
        },
        prefix
        )
      );
  }

  protected virtual void UpdateCount() {
    Header.FindChild("Count").GetComponent<UILabel>().text = nowCount + "/" + maxCount;
  }

  public virtual void UpdateList() {
    // Updates one frame for each index in sorted order, then repositions the grid so that reused
    // and new frames line up.
    for (int i = 0; i < nowCount; i++) {
      GameSortModel gameSort = sortUnits[i];
      UpdateData(gameSort, i);
    }
    UIGrid scroll = ScrollGrid;
    if (scroll != null) { scroll.Reposition(); }
  }

  /// <summary>
  /// Spreads the work over frames, one unit per frame, then hides leftover frames from the end of
  /// the list onward.
  /// </summary>
  public virtual IEnumerator UpdateListAsync() {
    for (int i = 0; i < nowCount; i++) {
      GameSortModel gameSort = sortUnits[i];
      UpdateData(gameSort, i);
      yield return null;
    }
    // Stops at the first missing panel or child, so leftover frames past such a gap stay as they
    // are.
    for (int i = nowCount; ; i++) {
      GameObject panel = Objects.FindChild((i / panelCount).ToString());
      if (panel == null) { break; }
      GameObject obj = panel.FindChild((i % panelCount).ToString());
      if (obj == null) { break; }
      obj.SetActive(false);
    }

    yield return null;
    SettingScroll();
  }

  /// <summary>
  /// Clears the cache so that the next read of sortUnits rebuilds it from units.
  /// </summary>
  public void Reset() {
    sortUnits_ = null;
  }

  public virtual GameObject UpdateData(GameSortModel gameSort, int index) {
    UserUnitModel userUnit = gameSort.UserUnit;

    // Looks up the frame for this index. Getting its panel creates that panel if needed, but the
    // frame itself is created only when a unit is present.
    GameObject obj = GetUnitObject(index);
    if (userUnit != null) {
      if (obj == null) {
        obj = CreateData(userUnit.id, index);
        // Newly created frames get a drag-scroll component so that dragging on them scrolls the
        // list.
        CustomGameObject.AddComponentSafe<UIDragScrollView>(obj);
        ActionSelectUnitList(obj, userUnit);
      } else {
        obj.SetActive(true);
        LoadData(obj, userUnit.id);
        ActionSelectUnitList(obj, userUnit);
      }
    } else {
      // A missing unit hides the frame instead of destroying it, so it can be reused later.
      if (obj != null) { obj.SetActive(false); }
    }
    return obj;
  }

  public virtual GameObject GetUnitPanel(int index) {
    GameObject panel = Objects.FindChild((index / panelCount).ToString());
    if (panel == null) {
      // Creates the panel on first use, at the scroll panel's depth, named after the panel number.
      panel = GameView.CreateObject("UI/Common/Panel", Objects, ScrollPanel.GetComponent<UIPanel>().depth);
      panel.name = (index / panelCount).ToString();
    }
    return panel;
  }

  public virtual GameObject GetUnitObject(int index) {
    return GetUnitPanel(index).FindChild((index % panelCount).ToString());
  }

  public virtual GameObject CreateData(int id, int index) {
    GameObject frame = DefaultDollAction.Create(GetUnitPanel(index), id);
    frame.name = (index % panelCount).ToString();
    return frame;
  }

  public virtual void LoadData(GameObject obj, int id) {
    obj.GetComponent<DefaultDollAction>().Load(id);
  }

  public virtual void ActionSelectUnitList(GameObject obj, UserUnitModel userUnit) {
    BaseUnitFrame unitFrame = obj.GetComponent<BaseUnitFrame>();
    if (unitFrame != null) {
      GameView.UpdateButtonAction(unitFrame.ButtonObj, ActionUnitSelect, userUnit);
    }
  }

  public virtual void ActionUnitSelect(object param) { }

  /// <summary>
  /// The window is shown only when detail is non-empty; the base detail is empty, so the base class
  /// hides it.
  /// </summary>
  protected virtual void UpdateDetailAndButtonWindow() {
    if (DetailAndButtonWindow != null) {
      if (detail != string.Empty) {
        DetailAndButtonWindow.SetActive(true);
        DetailAndButtonWindow.FindComponent<UILabel>("Label").text = detail;
        GameView.UpdateButtonAction(DetailAndButtonWindow.FindChild("Button"), ActionDetailAndButtonWindow);
      } else {
        DetailAndButtonWindow.SetActive(false);
      }
    }
  }

  public virtual void ActionDetailAndButtonWindow() { }

  protected virtual void UpdatePage() {
    GameView.UpdateButtonAction(PageWindow.FindChild("Right"), ActionNextPage);
    GameView.UpdateButtonAction(PageWindow.FindChild("Left"), ActionPrevPage);
  }

  protected virtual void UpdatePageCount() {
    PageWindow.FindChild("Count").GetComponent<UILabel>().text = string.Empty;
  }

  protected virtual void ActionPrevPage() { }

  protected virtual void ActionNextPage() { }

  public override int GetFooterType() { return FooterType.Unit; }
}
