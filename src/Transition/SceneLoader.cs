/*
 * LoadScene resets both signals and starts Load on TransitionManager. Load shows the curtain,
 * clears Main, loads the scene and any additive scenes, and moves their roots under Main. It then
 * fires scenesLoaded and waits for an open request before Close hides the curtain and fires
 * transitionFinished. loadId stamps each load, so an older Load stops at its next check once a
 * newer LoadScene starts.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

namespace Transition
{
	/// <summary>
	/// 幕を出してシーンを読み込み, 幕を引く.
	/// 読み込んだシーンの root object (画面) は GameCore.instance.Main の下に置き, 次の読み込みで
	/// Main の下 (前の画面とその上のウィンドウ) を消す.
	/// </summary>
	public static class SceneLoader
	{
		/// <summary>
		/// Made already fired, so before the first load both notices come at once.
		/// </summary>
		static TransitionSignal scenesLoaded = new TransitionSignal(true);
		static TransitionSignal transitionFinished = new TransitionSignal(true);
		static bool isLoading = false;
		static bool isWaitOpen = false;
		/// <summary>
		/// Set from autoMove or by Open; Load waits on it once its scenes are in.
		/// </summary>
		static bool openRequested = false;
		static int loadId = 0;

		/// <summary>
		/// LoadScene で渡されたデータ (次のシーンが読む).
		/// </summary>
		public static SceneDataPack PreviousSceneData { get; private set; }

		/// <summary>
		/// 読み込みの途中か, 幕が出ている.
		/// </summary>
		public static bool IsShowTransiton
		{
			get { return isLoading || TransitionManager.Instance.IsShow; }
		}

		/// <summary>
		/// 最後に頼んだシーンを読み終えた知らせ (読み終えていればすぐに来る).
		/// </summary>
		public static IObservable<Unit> OnScenesLoaded
		{
			get { return scenesLoaded; }
		}

		/// <summary>
		/// 最後に頼んだ遷移が終わった (幕を引き終えた) 知らせ (終わっていればすぐに来る).
		/// </summary>
		public static IObservable<Unit> OnTransitionFinished
		{
			get { return transitionFinished; }
		}

		/// <summary>
		/// scene を読み込み (additiveScenes も足して), data を次のシーンに渡す.
		/// autoMove が false なら読み込んだ後は幕を出したままにし, Open() で幕を引く.
		/// </summary>
		public static void LoadScene(string scene, SceneDataPack data = null, string[] additiveScenes = null, bool autoMove = true)
		{
			PreviousSceneData = data;
			// Fresh unfired signals, so subscribers taken after this call wait for this load.
			scenesLoaded = new TransitionSignal(false);
			transitionFinished = new TransitionSignal(false);
			isLoading = true;
			isWaitOpen = false;
			openRequested = autoMove;
			loadId++;
			TransitionManager manager = TransitionManager.Instance;
			manager.StartCoroutine(Load(manager, scene, additiveScenes, loadId));
		}

		/// <summary>
		/// 読み込み後に出したままの幕を引く.
		/// </summary>
		public static void Open()
		{
			openRequested = true;
			// During loading or the wait, setting openRequested is enough, because Load closes the
			// curtain itself.
			if (isLoading || isWaitOpen) return;
			TransitionManager manager = TransitionManager.Instance;
			if (manager.IsShow) {
				manager.StartCoroutine(Close(manager, transitionFinished));
			}
		}

		static IEnumerator Load(TransitionManager manager, string scene, string[] additiveScenes, int id)
		{
			yield return manager.CorPlay(true);

			if (GameCore.instance != null) {
				// Main is cleared only after the curtain is fully shown, removing the old screen
				// and its windows before the new roots arrive.
				CustomGameObject.AllClearChild(GameCore.instance.Main);
			}

			AsyncOperation op = SceneManager.LoadSceneAsync(scene);
			while (!op.isDone) yield return null;
			MoveRoots(SceneManager.GetSceneByName(scene));

			if (additiveScenes != null) {
				foreach (string add in additiveScenes) {
					AsyncOperation addOp = SceneManager.LoadSceneAsync(add, LoadSceneMode.Additive);
					while (!addOp.isDone) yield return null;
					MoveRoots(SceneManager.GetSceneByName(add));
				}
			}
			// A newer LoadScene raised loadId, so this run stops without touching isLoading or the
			// signals.
			if (id != loadId) yield break;

			isWaitOpen = true;
			isLoading = false;
			scenesLoaded.Fire();

			while (!openRequested && id == loadId) yield return null;
			// The wait also ends when a newer load starts, so the id is checked again.
			if (id != loadId) yield break;
			isWaitOpen = false;
			yield return Close(manager, transitionFinished);
		}

		static IEnumerator Close(TransitionManager manager, TransitionSignal finished)
		{
			yield return manager.CorPlay(false);
			finished.Fire();
		}

		/// <summary>
		/// シーンの root object を Main の下へ移す.
		/// </summary>
		static void MoveRoots(Scene scene)
		{
			if (GameCore.instance == null) return;
			foreach (GameObject root in scene.GetRootGameObjects()) {
				CustomGameObject.SetParent(root, GameCore.instance.Main);
			}
		}

		/// <summary>
		/// 今の画面 (Main の下の root object) の T.
		/// </summary>
		public static T GetRootUIComponent<T>() where T : Component
		{
			if (GameCore.instance == null) return null;
			foreach (GameObject child in CustomGameObject.GetChilds(GameCore.instance.Main)) {
				T component = child.GetComponent<T>();
				if (component != null) return component;
			}
			return null;
		}
	}
}
