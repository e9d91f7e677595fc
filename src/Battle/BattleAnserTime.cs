/*
 * Counts down the answer time limit and shows it as text and as a slider. Play sets the start and
 * maximum times, the end callback and the skill marker on the gauge, and shows the gauge. Update
 * then subtracts the battle's unscaled local delta time each frame. When the time reaches zero it
 * is clamped, the callback runs once and counting stops. Each refresh also writes the remaining
 * time into GameBattle.SystemManager.QuestionTime, so other battle code sees the same value.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Battle
{
    /// <summary>
    /// 解答制限時間ゲージ等
    /// </summary>
    public class BattleAnserTime : MonoBehaviour
    {

        [SerializeField]
        UILabel countLabel = null;

        [SerializeField]
        UISprite timeBar = null;

        [SerializeField]
        float timer = 20f;

        public float Timer
        {
            get { return timer; }
            set
            {
                timer = value;
            }
        }

        [SerializeField]
        float timerMax = 20.0f;

        [SerializeField]
        UnityAction endAction = null;

        [SerializeField]
        bool isStartTimer = false;

        [System.Serializable]
        public class GaugePos
        {
            public GameObject barPos;
            public UIWidget gaugeFrame;

            /// <summary>
            /// Places barPos along the gauge by the share of the maximum question time left after
            /// the skill time. For example, width 400, max 20 and skill time 5 give percent 0.75
            /// and posX = 400 * (0.75 - 0.5) = 100.
            /// </summary>
            public void SetPos()
            {
                if (barPos != null && gaugeFrame != null)
                {
                    var gaugeWidth = gaugeFrame.width;
                    var max = GameBattle.SystemManager.QuestionTimeMax;
                    var percent = (max - GameBattle.AnswerSkillTime(true)) / max;
                    var posX = gaugeWidth * (percent - 0.5f);
                    CustomGameObject.SetPositionX(barPos, posX);
                }
            }
        }
        [SerializeField]
        GaugePos gaugePos = new GaugePos();

        void Update()
        {
            if(isStartTimer)
            {
                // Unscaled time is used, so this countdown does not follow Time.timeScale; it uses
                // the battle's own local time source.
                timer -= GameBattleTimes.GetLoaclUnscaledDeltaTime(GameBattleTimes.BattleKey);
                if(timer <= 0)
                {
                    // Clamped to zero so the label shows 0.00 and the slider is empty on the final
                    // frame rather than a negative value.
                    timer = 0;
                    if(endAction != null)
                    {
                        endAction.Invoke();
                    }

                    // Counting stops after the callback, so the callback fires only once per Play.
                    isStartTimer = false;
                }
                SetData();
            }
        }

        void SetData()
        {
            if(countLabel != null)
            {
                // Two decimals, e.g. 12.5 seconds shows as "12.50".
                countLabel.text = CustomString.Formats("{0:0.00}", timer);
            }

            if(timeBar != null)
            {
                // Fill ratio of the slider, e.g. 5 of 20 seconds gives 0.25; a max of zero or less
                // shows an empty bar instead of dividing by zero.
                var percent = timerMax > 0 ? timer / timerMax : 0;
                GameView.UpdateSpriteSlider(timeBar, percent);
            }

            if(GameBattle.SystemManager != null)
            {
                GameBattle.SystemManager.QuestionTime = timer;
            }
        }
        /// <summary>
        /// With one argument the start time is also the maximum, so the bar starts full.
        /// </summary>
        public void Play(float time, UnityAction endAct = null)
        {
            Play(time, time, endAct);
        }

        public void Play(float time, float timeMax, UnityAction endAct = null)
        {
            isStartTimer = true;
            timerMax = timeMax;
            timer = time;
            endAction = endAct;
            SetData();

            gaugePos.SetPos();
            CustomGameObject.Parent(timeBar.gameObject).SetActive(true);
        }

        /// <summary>
        /// Stopping hides the gauge without calling the end callback.
        /// </summary>
        public void Stop()
        {
            isStartTimer = false;
            CustomGameObject.Parent(timeBar.gameObject).SetActive(false);
        }

        public bool IsPlay()
        {
            return isStartTimer;
        }
    }
}
