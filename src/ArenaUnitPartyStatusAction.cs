/*
 * Builds an arena party status panel. Create instantiates the unit status prefab under the parent
 * and adds this component. It hides the arrow buttons and the party count, then fills in the
 * equipment cost and each unit's power. UpdatePartyUnit merges every unit's TargetBit into one
 * party mask. That mask is passed both to the power calculation and to the unit detail screen, so
 * every unit's figures depend on the whole party.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unit party status action.
/// </summary>
public class ArenaUnitPartyStatusAction : MonoBehaviour {

    [SerializeField]
    private UnitPartyStatusView view;

    /// <summary>
    /// Create the specified parent and createData.
    /// </summary>
    /// <param name="parent">Parent.</param>
    /// <param name="unitList">Create data.</param>
    /// <param name="itemList">装着アイテムリスト</param>
    public static ArenaUnitPartyStatusAction Create(GameObject parent,
        List<GameUnitModel> unitList,
        List<MasterItemModel> itemList) {
        // The component is added onto the new prefab instance and enabled. The arrows are hidden
        // because this panel shows a single fixed party.
        GameObject newObject = GameView.CreateObject("UI/Unit/UnitStatus", parent);
        ArenaUnitPartyStatusAction self = CustomGameObject.AddComponentSafe<ArenaUnitPartyStatusAction>(newObject);
        self.enabled = true;
        if (self.view.arrowRButton != null) {
            self.view.arrowRButton.SetActive(false);
        }
        if (self.view.arrowLButton != null) {
            self.view.arrowLButton.SetActive(false);
        }
        self.view.SetShowPartyCount(false);
        self.UpdatePartyItem(itemList);
        self.UpdatePartyUnit(unitList, itemList);
        return self;
    }

    /// <summary>
    /// Updates the party unit.
    /// </summary>
    /// <param name="unitList">Unit list.</param>
    /// <param name="itemList">装着アイテムリスト</param>
    protected void UpdatePartyUnit(List<GameUnitModel> unitList, List<MasterItemModel> itemList)
    {
        if (unitList == null)
		{
            return;
        }

		// Folds each non-null unit's TargetBit into one party-wide value; null slots add nothing.
		int partyTargetBit = 0;
		for (int i = 0; i < unitList.Count; i++) 
		{
			GameUnitModel u = unitList[i];
			if (u != null) 
			{
				partyTargetBit = CustomInt.OnBit(partyTargetBit, u.TargetBit);
			}
		}

		// Slots are matched by index, so unitLabelList and unitPosList need at least as many
		// entries as unitList; a null unit gets an empty power label.
		for (int current = 0; current < unitList.Count; current++) 
		{
			GameUnitModel unit = unitList[current];
			UILabel powerLabel = view.unitLabelList[current];
			if (powerLabel != null)
			{
				string value = string.Empty;
				if (unit != null)
				{
					value = GameCalc.UnitTotalPower2(unit, itemList, partyTargetBit).ToString();
				}
				powerLabel.text = value;
			}

			GameObject current1 = view.unitPosList[current];
			// Reuses the doll already made for this slot and reloads it; otherwise it creates one
			// and appends it, so view.unitList stays in slot order.
			GameObject current2 = CustomList.GetAt<GameObject>(view.unitList, current);
			GameUnitDollAction dollAction = null;

			if (current2 == null) 
			{
				current2 = GameUnitDollAction.Create(current1, unit);
				dollAction = CustomGameObject.AddComponentSafe<GameUnitDollAction>(current2);
				view.unitList.Add(current2);
			} 
			else 
			{
				dollAction = CustomGameObject.AddComponentSafe<GameUnitDollAction>(current2);
				dollAction.Load(unit);
			}

			// タップされてからイベントが発火するまでのインターバルを設ける
			if (dollAction != null)
			{
				GameView.UpdateButtonAction(dollAction.ButtonObj,() =>
				{
					// Tapping an empty slot does nothing; a filled slot opens unit detail with the
					// same items and party mask used for its power.
					if(unit != null)
					{
						GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(unit, itemList, partyTargetBit));
					}
				});
			}

        }

		//テキストの修正
		Transform parent = view.unitPosList[0].transform.parent;

		// Moves and restyles the StAllText label that sits beside the first slot's parent; the
		// lookup assumes that child exists.
		GameObject stAllText = CustomGameObject.FindChild(parent.gameObject, "StAllText");
		stAllText.transform.localPosition = new Vector3(-284, -84, 0);

		UILabel p = stAllText.GetComponent<UILabel>();
		p.fontStyle = FontStyle.Bold;
		p.overflowMethod = UILabel.Overflow.ResizeFreely;
    }

	/// <summary>
	/// パーティ装着アイテムのコストを表示
	/// </summary>
	/// <param name="itemList">装着アイテムリスト</param>
	private void UpdatePartyItem(List<MasterItemModel> itemList) {
        // With no equipment anchor nothing is drawn. Otherwise the existing equipment view is
        // refreshed, or one is created.
        if (view.partyEquipPos != null) {
            if (view.partyEquip != null) 
			{
                view.partyEquip.Initilaze(itemList);
            } 
			else 
			{
                view.partyEquip = UnitPartyEquipAction.Create(view.partyEquipPos, itemList);
            }
            if (view.partyEquip != null) 
			{
				int cost = 0;
				// The displayed cost is the plain sum of the item costs; for example, items
				// costing 3 and 5 show 8.
				foreach (MasterItemModel item in itemList) 
				{
					cost = cost + item.cost;
				}

				view.partyEquip.SetArenaCost(cost);
            }
        }
    }
}
