using System.Collections;

/// <summary>
/// 終わったコルーチンの結果 (最後に yield return した値) を取り出す.
/// </summary>
public static class CustomIEnumrator
{
	public static T CurrentCast<T>(this IEnumerator enumerator)
	{
		if (enumerator != null && enumerator.Current is T) {
			return (T)enumerator.Current;
		}
		return default(T);
	}
}
