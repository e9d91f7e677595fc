/// <summary>
/// Guild screen constants and the display texts of the guild option codes.
/// </summary>
public static class GuildDefine
{
	/// <summary>The guild top's tabs.</summary>
	public enum TAB_TYPE
	{
		CHAT = 0,
		INFO = 1,
	}

	/// <summary>
	/// The "dir" of guild/get_guild_chat; the chat polls ask with 1, the messages after the given
	/// one. FORWARD_IF_CONTINUUM asks for the newest page, or for what follows the given message
	/// when it is still in reach.
	/// </summary>
	public enum REQ_CHATLIST_DIRECTION
	{
		FORWARD_IF_CONTINUUM = 2,
	}

	// Codes as GuildOptionWindowAction sets them; -1 is "not selected".
	static readonly string[] JOIN = { "GuildOption_Join_Free", "GuildOption_Join_Apply", "GuildOption_Join_InviteOnly" };
	static readonly string[] ACTIVE = { "GuildOption_Active_Free", "GuildOption_Active_Chillin", "GuildOption_Active_Active" };
	static readonly string[] MOOD = { "GuildOption_Mood_Free", "GuildOption_Mood_Active", "GuildOption_Mood_Peaceful", "GuildOption_Mood_Silent" };
	static readonly string[] CORE_TIME = { "GuildOption_CoreTime_Free", "GuildOption_CoreTime_Morning", "GuildOption_CoreTime_Afternoon", "GuildOption_CoreTime_Evening", "GuildOption_CoreTime_Night" };

	static string Text(string[] keys, int code)
	{
		if (code < 0 || code >= keys.Length)
		{
			return Localization.Get("GuildOption_NotSelected");
		}
		return Localization.Get(keys[code]);
	}

	public static string GetOptionJoinMap(int code) { return Text(JOIN, code); }
	public static string GetOptionActiveTypeMap(int code) { return Text(ACTIVE, code); }
	public static string GetOptionMoodTypeMap(int code) { return Text(MOOD, code); }
	public static string GetOptionCoreTimeTypeMap(int code) { return Text(CORE_TIME, code); }
}
