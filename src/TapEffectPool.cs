/*
 * Rent hands out an inactive object or instantiates one from prefab under parent. Return only
 * deactivates it, and Dispose destroys every object the pool made.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// タップ演出のオブジェクトを使い回す置き場. 使っていないものは parent の下で非表示にしておく.
/// </summary>
public class TapEffectPool : IDisposable
{
	readonly Transform parent;
	readonly GameObject prefab;
	readonly List<GameObject> pool = new List<GameObject>();

	public TapEffectPool(Transform parent, GameObject prefab)
	{
		this.parent = parent;
		this.prefab = prefab;
	}

	/// <summary>
	/// 空いているものを出す (無ければ prefab から作る). prefab が無ければ null.
	/// </summary>
	public GameObject Rent()
	{
		// An object counts as free only while inactive, so anything else that deactivates a rented
		// object hands it back. Destroyed entries are skipped but stay in the list.
		GameObject obj = pool.Find(x => x != null && !x.activeSelf);
		if (obj == null) {
			if (prefab == null) return null;
			obj = UnityEngine.Object.Instantiate(prefab, parent) as GameObject;
			obj.name = prefab.name;
			pool.Add(obj);
		}
		obj.SetActive(true);
		return obj;
	}

	/// <summary>
	/// 使い終わったものを戻す.
	/// </summary>
	public void Return(GameObject obj)
	{
		if (obj != null) {
			obj.SetActive(false);
		}
	}

	public void Dispose()
	{
		foreach (GameObject obj in pool) {
			if (obj != null) {
				UnityEngine.Object.Destroy(obj);
			}
		}
		pool.Clear();
	}
}
