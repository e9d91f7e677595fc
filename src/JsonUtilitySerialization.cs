/*
 * Wraps a List, or a Dictionary split into parallel key and value lists, in a serializable object
 * so JsonUtility can write and read it. ToList and ToDictionary give empty collections when a
 * field is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// JsonUtility は List をそのまま書けないので包む.
/// </summary>
[Serializable]
public class JsonUtilitySerialization<T>
{
	[SerializeField]
	List<T> target;

	public JsonUtilitySerialization()
	{
		target = new List<T>();
	}

	public JsonUtilitySerialization(List<T> target)
	{
		this.target = target;
	}

	public List<T> ToList()
	{
		return target ?? new List<T>();
	}
}

/// <summary>
/// JsonUtility は Dictionary を書けないので, キーと値の List にして包む.
/// </summary>
[Serializable]
public class JsonUtilitySerialization<TKey, TValue>
{
	[SerializeField]
	List<TKey> keys;
	[SerializeField]
	List<TValue> values;

	public JsonUtilitySerialization()
	{
		keys = new List<TKey>();
		values = new List<TValue>();
	}

	public JsonUtilitySerialization(Dictionary<TKey, TValue> target)
	{
		keys = new List<TKey>(target.Keys);
		values = new List<TValue>(target.Values);
	}

	public Dictionary<TKey, TValue> ToDictionary()
	{
		var dic = new Dictionary<TKey, TValue>();
		if (keys == null || values == null) return dic;
		// Pairs go by index up to the shorter list, so 3 keys with 2 values drop the third key,
		// and a repeated key keeps its last value.
		for (int i = 0; i < keys.Count && i < values.Count; i++) {
			dic[keys[i]] = values[i];
		}
		return dic;
	}
}
