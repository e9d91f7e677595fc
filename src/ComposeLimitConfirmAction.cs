/*
 * Confirmation window for a limit break. Create builds the warning window prefab, attaches this
 * component, puts its main panel one depth above the window, stores the target unit and material
 * ids, then initialises and plays it. The message gains an extra line when any material carries a
 * plus value. OK starts ComposeController.UnitLimitBreak and destroys the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComposeLimitConfirmAction : CommonWindowAction
{
	UserUnitModel userUnit;
	List<int> selectMaterialList = new List<int>();

	public static GameObject Create( int depth, UserUnitModel unit, List<int> list )
	{
		GameObject obj = GameView.CreateObject( "UI/Window/Warning", GameCore.instance.Main, depth );
		ComposeLimitConfirmAction act = CustomGameObject.AddComponentSafe<ComposeLimitConfirmAction>( obj );
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.userUnit = unit;
		// Stores the caller's list itself, not a copy, so later changes by the caller show up in
		// Detail and ActionOK.
		act.selectMaterialList = list;

		
		act.Init();
		act.UpdateUI();
		act.PlayWindow();
		
		return obj;
	}

	protected override string Title { get { return Localization.Get( "CONFIRMATION" ); } }
	protected override string Detail { get {

			bool isDisplayAttention = false;
			// Scans every material; one with totalPlus > 0 is enough to append the plus warning.
			foreach (var userUnitId in selectMaterialList)
			{
				UserUnitModel model = UserUnitModel.FindId(userUnitId);
				if (model.totalPlus > 0) {
					isDisplayAttention = true;
				}
			}

			string message = Localization.Get ("Warning_UnitComposeLimitConfirmDetail");
			if (isDisplayAttention) {
				message += Localization.Get ("Warning_UnitComposeLimitConfirmDetail_Plus");
			}
			return message;
			}}
	protected override string ButtonTextOK { get { return Localization.Get( "YES" ); } }
	protected override string ButtonTextNG { get { return Localization.Get( "NO" ); } }

	public void UpdateUI()
	{

	}

	public override void ActionOK()
	{
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().UnitLimitBreak(userUnit, selectMaterialList));
		// Destroyed right after starting the coroutine, which runs on GameCore and so doesn't
		// depend on this window.
		Destroy(this.gameObject);
	}

	public override void ActionNG()
	{
		base.ActionNG ();
	}
}
