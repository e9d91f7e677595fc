/*
 * Moves between the early app scenes: Splash and TitleConfirm load directly through SceneManager.
 * Title initialises Facebook, loads through the transition loader, and then starts the title
 * music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UniRx;

public class MainController : CommonController
{
	public IEnumerator Splash () {
		GameCore.instance.ActiveClick (false);
		yield return null;
		SceneManager.LoadScene ("Splash");
		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator PreTitle () {
		GameCore.instance.ActiveClick (false);
		yield return null;
		SceneManager.LoadScene ("TitleConfirm");
		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator Title () {
		GameCore.instance.ActiveClick (false);
		bool isFacebook = true;
		// isFacebook is a local true, so Facebook initialisation runs before every title load.
		if (isFacebook) {
			GameFacebook.InitForFacebook ();
		}
		yield return SceneLoadTitle ();
	}

	IEnumerator SceneLoadTitle () {

		GameCore.instance.ActiveClick (false);
		// 非同期でシーンを読み込む
		Transition.SceneLoader.LoadScene ("Title");

		// 遷移の終了を無限に待つ
		yield return Transition.SceneLoader.OnTransitionFinished.ToYieldInstruction ();

		SoundManager.Instance.PlayBGM (GameSoundDefine.BGM_TITLE);

		SingletonMonoBehaviour<CacheTextureManager>.Instance.isObjectDelete = true;
		GameCore.instance.ActiveClick (true);
	}
}
