/*
 * Extension helpers over a GameObject and its Transform: they find a child by path and its
 * component, add a component only when it is missing, reparent, list and destroy direct children,
 * and set local position, scale and z rotation. FindComponent builds on FindChild, and both clear
 * methods build on GetChilds, which calls GetChildren with inactive children included. Only
 * FindChild, and FindComponent through it, accept a null object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GameObject の共通処理: 子の検索, 取得, 位置と大きさ, コンポーネントの追加.
/// 位置, 回転, 大きさはすべてローカル値.
/// </summary>
public static class CustomGameObject
{
	/// <summary>
	/// パス ("A/B/C") で子を探す. なければ null.
	/// </summary>
	public static GameObject FindChild(this GameObject parent, string path)
	{
		if (parent == null) return null;
		// Transform.Find walks one level for each '/'-separated name, so "A/B/C" only matches C
		// under B under A.
		Transform child = parent.transform.Find(path);
		return child != null ? child.gameObject : null;
	}

	/// <summary>
	/// パスで子を探してそのコンポーネントを返す. なければ null.
	/// </summary>
	public static T FindComponent<T>(this GameObject parent, string path) where T : Component
	{
		GameObject child = FindChild(parent, path);
		return child != null ? child.GetComponent<T>() : null;
	}

	/// <summary>
	/// あればそれを, なければ追加して返す.
	/// </summary>
	public static T AddComponentSafe<T>(this GameObject gameObject) where T : Component
	{
		// Checking first means repeated calls, such as AnimTweenAlpha's constructor on the same
		// object, reuse one component and never stack duplicates.
		T component = gameObject.GetComponent<T>();
		if (component == null) {
			component = gameObject.AddComponent<T>();
		}
		return component;
	}

	public static GameObject Parent(this GameObject gameObject)
	{
		Transform parent = gameObject.transform.parent;
		return parent != null ? parent.gameObject : null;
	}

	/// <summary>
	/// ローカル値を保ったまま親を付け替える.
	/// </summary>
	public static void SetParent(this GameObject gameObject, GameObject parent)
	{
		// Passing false keeps the local position, rotation and scale unchanged, so placement
		// follows the new parent; a null parent moves the object to the scene root.
		gameObject.transform.SetParent(parent != null ? parent.transform : null, false);
	}

	public static int GetChildCount(this GameObject gameObject)
	{
		return gameObject.transform.childCount;
	}

	/// <summary>
	/// 直下の子すべて.
	/// </summary>
	public static GameObject[] GetChilds(this GameObject gameObject)
	{
		return GetChildren(gameObject, true);
	}

	/// <summary>
	/// 直下の子. includeInactive が false なら表示中の子だけ.
	/// </summary>
	public static GameObject[] GetChildren(this GameObject gameObject, bool includeInactive)
	{
		var list = new List<GameObject>();
		Transform t = gameObject.transform;
		for (int i = 0; i < t.childCount; i++) {
			GameObject child = t.GetChild(i).gameObject;
			// activeSelf reads only the child's own flag, so a child switched on under an inactive
			// ancestor is still listed.
			if (includeInactive || child.activeSelf) {
				list.Add(child);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// 子をすべて (フレームの終わりに) 削除.
	/// </summary>
	public static void AllClearChild(this GameObject gameObject)
	{
		// Destroy takes effect at the end of the frame, so these children still appear in
		// childCount and GetChildren until then.
		foreach (GameObject child in GetChilds(gameObject)) {
			Object.Destroy(child);
		}
	}

	/// <summary>
	/// 子をすべてすぐに削除.
	/// </summary>
	public static void AllClearChildImmediate(this GameObject gameObject)
	{
		foreach (GameObject child in GetChilds(gameObject)) {
			// Looping over the copied array keeps removal from shifting the indices being walked.
			Object.DestroyImmediate(child);
		}
	}

	/// <summary>
	/// 下の UIPanel すべての depth を depth から順に振り直す (GameView.SetUIPanelDepthAll).
	/// </summary>
	public static void SetUIPanelDepthAll(this GameObject gameObject, int depth)
	{
		GameView.SetUIPanelDepthAll(gameObject, depth);
	}

	public static Vector3 LocalPosition(this GameObject gameObject)
	{
		return gameObject.transform.localPosition;
	}

	public static void SetPosition(this GameObject gameObject, float x, float y, float z)
	{
		gameObject.transform.localPosition = new Vector3(x, y, z);
	}

	public static void SetPosition(this GameObject gameObject, ref Vector3 position)
	{
		gameObject.transform.localPosition = position;
	}

	public static void SetPositionX(this GameObject gameObject, float x)
	{
		// localPosition returns a copy of the struct, so x is changed on the copy and written
		// back.
		Vector3 p = gameObject.transform.localPosition;
		p.x = x;
		gameObject.transform.localPosition = p;
	}

	public static void SetPositionY(this GameObject gameObject, float y)
	{
		Vector3 p = gameObject.transform.localPosition;
		p.y = y;
		gameObject.transform.localPosition = p;
	}

	public static void AddPosition(this GameObject gameObject, float x, float y, float z)
	{
		gameObject.transform.localPosition += new Vector3(x, y, z);
	}

	public static Vector3 GetScale(this GameObject gameObject)
	{
		return gameObject.transform.localScale;
	}

	public static void SetScale(this GameObject gameObject, float scale)
	{
		gameObject.transform.localScale = new Vector3(scale, scale, scale);
	}

	public static void SetScale(this GameObject gameObject, ref Vector3 scale)
	{
		gameObject.transform.localScale = scale;
	}

	/// <summary>
	/// 画面上の回転 (z 軸, 度).
	/// </summary>
	public static void SetRocation(this GameObject gameObject, float z)
	{
		// Any x or y rotation is reset to zero.
		gameObject.transform.localEulerAngles = new Vector3(0f, 0f, z);
	}
}
