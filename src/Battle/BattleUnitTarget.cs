/*
 * Shows or hides a target marker on a battle unit so it matches the unit currently selected in
 * BattleUIAction. Enemy units compare their party slot with selectTargetEnemy, and player units
 * compare theirs with TargetPlayer. The check runs every frame from Update.
 */
using UnityEngine;

namespace Battle
{
    public class BattleUnitTarget : MonoBehaviour
    {
        [SerializeField]
        private GameObject targetObj;
        [SerializeField]
        private BattleUIAction ba;
        [SerializeField]
        private BattleUnitButton bub;

        /// <summary>
        /// Uses the serialized reference if one is set, otherwise falls back to the BattleUIAction
        /// singleton and caches it.
        /// </summary>
        protected BattleUIAction battleUIAction{
            get
            {
                if (ba == null)
                {
                    ba = BattleUIAction.Instance;
                }
                return ba;
            }
        }

        private void Start()
        {
            if (bub == null)
            {
                bub = GetComponent<BattleUnitButton>();
            }
        }

        void Update()
        {
            SetTarget();
        }

        /// <summary>
        /// ターゲットの制御
        /// </summary>
        public void SetTarget()
        {
            if (targetObj == null)
                return;

            // Without a unit or a UI controller there is no selection to compare against, so the
            // marker is hidden.
            if (bub == null || bub.BattleUnit == null || battleUIAction == null)
            {
                targetObj.SetActive(false);
                return;
            }

            if (bub.BattleUnit.IsEnemy)
            {
                // A dead unit returns early, so its marker keeps whatever state it had when the
                // unit died.
                if (bub.BattleUnit.IsDead)
                {
                    return;
                }

                // SetActive is called only when the marker's state differs from what the selection
                // requires.
                if (!targetObj.activeInHierarchy && battleUIAction.selectTargetEnemy == bub.BattleUnit.partyMember)
                {
                    targetObj.SetActive(true);
                }
                else if (targetObj.activeInHierarchy && battleUIAction.selectTargetEnemy != bub.BattleUnit.partyMember)
                {
                    targetObj.SetActive(false);
                }
            }
            else
            {
                if (bub.BattleUnit.IsDead)
                {
                    return;
                }

                if (!targetObj.activeInHierarchy && battleUIAction.TargetPlayer == bub.BattleUnit.partyMember)
                {
                    targetObj.SetActive(true);
                }
                else if (targetObj.activeInHierarchy && battleUIAction.TargetPlayer != bub.BattleUnit.partyMember)
                {
                    targetObj.SetActive(false);
                }
            }
        }
    }
}
