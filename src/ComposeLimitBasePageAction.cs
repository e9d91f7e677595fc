/*
 * Lists units to choose as the base of a limit-break composition. StartInit clears any earlier
 * selected unit and materials, then builds the detail window and the paged list. Each list panel
 * is a ComposeBaseDollAction, created or reloaded by id. Picking a unit for which IsFusion and
 * IsLimit both hold stores its id and opens ComposeController.InfoLimit; other picks do nothing.
 */
using UnityEngine;

public class ComposeLimitBasePageAction : UnitPageCommonAction
{
	protected override string prefix
	{
		get { return "compose_limit_base_unit"; }
	}

	protected override string detail
	{
		get { return Localization.Get( "ComposeLimitBasePageList_Type4Window_Label" ); }
	}

	protected override int sortType
	{
		get { return 2; }
	}

	protected override void StartInit()
	{
		base.StartInit();

		// Reset so no selection from an earlier screen carries into this list or the next screen.
		GameValue.selectUserUnitId = -1;
		GameValue.selectList.Clear ();
		UpdateUI();

		//otherwise ヘッダーのBackボタンorハードウェアバックボタン
		onHeaderBacked = () => {
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<UnitController>().Top());
        };
	}

	//トランジションに対してのコールバック
	protected override void StartTrasitionEnd()
	{
		base.StartTrasitionEnd();
	}

	public void UpdateUI()
	{
		UpdateDetailAndButtonWindow();
		UpdateNowPageList();
		InitPage();
	}

	public override void ActionDetailAndButtonWindow()
	{
		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<TutorialController>().FirstAccess("unit_limit" ));
	}

	public override GameObject CreateData(int id, int index)
	{
		GameObject obj = ComposeBaseDollAction.Create (GetUnitPanel(index), id, 1);
		// The name is the panel's position within one page. For example, panelCount 10 and index
		// 23 give "3".
		obj.name = (index % panelCount).ToString ();
		return obj;
	}

	public override void LoadData(GameObject obj, int id)
	{
		obj.GetComponent<ComposeBaseDollAction>().Load( id );
	}

	public override void ActionUnitSelect( object param )
	{
		UserUnitModel userUnit = param as UserUnitModel;

		if( userUnit.IsFusion && userUnit.IsLimit )
		{
			// The next screen reads the chosen unit from GameValue.selectUserUnitId.
			GameValue.selectUserUnitId = userUnit.id;
			GameCore.instance.StartCoroutine( GameCore.instance.LoadC<ComposeController>().InfoLimit() );
		}
	}

	public override string GetTitleName()
	{
		return Localization.Get( "ComposeLimitBasePageList_Header_Title" );
	}
}
