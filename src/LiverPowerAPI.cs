/// <summary>
/// Names of friend request outcomes (FriendListPageAction's add-all summary buckets).
/// </summary>
public static class LiverPowerAPI
{
	/// <summary>
	/// mail/friend's "param": positive is NORMAL (sent), negative LIMIT, zero FRIEND_MAX; the
	/// numbers index the summary buckets.
	/// </summary>
	public enum FriendReqResult
	{
		NORMAL = 0,
		LIMIT = 1,
		FRIEND_MAX = 2,
	}
}
