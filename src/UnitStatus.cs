/// <summary>
/// The rows of a unit's status view (EvolutionInfoAction's unitStatus).
/// </summary>
public static class UnitStatus
{
	public enum Type
	{
		HP = 0,
		ATTACK = 1,
		DEF = 2,
		MDF = 3,
		POWER = 4,
		PLUS = 5,
	}
}
