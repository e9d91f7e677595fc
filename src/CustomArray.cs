/// <summary>
/// 配列の共通処理.
/// </summary>
public static class CustomArray
{
	/// <summary>
	/// 範囲外なら既定値.
	/// </summary>
	public static T GetAt<T>(this T[] array, int index)
	{
		if (array == null || index < 0 || index >= array.Length) return default(T);
		return array[index];
	}

	/// <summary>
	/// ランダムな要素. 空なら既定値.
	/// </summary>
	public static T GetRandom<T>(T[] array)
	{
		if (array == null || array.Length == 0) return default(T);
		return array[UnityEngine.Random.Range(0, array.Length)];
	}
}
