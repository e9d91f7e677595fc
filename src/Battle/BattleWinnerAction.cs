using System.Collections;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// The quest battle's victory banner: it holds on screen for playTime seconds (scaled time,
    /// like BattleFinishPanel), and the battle's score targets are shown under its score position.
    /// </summary>
    public class BattleWinnerAction : MonoBehaviour
    {
        [SerializeField]
        float playTime = 3.0f;
        [SerializeField]
        GameObject scorePos;

        /// <summary>True once the banner's time is over.</summary>
        public bool IsAnimEnd { get; private set; }

        public static BattleWinnerAction CreateDungeonAndPlay(GameObject parent)
        {
            var go = GameView.CreateObject("UI/Battle/BattleWinnerPanel", parent);
            var act = CustomGameObject.AddComponentSafe<BattleWinnerAction>(go);
            act.StartCoroutine(act.Play());
            return act;
        }

        /// <summary>Where the score targets go (the banner itself when it has no such place).</summary>
        public GameObject ScorePos()
        {
            return scorePos != null ? scorePos : gameObject;
        }

        IEnumerator Play()
        {
            IsAnimEnd = false;
            yield return new WaitForSeconds(playTime);
            IsAnimEnd = true;
        }
    }
}
