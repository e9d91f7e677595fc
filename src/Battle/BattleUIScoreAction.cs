/*
 * Shows the battle score as a rolling counter with queued score-gain popups, and is active only
 * for dungeons marked isScore. Callers set a target through SetTartget, and Update moves the shown
 * value toward it each frame. PlayScorePlus queues popup texts that a real-time timer releases one
 * per interval. Init enables or disables the component, which also stops Update and the popup
 * queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Battle
{
    /// <summary>
    /// ゲーム内のアクションクラス
    /// </summary>
    public class BattleUIScoreAction : MonoBehaviour
    {
        [SerializeField]
        GameObject[] onObjList;
        [SerializeField]
        UILabel socreLabel;
        [SerializeField]
        UIPlayTween twAddScore;
        [SerializeField]
        GameObject scorePos;

        int preScore = 0;
        int targetScore = 0;

        private void Start()
        {
            preScore = BaseGameBattle.score;
            targetScore = BaseGameBattle.score;
            if (socreLabel != null) socreLabel.text = preScore.ToString();

            // MainThreadIgnoreTimeScale keeps the popup pace steady whatever Time.timeScale is.
            Observable.Interval(System.TimeSpan.FromSeconds(scorePlusIntervaleTime), Scheduler.MainThreadIgnoreTimeScale).Subscribe(_ =>
            {
                UpdateScorePlus();
            }).AddTo(gameObject);
        }

        /// <summary>
        /// 管理
        /// </summary>
        private void Update()
        {
            int target = targetScore;
            if (preScore != target)
            {
                int diff = Mathf.Abs(target - preScore);
                // Speed is three times the remaining gap per second, with a floor of 100, so small
                // gaps still close quickly. For example, going from 0 to 1000 at 60 fps, the first
                // step is 1000 × (1/60) × 3 = 50.
                if (diff < 100) diff = 100;
                float change = diff * Time.deltaTime * 3f;

                float result = Mathf.MoveTowards(preScore, target, change);

                // Casting to int drops the fraction of each step. Once within 3 of the target, the
                // value snaps to it so the counter always lands exactly.
                preScore = (int)result;

                if (Mathf.Abs(preScore - target) <= 3)
                {
                    preScore = target;
                }

                if (socreLabel != null) socreLabel.text = preScore.ToString();
            }
        }

        /// <summary>
        /// スコア表示の初期化
        /// </summary>
        public void Init()
        {
            var md = GameBattle.QuestManager.MasterDungeon;
            if (md == null) return;
            if (md.isScore)
            {
                enabled = true;
                foreach (var on in onObjList)
                {
                    if (on == null) continue;
                    on.SetActive(true);
                }
            }else{
                enabled = false;
            }
        }

        /// <summary>
        /// ターゲットスコアの設定
        /// </summary>
        /// <param name="num"></param>
        public void SetTartget(int num)
        {
            targetScore = num;
        }

        /// <summary>
        /// 増減の表示
        /// </summary>
        public void PlayAddScore()
        {
            if (twAddScore == null) return;
            twAddScore.Play(true);
        }

        List<string> stackScorePlusList = new List<string>();
        [SerializeField]
        float scorePlusIntervaleTime = 0.3f;
        //スコア加算スタック追加
        public void PlayScorePlus(string text)
        {
            if (scorePos == null) return;
            if (!enabled) return;

            //連続で表示されるとウザいので
            stackScorePlusList.Add(text);
        }

        void UpdateScorePlus()
        {
            if (!enabled) return;
            if (stackScorePlusList.IsEmpty()) return;
            // A null or empty text is dropped after it is taken off the queue, so it uses up one
            // tick without a popup.
            var t = stackScorePlusList.GetAndRemove(0);
            if (t.IsNullOrEmpty()) return;

            CreateScorePlus(t);
        }

        void CreateScorePlus(string text)
        {
            if (scorePos == null) return;
            BattleScorePlusAction.Create(scorePos, text);
        }
    }
}
