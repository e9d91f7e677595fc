/*
 * Formats the co-op room panel's labels: total players as "count/max", current players through a
 * localized format, the damage rate, and the time left until the user's co-op action ends. Each
 * setter returns early when its label is not assigned.
 */
using UnityEngine;
using UniRx;

namespace Battle
{
    public class BattleUICoopRoomInfo : MonoBehaviour
    {
        /// <summary>
        /// 外部射出クラス
        /// </summary>
        [System.Serializable]
        public class View
        {
            public UILabel allPlayerNum;
            public UILabel nowPlayerNum;
            public UILabel damageRate;
            public UILabel time;
            public UIPlayTween animChangeDamageRate;
        };
        [SerializeField]
        View view;

        /// <summary>
        /// オンライン人数のセット
        /// </summary>
        /// <param name="num"></param>
        public void SetAllPlayerNum(int num, int allNum)
        {
            if (view.allPlayerNum == null) return;
            view.allPlayerNum.text = CustomString.Formats("{0}/{1}", num, allNum);
        }

        /// <summary>
        /// オンライン人数のセット
        /// </summary>
        /// <param name="num"></param>
        public void SetNowPlayerNum(int num)
        {
            if (view.nowPlayerNum == null) return;
            view.nowPlayerNum.text = CustomString.Formats(Localization.Get("Coop_Now_Label"), num);
        }

        /// <summary>
        /// Starts at -1, so the first rate set (unless it is -1) counts as a change and plays the
        /// animation. For example, setting 1.5 and then 1.5 again plays it once, and a later 2
        /// plays it again.
        /// </summary>
        float preDamageRate = -1;
        /// <summary>
        /// ダメージ倍率のセット
        /// </summary>
        /// <param name="rate"></param>
        public void SetDamageRate(float rate)
        {
            if (view.damageRate == null) return;
            view.damageRate.text = rate.ToString();

            if (preDamageRate != rate && view.animChangeDamageRate != null)
            {
                view.animChangeDamageRate.Play(true);
            }
            preDamageRate = rate;
        }

        /// <summary>
        /// 時間のセット
        /// </summary>
        public void SetTime()
        {
            if (view.time == null) return;
            int second = XDate.GetRemainedTime(UserModel.myUser.CoopUserAction.endDateTime);

            view.time.text = XDate.ConvertTime2TimeText2(second);
        }
    }
}
