/*
 * Unit list page for choosing the base unit of a fusion. Entering the page clears any earlier
 * selection, and picking a unit whose IsFusion is true stores its id and loads the
 * ComposeController info screen.
 */
using UnityEngine;

public class ComposeBasePageAction : UnitPageCommonAction
{
	protected override string prefix
	{
		get
		{
			return "compose_base_unit";
		}
	}

	protected override string detail
	{
		get
		{
			return Localization.Get("ComposeBasePageList_Type4Window_Label");
		}
	}

	protected override void StartInit()
	{
		base.StartInit();
		// Both the chosen base and the material list are reset, so each visit starts with nothing
		// selected.
		GameValue.selectUserUnitId = -1;
		GameValue.selectList.Clear();
		UpdateUI();
		// The header's back action returns to the UnitController top screen.
		onHeaderBacked = () =>
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Top());
		};
	}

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
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().FirstAccess("unit_fusion"));
	}

	public override GameObject CreateData(int id, int index)
	{
		GameObject obj = ComposeBaseDollAction.Create(GetUnitPanel(index), id);
		// Named by its slot in the reused panel set: with panelCount 10, index 23 becomes "3".
		obj.name = (index % panelCount).ToString();
		return obj;
	}

	public override void LoadData(GameObject obj, int id)
	{
		obj.GetComponent<ComposeBaseDollAction>().Load(id);
	}

	public override void ActionUnitSelect(object param)
	{
		UserUnitModel fillterdata = param as UserUnitModel;
		// Units that cannot be fused are ignored, so tapping them does nothing.
		if (fillterdata.IsFusion)
		{
			GameValue.selectUserUnitId = fillterdata.id;
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Info());
		}
	}

	protected override bool IsHeadDetail
	{
		get
		{
			return false;
		}
	}

	protected override bool IsBottomDetail
	{
		get
		{
			return true;
		}
	}
	public override string GetTitleName()
	{
		return Localization.Get("ComposeBasePageList_Header_Title");
	}
}
