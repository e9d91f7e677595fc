/*
 * Loads the arena's turn-end panel prefab under the parent, fills its four labels from an
 * ArenaTurnEndModel, and starts a coroutine that sets IsEnd once playTime has passed. A caller
 * keeps the returned component and checks IsEnd to know when the panel's time is over.
 */
using System.Collections;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// The arena's turn-limit panel: both sides' units left and HP left, which decide the match,
    /// held on screen for playTime seconds (real time).
    /// </summary>
    public class BattleArenaFnishAction : MonoBehaviour
    {
        [System.Serializable]
        public class View
        {
            public UILabel playerAliveLabel;
            public UILabel enemyAliveLabel;
            public UILabel playerHpLabel;
            public UILabel enemyHpLabel;
        }
        [SerializeField]
        View view;
        [SerializeField]
        float playTime = 3.0f;

        /// <summary>True once the panel's time is over.</summary>
        public bool IsEnd { get; private set; }

        public static BattleArenaFnishAction Create(GameObject parent, ArenaTurnEndModel model)
        {
            var go = GameView.CreateObject("UI/Arena/ArenaBattleFinishPanel", parent);
            var act = CustomGameObject.AddComponentSafe<BattleArenaFnishAction>(go);
            act.UpdateUI(model);
            // The labels are filled before the timer starts, so they hold the model's values from
            // the panel's first frame; with the default playTime, IsEnd turns true 3 seconds
            // later.
            act.StartCoroutine(act.Play());
            return act;
        }

        void UpdateUI(ArenaTurnEndModel model)
        {
            // Each label is optional: a prefab without one skips that value instead of throwing.
            if (view.playerAliveLabel != null) view.playerAliveLabel.text = model.playerAliveCount.ToString();
            if (view.enemyAliveLabel != null) view.enemyAliveLabel.text = model.enemyAliveCount.ToString();
            if (view.playerHpLabel != null) view.playerHpLabel.text = model.PlayerTotalHpText;
            if (view.enemyHpLabel != null) view.enemyHpLabel.text = model.EnemyTotalHpText;
        }

        IEnumerator Play()
        {
            IsEnd = false;
            // Because this wait ignores Time.timeScale, a paused or slowed battle clock does not
            // stretch the panel's time.
            yield return new WaitForSecondsRealtime(playTime);
            IsEnd = true;
        }
    }
}
