/*
 * On each new first touch, rents an effect from GameManager's pool, puts it at the touch point and
 * returns it after SHOW_TIME real seconds. Nothing happens until Init sets root.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 画面に指が触れた所にタップ演出 (GameManager の TapEffectPool) を出し, 少しして戻す.
/// </summary>
public class TapEffect : MonoBehaviour
{
	const float SHOW_TIME = 0.5f;

	Camera uiCamera;
	GameObject root;

	/// <summary>
	/// cam は UI を映すカメラ, root は演出を重ねる画面 (その中心を画面の中心とする).
	/// </summary>
	public void Init(Camera cam, GameObject root)
	{
		this.uiCamera = cam;
		this.root = root;
	}

	void Update()
	{
		if (root == null || Input.touchCount <= 0 || Input.GetTouch(0).phase != TouchPhase.Began) {
			return;
		}
		TapEffectPool pool = SingletonMonoBehaviour<GameManager>.Instance.TapEffectPool;
		if (pool == null) return;
		GameObject effect = pool.Rent();
		if (effect == null) return;
		Vector2 pos = Input.GetTouch(0).position;
		effect.transform.position = root.transform.position;
		// The touch is made relative to the screen centre and added in local space from root's
		// position: a touch at 100,50 on 1920x1080 gives -860,-490.
		effect.transform.localPosition += new Vector3(pos.x - Screen.width * 0.5f, pos.y - Screen.height * 0.5f, 0f);
		StartCoroutine(Back(pool, effect));
	}

	IEnumerator Back(TapEffectPool pool, GameObject effect)
	{
		yield return new WaitForSecondsRealtime(SHOW_TIME);
		pool.Return(effect);
	}
}
