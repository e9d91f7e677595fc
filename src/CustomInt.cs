/// <summary>
/// int のビット操作.
/// </summary>
public static class CustomInt
{
	public static int OnBit(this int value, int bit)
	{
		return value | bit;
	}

	public static int OffBit(int value, int bit)
	{
		return value & ~bit;
	}

	/// <summary>
	/// bit のどれかが立っているか.
	/// </summary>
	public static bool IsOnBit(int value, int bit)
	{
		return (value & bit) != 0;
	}

	/// <summary>
	/// bit がすべて立っているか.
	/// </summary>
	public static bool IsOnBitAll(int value, int bit)
	{
		return (value & bit) == bit;
	}
}
