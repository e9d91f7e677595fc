/*
 * Holds the scene references the party status panel fills: counter labels, arrow buttons, slot
 * positions, per-slot power labels, campaign marks, the reused doll list and the equipment block.
 * SetShowPartyCount toggles the counter and adjusts the StAllText font sizes.
 */
using UnityEngine;
using System.Collections.Generic;


// MenuTopUnitSquareのview
public class UnitPartyStatusView : MonoBehaviour {

	// 現在ユニット
	public UILabel countSelelctLabel = null;

	// ユニット最大数
	public UILabel countValueLabel = null;
	// 分数のスラッシュ部分
	public UILabel countSlash = null;

	// 左移動
	public GameObject arrowRButton = null;

	// 右移動
	public GameObject arrowLButton = null;

	/// パーティ装備のポジション
	public GameObject partyEquipPos;

	/// ユニット表示場所
	public GameObject[] unitPosList = null;
	/// ユニット表示リスト
	public List<GameObject> unitList = null;

	/// ユニットの総合力の配列
	public UILabel[] unitLabelList = null;

	/// キャンペーンユニットのマーク配列
	public GameObject[] campaignUnitIconLIst = null;

	/// パーティ装備
	public UnitPartyEquipAction partyEquip = null;

	// パーティ編集
	public UIButton editBtn = null;

    /// <summary>
    /// Shows or hides the selected/max counter, slash included; each of the three labels is
    /// optional.
    /// </summary>
    public void SetShowPartyCount(bool show)
    {
        if(countSelelctLabel != null)
        {
            countSelelctLabel.gameObject.SetActive(show);
        }
        if(countValueLabel != null)
        {
            countValueLabel.gameObject.SetActive(show);
        }
        if(countSlash != null)
        {
            countSlash.gameObject.SetActive(show);
        }
        // This step needs unitLabelList to have an entry. The StAllText beside the power labels
        // gets 19pt, the one under UnitPos gets 17pt.
        GameObject unitTeamText = unitLabelList[0].transform.parent.gameObject.FindChild("StAllText");
        if (unitTeamText) {
            unitTeamText.GetComponent <UILabel>().fontSize = 19;
        }
        UILabel unitTotalLabel = base.gameObject.FindChild("UnitPos/StAllText").GetComponent<UILabel>();
        if (unitTotalLabel) {
            unitTotalLabel.fontSize = 17;
        }

    }
}
