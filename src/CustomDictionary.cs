using System.Collections.Generic;

/// <summary>
/// Dictionary の共通処理.
/// </summary>
public static class CustomDictionary
{
	/// <summary>
	/// なければ追加, あれば置き換え.
	/// </summary>
	public static void AddOrReplase<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, TValue value)
	{
		dic[key] = value;
	}
}
