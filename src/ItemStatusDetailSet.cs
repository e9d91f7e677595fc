/*
 * Fills a status detail popup with an item's five stat values, its passive skill text and its
 * cost, and records whether anything worth showing was set. The model overload flattens the item
 * into an int array and delegates to the array overload. That overload writes labels by index and
 * then adjusts two fixed child objects. Callers read IsShowStatus after SetStatus to decide
 * whether to display the block.
 */
using UnityEngine;

/// <summary>
/// ItemStatusDetailPopupPref用スクリプト.
/// </summary>
public class ItemStatusDetailSet : MonoBehaviour
{
    // ステータス値表示
    [SerializeField]
    private UILabel[] statusLabel;

    // 詳細表示
    [SerializeField]
    private UILabel itemStatusDetail;

    [SerializeField]
    private UILabel costLabel;

    /// <summary>
    /// ステータス表示があるか.
    /// </summary>
    bool isShowStatus = false;
    public bool IsShowStatus { get { return isShowStatus; } }

    /// <summary>
    /// ステータス表示セット.
    /// </summary>
    public void SetStatus(MasterItemModel item)
    {
        if (item == null)
        {
            return;
        }

        // The order is HP, ATK, MAT, DEF, MDF, and it must match the order of the statusLabel
        // entries.
        int[] datas = new int[]
        {
            item.AddHp,
            item.AddAtk,
            item.AddMat,
            item.AddDef,
            item.AddMdf,
        };

        var cost = item.cost;
        SetStatus(datas, item.PassiveSkillDetail, cost);
    }

    /// <summary>
    /// ステータス表示セット.
    /// </summary>
    public void SetStatus(int[] datas, string text, int cost = 0)
    {
        var isDraw = false;
        // statusLabel needs at least datas.Length entries. A null entry is skipped, but its value
        // still counts toward isDraw.
        for (int i = 0; i < datas.Length; i++)
        {
            var label = statusLabel[i];

            var value = datas[i];
            // Only positive values count as something to show. For example, {0,0,0,0,0} with empty
            // text leaves IsShowStatus false, while {0,12,0,0,0} sets it true.
            if (value > 0)
            {
                isDraw = true;
            }
            if (label != null)
            {
                label.text = value.ToString();
            }
        }

        // The detail text affects isDraw only when the detail label exists.
        if (itemStatusDetail != null)
        {
            itemStatusDetail.text = text;
            if (!text.IsNullOrEmpty())
            {
                isDraw = true;
            }
        }

        isShowStatus = isDraw;

        if (costLabel != null)
        {
            // A zero or negative cost clears the label instead of showing a cost.
            if (cost > 0)
            {
                costLabel.text = Localization.Get("ComposeConfirm_ItemInfo_Cost").Formats(cost);
            }
            else
            {
                costLabel.text = string.Empty;
            }
        }

        // These child lookups use fixed paths and are skipped when the prefab lacks them.
        var obj = gameObject.FindChild("EquipStatus/StHp/Label");
        if (obj)
        {
            obj.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        var objParty = gameObject.FindChild("Count/Party");
        if (objParty)
        {
            objParty.GetComponent<UILabel>().text = Localization.Get("UnitStatus_Count_Party");
        }
    }
}
