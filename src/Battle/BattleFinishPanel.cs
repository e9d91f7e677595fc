/*
 * Creates result banners for a battle and waits for their display time. Each Create method loads
 * one panel prefab under the given parent and adds this component to it. The waiting coroutines
 * use WaitForSeconds, so the wait follows Time.timeScale. They do not remove the panel.
 */
using UnityEngine;
using System.Collections;

namespace Battle
{
    public class BattleFinishPanel : MonoBehaviour
    {

        #region 
        [SerializeField]
        float playTime = 3.0f;
        #endregion

        #region Function

        /// <summary>
        /// Each factory differs only in the prefab path; AddComponentSafe is used so the component
        /// is present on the new object.
        /// </summary>
        public static BattleFinishPanel Create(GameObject parent)
        {
            var go = GameView.CreateObject("UI/Battle/BattleFinishPanel", parent);
            return CustomGameObject.AddComponentSafe<BattleFinishPanel>(go);
        }

        public static BattleFinishPanel CreateWin(GameObject parent)
        {
            var go = GameView.CreateObject("UI/Arena/ArenaBattleWinnerPanel", parent);
            return CustomGameObject.AddComponentSafe<BattleFinishPanel>(go);
        }

        public static BattleFinishPanel CreateLose(GameObject parent)
        {
            var go = GameView.CreateObject("UI/Arena/ArenaBattleLoserPanel", parent);
            return CustomGameObject.AddComponentSafe<BattleFinishPanel>(go);
        }

        public static BattleFinishPanel CreateTimeup(GameObject parent)
        {
            var go = GameView.CreateObject("UI/Coop/CoopBattleTimeUpPanel", parent);
            return CustomGameObject.AddComponentSafe<BattleFinishPanel>(go);
        }

        /// <summary>
        /// 生成と動作
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static IEnumerator CreatePlay(GameObject parent)
        {
            var act = Create(parent);

            yield return null;

            yield return new WaitForSeconds(act.playTime);
        }

        /// <summary>
        /// 動作時間が過ぎるまで待つコルーチン
        /// </summary>
        /// <returns></returns>
        public IEnumerator Play()
        {
            yield return new WaitForSeconds(playTime);
        }
        #endregion
    }
}
