/*
 * Shows a battle warning panel that fades in, holds, fades out and then destroys itself.
 * CreateAndPlay instantiates the panel prefab under a parent, sets the panel alpha to zero and
 * starts the WarningAnimation coroutine. Callers can poll IsAnimEnd to learn when the fade-out has
 * finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
    /// <summary>
    /// バトル警告関連
    /// </summary>
    public class BattleWarningAction : MonoBehaviour
    {
        /// <summary>
        /// Set to false when playback starts and true after the fade-out ends; read through
        /// IsAnimEnd.
        /// </summary>
        bool isAnimEnd;
        [SerializeField]
        private GameObject scorePos;
        
        [SerializeField]
        private float startFadeTime = 1.0f;

        [SerializeField]
        private float endFadeTime = 0.4f;

        [SerializeField]
        private float FadeWaitTime = 2.0f;

        /// <summary>
        /// warningViewのクリエイト
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static BattleWarningAction Create(GameObject parent)
        {
            //生成
            GameObject prefab = GameView.CreateObject("UI/Battle/BattleWarningPanel", parent);
            // AddComponentSafe attaches the controller to the new panel, so the prefab does not
            // need it beforehand.
            var warningUnitOj = prefab.AddComponentSafe<BattleWarningAction>();
            return warningUnitOj;
        }

        public static BattleWarningAction CreateAndPlay(GameObject parent)
        {
            var view = Create(parent);
            view.Play();

            return view;
        }


        public void SetAlpha(float alpha)
        {
            // Requires a UIPanel on this GameObject, since the whole warning fades through the
            // panel alpha.
            gameObject.GetComponent<UIPanel>().alpha = alpha;
        }


        private void Play()
        {
            this.isAnimEnd = false;
            // Starting from alpha zero lets the first tween fade in from invisible.
            this.SetAlpha(0.0f);

            StartCoroutine(this.WarningAnimation());
        }

        /// <summary>
        /// バトル警告処理
        /// </summary>
        public IEnumerator WarningAnimation()
        {
            // A -> Dが明瞭になるまで
            float duration = startFadeTime;
            var twAplah = TweenAlpha.Begin(
                this.gameObject, duration, 1, 0);
            // With ignoreTimeScale false, the tweens follow Time.timeScale, as does the
            // WaitForSeconds hold.
            twAplah.ignoreTimeScale = false;
            twAplah.PlayForward();
            // Polls each frame until the tween component disables itself, which marks the end of
            // the fade.
            while (twAplah.isActiveAndEnabled)
            {
                yield return null;
            }
            // 2秒待つ
            yield return new WaitForSeconds(FadeWaitTime);

            // D -> 透明
            duration = endFadeTime;
            twAplah = TweenAlpha.Begin(
                this.gameObject, duration, 0, 0);
            twAplah.ignoreTimeScale = false;
            twAplah.PlayForward();
            while (twAplah.isActiveAndEnabled)
            {
                yield return null;
            }
            // The flag becomes true two frames before the object is deactivated and destroyed, so
            // a caller polling IsAnimEnd sees it while the object still exists.
            this.isAnimEnd = true;

            yield return null;
            yield return null;
            this.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(gameObject);
        }

        /// <summary>
        /// アニメーションが終了したかどうかのフラグ
        /// </summary>
        public bool IsAnimEnd
        {
            get { return this.isAnimEnd; }
        }
        public GameObject ScorePos()
        {
            return this.scorePos;
        }
    }
}
