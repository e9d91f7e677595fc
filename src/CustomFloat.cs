/// <summary>
/// float の比較.
/// </summary>
public static class CustomFloat
{
	/// <summary>
	/// 誤差 epsilon 以内なら等しい.
	/// </summary>
	public static bool SafeEquals(float a, float b, float epsilon = 0.0001f)
	{
		return System.Math.Abs(a - b) <= epsilon;
	}
}
