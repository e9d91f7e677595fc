/*
 * Unit list screen keyed by "list_unit". On start it draws the saved page and wires the page
 * controls, and the header back action returns to the unit top screen. Tapping or long-pressing a
 * unit opens its detail. The bottom detail is forced off, so it never takes a row from the page
 * layout.
 */
using UnityEngine;

public class UnitPageListAction : UnitPageCommonAction {
  protected override string prefix { get { return "list_unit"; } }
  protected override float GetFlickActionPageRateUp() {
    return 0.15f;
  }

  protected override float GetFlickActionPageRateDown() {
    return 0.26f;
  }

  override protected void StartInit () {
    base.StartInit ();

    UpdateUI();

    onHeaderBacked = () => {
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Top());
    };
  }

  protected override void StartTrasitionEnd () {
    base.StartTrasitionEnd ();
  }

  public void UpdateUI() {
    UpdateNowPageList();
    InitPage();
  }

  public override void ActionUnitSelect(object param) {
    UserUnitModel userUnit = param as UserUnitModel;
    GameCore.instance.StartCoroutine(
      GameCore.instance.LoadC<UnitController>().DetailNoneParty(userUnit, true));
  }

  public override void ActionUnitSelectLong(object param) {
    UserUnitModel userUnit = param as UserUnitModel;
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().DetailNoneParty(userUnit, true));
  }

  protected override bool IsBottomDetail {
    get { return false; }
  }

  public override string GetTitleName() {
    return Localization.Get("UnitPageList_Header_Title");
  }
}
