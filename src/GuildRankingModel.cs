/// <summary>
/// GuildRankingModel
/// ギルドランキングデータ (one guild's place in a ranking, as UserRankingModel is for a user)
/// </summary>
public class GuildRankingModel : BaseModel
{
	private int _guildId;
	private int _type;
	private int _rank = 1;
	private bool _isActive;
	private int _value;

	public GuildRankingModel(object jsonString) {
		SetData(jsonString);
	}

	public GuildRankingModel() {
	}

	/// <summary>
	/// A stand-in entry when the player has none: not active, so it reads as "not ranked".
	/// </summary>
	public GuildRankingModel(int guildId, int type) {
		this._guildId = guildId;
		this._type = type;
		this._rank = 1;
	}

	public override void SetData(object jsonString) {
		JsonObject json = new JsonObject(jsonString);

		_guildId = json.GetInt("guild_id");
		_type = json.GetInt("type");
		// A missing rank defaults to first place, as in UserRankingModel.
		_rank = json.GetInt("rank", 1);
		_isActive = json.GetInt("is_active") > 0;
		_value = json.GetInt("value");		// イベントポイント
	}

	public int guildId { get { return _guildId; } }

	public int type { get { return _type; } }

	public int rank { get { return _rank; } }

	public bool isActive { get { return _isActive; } }

	public int value { get { return _value; } }
}
