/*
 * Drives a screen-covering curtain: CorPlay records the new state and returns Play, which builds
 * the curtain once from a Resources prefab and lerps one shared range toward 1 or 0 on each
 * ITransition found in it. Only a hide that runs to its end deactivates the curtain and fires the
 * signal that OnTransitionAnimationFinished hands out.
 */
using System;
using System.Collections;
using UnityEngine;
using UniRx;

namespace Transition
{
	/// <summary>
	/// 画面遷移の幕. CorPlay(true) で幕を出して画面を隠し, CorPlay(false) で幕を引いて見せる.
	/// 幕の絵 (Prefabs/TrasitionAnimationFade) の ITransition の Range を 0 (無し) から 1 (覆う) へ動かす.
	/// </summary>
	public class TransitionManager : SingletonMonoBehaviour<TransitionManager>
	{
		const string PREFAB_PATH = "Prefabs/TrasitionAnimationFade";

		/// <summary>
		/// 幕を出す, 引くのにかける秒数 (既定).
		/// </summary>
		public const float DEFAULT_TIME = 0.3f;

		GameObject curtain;
		ITransition[] transitions;
		float range = 0f;
		int playId = 0;
		TransitionSignal openSignal = new TransitionSignal(true);

		/// <summary>
		/// 幕が出ている (出している途中, 引いている途中も含む).
		/// </summary>
		public bool IsShow { get; private set; }

		/// <summary>
		/// 幕が引き終わった知らせ. 幕が出ていなければすぐに来る.
		/// </summary>
		public IObservable<Unit> OnTransitionAnimationFinished
		{
			get { return openSignal; }
		}

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		/// <summary>
		/// 幕を出す (show) か引く. 状態は呼んだ時に変わり, 返すコルーチンが幕を動かす.
		/// </summary>
		public IEnumerator CorPlay(bool show, float time = DEFAULT_TIME)
		{
			// Play is an iterator, so this bump takes effect now, not when the coroutine first
			// runs; any older Play stops at its next check of playId.
			playId++;
			if (show) {
				IsShow = true;
				if (openSignal.IsFired) {
					// A signal that has not fired yet is kept, so a show during a hide leaves that
					// hide's subscribers still waiting.
					openSignal = new TransitionSignal(false);
				}
			}
			return Play(show, time, playId);
		}

		IEnumerator Play(bool show, float time, int id)
		{
			SetupCurtain();
			if (show && curtain != null) {
				curtain.SetActive(true);
			}
			float target = show ? 1f : 0f;
			float from = range;
			float t = 0f;
			while (id == playId && t < time) {
				t += Time.unscaledDeltaTime;
				// Example: going from 0.4 to 1 over 0.3 s, at t = 0.15 the range is Lerp(0.4, 1,
				// 0.5) = 0.7.
				SetRange(Mathf.Lerp(from, target, time > 0f ? t / time : 1f));
				yield return null;
			}
			if (id != playId) yield break;
			SetRange(target);
			if (!show) {
				if (curtain != null) {
					curtain.SetActive(false);
				}
				IsShow = false;
				openSignal.Fire();
			}
		}

		void SetupCurtain()
		{
			if (curtain != null) return;
			GameObject prefab = Resources.Load<GameObject>(PREFAB_PATH);
			if (prefab == null) return;
			curtain = Instantiate(prefab, transform) as GameObject;
			curtain.name = prefab.name;
			var list = new System.Collections.Generic.List<ITransition>();
			foreach (MonoBehaviour mb in curtain.GetComponentsInChildren<MonoBehaviour>(true)) {
				if (mb is ITransition) list.Add((ITransition)mb);
			}
			transitions = list.ToArray();
			curtain.SetActive(false);
		}

		void SetRange(float value)
		{
			range = value;
			if (transitions == null) return;
			foreach (ITransition tr in transitions) {
				tr.Range = value;
			}
		}
	}
}
