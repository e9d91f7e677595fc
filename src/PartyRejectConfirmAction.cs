/*
 * A yes/no warning window about taking a unit out of a party. Create builds it from the Warning
 * prefab and sets the unit and party before Init and PlayWindow. ActionOK asks PartyController to
 * empty the unit's slot, then destroys the window whether or not a slot was found.
 */
using UnityEngine;

/// <summary>
/// "Take this unit out of the party?": OK empties its slot in the party (the selected party when
/// none is given).
/// </summary>
public class PartyRejectConfirmAction : CommonWindowAction
{
	UserUnitModel userUnit;
	UserPartyModel userParty;

	public static GameObject Create(int depth, UserUnitModel unit, UserPartyModel party)
	{
		GameObject obj = GameView.CreateObject("UI/Window/Warning", GameCore.instance.Main, depth);
		var act = CustomGameObject.AddComponentSafe<PartyRejectConfirmAction>(obj);
		act.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		act.userUnit = unit;
		act.userParty = party != null ? party : UserPartyModels.Instance.GetNowSelect();
		act.Init();
		act.PlayWindow();
		return obj;
	}

	protected override string Title { get { return Localization.Get("CONFIRMATION"); } }
	protected override string Detail
	{
		get { return CustomString.Formats(Localization.Get("Warning_PartyRejectDetail"), userUnit.masterUnit.name); }
	}
	protected override string ButtonTextOK { get { return Localization.Get("YES"); } }
	protected override string ButtonTextNG { get { return Localization.Get("NO"); } }

	public override void ActionOK()
	{
		if (userParty != null)
		{
			// Slots are 1-based, so a unit at index 2 gives slot 3. A unit not in the list gives
			// IndexOf -1, so slot 0 and nothing is sent.
			int slot = userParty.UnitUnitIdList.IndexOf(userUnit.id) + 1;
			if (slot > 0)
			{
				// The coroutine runs on GameCore, so it goes on after this window is destroyed
				// below.
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().UpdatePartyUnit(userParty, null, slot));
			}
		}
		Destroy(gameObject);
	}
}
