/// <summary>
/// Integer gacha type codes, plus a check that lets only Gacha play the start animation.
/// </summary>
public static class InfoGachaType
{
	public const int Gacha = 1;
	public const int SelectGacha = 2;
	public const int ItemGacha = 3;

    // 逐次演出を行うか.
    public static bool IsPlayStartAnimation(int type)
    {
        return (type == Gacha);
    }
}
