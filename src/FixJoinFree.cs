/// <summary>
/// A guild's join rule (GuildModel.isJoinFree), as GuildOptionWindowAction sets it.
/// </summary>
public static class FixJoinFree
{
	/// <summary>自由加入</summary>
	public const int OPEN_JOIN = 0;
	/// <summary>加入申請</summary>
	public const int NEED_APPLY = 1;
	/// <summary>招待制</summary>
	public const int INVITED_ONLY = 2;
}
