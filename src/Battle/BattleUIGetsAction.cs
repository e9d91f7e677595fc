/*
 * Shows running counts of item, unit and gold drops during normal battles and hides the panel in
 * other battles. The parameterless UpdateGetUI rebuilds the counts from the GameBattleDrops lists.
 * The unit overload adds one unit's drops on top of whatever totals are held, which start at zero.
 * IsDropEnd reports whether the drop parent has no children left.
 */
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// ゲーム内のアクションクラス
    /// </summary>
    public class BattleUIGetsAction : MonoBehaviour
    {
        [SerializeField]
        GameObject itemObj;
        [SerializeField]
        GameObject goldObj;
        [SerializeField]
        UILabel itemLabel;
        [SerializeField]
        UILabel goldLabel;
        [SerializeField]
        GameObject unitObj;
        [SerializeField]
        UILabel unitLabel;
        [SerializeField]
        GameObject getsObj;
        [SerializeField]
        GameObject dropParent;

        int itemNum = 0;
        int unitNum = 0;
        int goldNum = 0;

        public GameObject DropParent { get { return dropParent; } }
        public GameObject ItemObj { get { return itemObj; } }
        public GameObject GoldObj { get { return goldObj; } }
        public GameObject UnitObj { get { return unitObj; } }

        public void UpdateGetUI()
        {
            if (getsObj == null) return;
            if (BaseGameBattle.isNormalBattle)
            {
                getsObj.SetActive(true);
                itemNum = GameBattleDrops.nowDropItems.Count;
                unitNum = GameBattleDrops.nowDropUnits.Count;
                itemLabel.text = itemNum.ToString();
                unitLabel.text = unitNum.ToString();
                // Gold is the sum of every entry in nowDropMoneys, while items and units are just
                // list lengths.
                goldNum = 0;
                foreach (var a in GameBattleDrops.nowDropMoneys)
                {
                    goldNum += a;
                }
                goldLabel.text = goldNum.ToString();
            }
            else
            {
                getsObj.SetActive(false);
            }
        }

        /// <summary>
        /// ゲーム内のアイテムの増加
        /// </summary>
        /// <param name="battleUnit"></param>
        public void UpdateGetUI(GameBattleUnit battleUnit)
        {
            if (getsObj == null) return;
            if (battleUnit == null) return;

            if (BaseGameBattle.isNormalBattle)
            {
                getsObj.SetActive(true);
                // Items and units count one per unit with any drop above zero, whatever its size,
                // while gold adds the actual amount. For example, dropItem 3 adds 1 to the item
                // count, and dropGold 50 adds 50.
                itemNum += battleUnit.dropItem > 0 ? 1 : 0;
                unitNum += battleUnit.dropUnit > 0 ? 1 : 0;
                itemLabel.text = itemNum.ToString();
                unitLabel.text = unitNum.ToString();
                goldNum += battleUnit.dropGold;
                goldLabel.text = goldNum.ToString();
            }
            else
            {
                getsObj.SetActive(false);
            }
        }

        /// <summary>
        /// ドロップの終了を確認
        /// </summary>
        /// <returns></returns>
        public bool IsDropEnd()
        {
            // With no drop parent there is nothing to wait for, so the drop counts as finished.
            if (DropParent == null) return true;
            return CustomGameObject.GetChildCount(DropParent) <= 0;
        }
    }
}
