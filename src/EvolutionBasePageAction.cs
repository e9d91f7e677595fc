/*
 * Lists the user's units so one can be chosen as the base for evolution. Selecting an eligible
 * unit stores its id in GameValue.selectUserUnitId and opens the evolution info screen, which
 * reads that id.
 */
using UnityEngine;

public class EvolutionBasePageAction : UnitPageCommonAction
{
	protected override string prefix { get { return "evolution_base_unit"; } }
	protected override string detail { get { return Localization.Get("EvolutionBasePageList_Type4Window_Label", true); } }
	protected override int sortType { get { return 1; } }

	protected override void StartInit()
	{
		base.StartInit ();

		// Clears any earlier selection so the list starts with nothing chosen.
		GameValue.selectUserUnitId = -1;
		GameValue.selectList.Clear ();
		UpdateUI ();
		onHeaderBacked = () => {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Top());
		};
	}

	public void UpdateUI()
	{
		UpdateDetailAndButtonWindow ();
		UpdateNowPageList ();
		InitPage ();
	}

	public override void ActionDetailAndButtonWindow ()
	{
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController>().FirstAccess("unit_evolution"));
	}

	public override GameObject CreateData (int id, int index)
	{
		GameObject go = EvolutionBaseDollAction.Create (GetUnitPanel(index), id, true);
		// Panels are named by their slot in the recycled panel set; for example, index 7 with 5
		// panels gives "2".
		go.name = (index % panelCount).ToString ();
		return go;
	}

	public override void LoadData (GameObject obj, int id)
	{
		obj.GetComponent<EvolutionBaseDollAction> ().Load (id);
	}

	public override void ActionUnitSelect (object param)
	{
		UserUnitModel userUnit = param as UserUnitModel;
		// Units that cannot be selected for evolution are ignored silently.
		if (userUnit.IsEvolutionSelect) {
			GameValue.selectUserUnitId = userUnit.id;
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<EvolutionController>().Info());
		}
	}

	public override string GetTitleName ()
	{
		return Localization.Get("EvolutionBasePageList_Header_Title", true);
	}
}
