/*
 * Holds the player's arena status read from JSON: rank and event points, guild membership, the
 * current rank id, the party id and the last term-reward check date. rank and GetArenaRankName map
 * rankPoint through the arena event that is open now. nowMasterArenaRank and UserParty look up
 * stored ids in their lists.
 */
using System;

public class UserArenaStatusModel : BaseModel{
	/// <summary>
	/// Starts at -1, which IsOldLastTermReward treats as not yet loaded.
	/// </summary>
	private int		  _userId					= -1;
	private int		  _rankPoint;
	private int		  _maxRankPoint;
	private int		  _eventPoint;
	private int		  _previousEventPoint;
	private int		  _guildId;
	private int		  _previousGuildId;
	private DateTime  _lastTermRewardCheckDate;
	private int		  _masterArenaRankId;
	private int		  _termBattleCount;
	private int		  _userPartyId;
	private int		  _totalGuildEventPoint;

	public UserArenaStatusModel() {}

	public UserArenaStatusModel( object jsonString ){
		SetData( jsonString );
	}

	public override void SetData( object jsonString ){
		JsonObject json		= new JsonObject( jsonString );
		this.SetJson(json);
	}

	/// <summary>
	/// A null json leaves every field unchanged.
	/// </summary>
	public void SetJson(JsonObject json) {
		if (json == null) {
			return;
		}
		this._userId					= json.GetInt("user_id");
		this._rankPoint					= json.GetInt("rank_point");
		this._maxRankPoint				= json.GetInt("max_rank_point");
		this._eventPoint				= json.GetInt("event_point");
		this._masterArenaRankId			= json.GetInt("master_arena_rank_id");
		this._termBattleCount			= json.GetInt("term_battle_count");
		this._previousEventPoint		= json.GetInt("previous_event_point");
		this._guildId					= json.GetInt("guild_id");
		this._previousGuildId			= json.GetInt("previous_guild_id");
		this._userPartyId				= json.GetInt("user_party_id");
		this._totalGuildEventPoint		= json.GetInt("total_guild_event_point");
		this._lastTermRewardCheckDate	= XDate.GetDate( json.GetString("last_term_reward_check_date") );
	}

	public int userId {
		get { return this._userId ; }
	}

	/// <summary>
	/// Defaults to 1 when no arena event is open; otherwise the open event maps rankPoint to a
	/// rank.
	/// </summary>
	public int rank {
		get {
			int rank = 1;

			MasterArenaEventModel model = MasterArenaEventModels.Instance.FindOpen();
			if( model != null ){
				rank = model.GetMasterArenaRankForPoint( this.rankPoint );
			}

			return rank;
		}
	}

	public int rankPoint {
		get { return this._rankPoint; }
	}

	public int maxRankPoint {
		get { return this._maxRankPoint ; }
	}

	public int eventPoint {
		get { return this._eventPoint; }
	}

	public int nowMasterArenaRankId {
		get { return this._masterArenaRankId; }
	}

	/// <summary>
	/// True only for a positive rank id, so the default 0 means not in battle.
	/// </summary>
	public bool isNowBattle {
		get { return this._masterArenaRankId > 0; }
	}

	public int battleCount {
		get { return this._termBattleCount; }
	}

	public int previousEventPoint {
		get { return this._previousEventPoint; }
	}

	public int totalGuildEventPoint {
		get { return this._totalGuildEventPoint; }
	}

	public DateTime lastTermRewardCheckDate {
		get { return _lastTermRewardCheckDate ; }
	}

	/// <summary>
	/// Returns an empty string when no event is open; otherwise it names the rank computed by rank,
	/// which looks up the open event a second time.
	/// </summary>
	public string GetArenaRankName {
		get {
			MasterArenaEventModel eventModel = MasterArenaEventModels.Instance.FindOpen();
			if( eventModel != null ){
				return eventModel.GetMasterArenaRank( this.rank ).name;
			}
			return string.Empty;
		}
	}

	public MasterArenaRankModel nowMasterArenaRank {
		get {
			// An id of 0 falls back to the starting arena rank from FindStartArena.
			if( this.nowMasterArenaRankId == 0){
				return MasterArenaRankModels.Instance.FindStartArena();
			}
			return MasterArenaRankModels.Instance.Find( x => x.id == this.nowMasterArenaRankId );
		}
	}

	/// <summary>
	/// MemberwiseClone makes a shallow copy, and this class's own fields are all ints and a
	/// DateTime, so they are copied outright.
	/// </summary>
	public UserArenaStatusModel Clone(){
		return (UserArenaStatusModel) this.MemberwiseClone();
	}

	/// <summary>
	/// Same mapping as rank, but returns -1 instead of 1 when no event is open.
	/// </summary>
	private int CalcRank(){
		int rank = -1;
		MasterArenaEventModel eventModel = MasterArenaEventModels.Instance.FindOpen();
		if( eventModel != null ){
			rank = eventModel.GetMasterArenaRankForPoint( this.rankPoint );
		}
		return rank;
	}

	public bool IsJoinGuild{
		get {
			return this._guildId > 0;
		}
	}

	public bool IsPrevJoinGuild{
		get {
			return this._previousGuildId > 0;
		}
	}

	/// <summary>
	/// Returns false before any data is loaded; otherwise true when the last check date is earlier
	/// than the date XDate.CalcBeginingWeekDate gives for now with Monday.
	/// </summary>
	public bool IsOldLastTermReward() {
		if( this._userId <= -1 ){
			// initialize
			return false;
		}

		DateTime compare = XDate.CalcBeginingWeekDate( XDate.NowDate, DayOfWeek.Monday );
		return this.lastTermRewardCheckDate < compare;
	}

	public UserPartyModel UserParty {
		get {
			return UserPartyModels.Instance.Find( x => x.id == this._userPartyId );
		}
	}

	/// <summary>
	/// Falls back to 1 when _userPartyId matches no party.
	/// </summary>
	public int UserPartyNumber {
		get {
			UserPartyModel model = this.UserParty;
			if( model != null ){
				return model.number;
			}
			return 1;
		}
	}
}
