/// <summary>
/// Choices made for a battle before it starts.
/// </summary>
public static class BaseGameBattleSession
{
	/// <summary>HelperUnitModels.SelectHelper: an index into the helper list, or NONE.</summary>
	public enum HELPER
	{
		NONE = -1,
	}
}
