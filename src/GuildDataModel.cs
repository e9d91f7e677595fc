/// <summary>
/// A guild's name and emblem, as the ranking lists send them beside the ranking rows.
/// </summary>
public class GuildDataModel
{
	private int _guildId;
	private string _guildName;
	private int _emblemId;

	public GuildDataModel(object _o)
	{
		var json = new JsonObject(_o);
		_guildId = json.GetInt("id");
		_guildName = json.GetString("guild_name");
		_emblemId = json.GetInt("emblem_id");
	}

	public int guildId { get { return _guildId; } }
	public string guildName { get { return _guildName; } }
	public int emblemId { get { return _emblemId; } }
}
