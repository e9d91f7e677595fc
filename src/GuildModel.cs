using System.Collections.Generic;

/// <summary>
/// One guild: its texts, emblem, options (is_join_free 0 free / 1 apply / 2 invite only, and the
/// active, mood and core-time types), master and member count. selfGuild is the player's own
/// guild; list holds the last search or invite/apply list.
/// </summary>
public class GuildModel
{
	public int GuildId;
	public string GuildName;
	public string GuildSummary;
	public string GuildMessage;
	public int EmblemId;
	public int isJoinFree;
	public int activeType;
	public int moodType;
	public int coreTimeType;
	public string masterUserName;
	public int memberCount;
	/// <summary>The master's leader unit; null when the row has none.</summary>
	public GameUnitModel gameUnit;

	public GuildModel()
	{
	}

	public GuildModel(object _o)
	{
		var jsonObject = new JsonObject(_o);
		GuildId = jsonObject.GetInt("id");
		GuildName = jsonObject.GetString("guild_name");
		GuildSummary = jsonObject.GetString("guild_summary");
		GuildMessage = jsonObject.GetString("guild_message");
		EmblemId = jsonObject.GetInt("emblem_id");
		isJoinFree = jsonObject.GetInt("is_join_free");
		activeType = jsonObject.GetInt("active_type");
		moodType = jsonObject.GetInt("mood_type");
		coreTimeType = jsonObject.GetInt("core_time_type");
		masterUserName = jsonObject.GetString("master_user_name");
		memberCount = jsonObject.GetInt("member_count");
		object unitData = jsonObject.GetObject("unit");
		if (unitData != null)
		{
			gameUnit = new GameUnitModel(unitData);
		}
	}

	/// <summary>A copy to edit without touching the original.</summary>
	public GuildModel Clone()
	{
		return (GuildModel)MemberwiseClone();
	}

	public static GuildModel selfGuild;

	public static List<GuildModel> list = new List<GuildModel>();

	/// <summary>
	/// isSelf: the reply describes the player's own guild ("guild_info"); otherwise it holds a
	/// list of guilds ("guild_list") that replaces list.
	/// </summary>
	public static void Set(JsonObject jsonObject, bool isSelf)
	{
		if (jsonObject == null)
		{
			return;
		}
		if (isSelf)
		{
			selfGuild = new GuildModel(jsonObject.GetObject("guild_info"));
			return;
		}
		list.Clear();
		foreach (object o in jsonObject.GetList("guild_list"))
		{
			list.Add(new GuildModel(o));
		}
	}
}
