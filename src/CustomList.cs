using System.Collections.Generic;
using System.Linq;

/// <summary>
/// List の共通処理.
/// </summary>
public static class CustomList
{
	/// <summary>
	/// null か空.
	/// </summary>
	public static bool IsEmpty<T>(this List<T> list)
	{
		return list == null || list.Count == 0;
	}

	/// <summary>
	/// 範囲外なら既定値.
	/// </summary>
	public static T GetAt<T>(this List<T> list, int index)
	{
		if (list == null || index < 0 || index >= list.Count) return default(T);
		return list[index];
	}

	/// <summary>
	/// 最後の要素. 空なら既定値.
	/// </summary>
	public static T GetLast<T>(this List<T> list)
	{
		if (IsEmpty(list)) return default(T);
		return list[list.Count - 1];
	}

	/// <summary>
	/// index の要素を取り出して除く. 範囲外なら既定値.
	/// </summary>
	public static T GetAndRemove<T>(this List<T> list, int index)
	{
		if (list == null || index < 0 || index >= list.Count) return default(T);
		T item = list[index];
		list.RemoveAt(index);
		return item;
	}

	/// <summary>
	/// 重複を除いた新しいリスト (最初に出た順).
	/// </summary>
	public static List<T> RemoveDistinct<T>(this List<T> list)
	{
		if (list == null) return list;
		return list.Distinct().ToList();
	}

	/// <summary>
	/// ランダムな要素. 空なら既定値.
	/// </summary>
	public static T GetRandom<T>(List<T> list)
	{
		if (IsEmpty(list)) return default(T);
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	/// <summary>
	/// その場で並べ替えて返す.
	/// </summary>
	public static List<T> Shuffle<T>(List<T> list)
	{
		if (list == null) return list;
		for (int i = list.Count - 1; i > 0; i--) {
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
		return list;
	}
}
