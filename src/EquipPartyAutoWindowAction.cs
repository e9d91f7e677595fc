/*
 * Lets the player pick one auto-equip stat with toggles and, on OK, starts the auto equip for the
 * currently selected party, then closes. Create loads the prefab, puts the main panel one level
 * above the given depth, and defers Init until OnStartAct fires.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using MiniJSON;

public class EquipPartyAutoWindowAction : CommonWindowAction
{
	[SerializeField] UIToggle btnHp;
	[SerializeField] UIToggle btnAtk;
	[SerializeField] UIToggle btnDef;
	[SerializeField] UIToggle btnMdf;
	[SerializeField] UIToggle btnMat;

	public static GameObject Create(
		GameObject parent,
		int depth)
	{
		GameObject window1 = GameView.CreateObject ("UI/Window/AutoPartyEquip", parent, depth);
		var act1 = window1.AddComponentSafe<EquipPartyAutoWindowAction>();
		act1.MainPanel.GetComponent<UIPanel>().depth = depth + 1;

		act1.OnStartAct.AddListener (() => {
			act1.Init();
		});
		act1.PlayWindow ();

		return window1;
	}
		
	protected override string ButtonTextOK      { get { return string.Empty; } }
	protected override string ButtonTextNG { get { return string.Empty; } }

	public override void ActionOK ()
	{
		// Later checks overwrite earlier ones, so when several toggles are on the priority is Mdf
		// > Def > Mat > Atk > Hp. For example, with Atk and Def both on, the mode is Def. If no
		// toggle is on, the mode stays 0.
		int mode = 0;
		if(btnHp != null) mode = btnHp.value ? EquipController.AutoEquipType.Hp : mode;
		if(btnAtk != null) mode = btnAtk.value ? EquipController.AutoEquipType.Atk : mode;
		if(btnMat != null) mode = btnMat.value ? EquipController.AutoEquipType.Mat : mode;
		if(btnDef != null) mode = btnDef.value ? EquipController.AutoEquipType.Def : mode;
		if(btnMdf != null) mode = btnMdf.value ? EquipController.AutoEquipType.Mdf : mode;

		UserPartyModel party = UserPartyModels.Instance.GetNowSelect();
		// The coroutine runs on GameCore.instance rather than on this window, so destroying the
		// window on the next line does not stop the equip process.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EquipController>().AutoPartyItemChange(party, mode, true));

		GameObject.Destroy(this.gameObject);
	}
}
