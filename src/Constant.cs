/// <summary>
/// Shared constants of the ranking data.
/// </summary>
public static class Constant
{
	/// <summary>
	/// Ranking kinds (the rows' "type"): a user's are 1 (this event) and 2 (the last, as
	/// MyUserRankingModels reads them); a guild's follow.
	/// </summary>
	public static class RankingType
	{
		public const int GUILD = 3;
		public const int GUILD_OLD = 4;
	}
}
