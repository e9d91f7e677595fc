/*
 * Holds one world entry read from JSON and works out whether it is open, cleared or fully
 * S-cleared for the current player. SetData copies the JSON fields into private fields, and the
 * getters expose them read-only. IsOpen branches on conditionType and consults dungeon or world
 * lookups, the clock, the weekday or the user level. IsNew, IsShowClear and IsShowComplete combine
 * IsOpen with the open dungeons that GetOpenDungeon finds by masterWorldId, and Atlas and BgAtlas
 * build UI atlases from the mark and bg codes.
 */
using System;
using System.Collections.Generic;

public class MasterWorldModel : BaseModel {

	public  MasterWorldModel (){}
	public  MasterWorldModel (object jsonString){
		SetData (jsonString);
	}

	/// <summary>
	/// Each call overwrites every field, and clearing _dungeonList makes the next GetDungeon call
	/// query again against the new id.
	/// </summary>
	public override void SetData (object jsonString){
		var json = new JsonObject (jsonString);

		this._id	= json.GetInt("id");
		this._name	= json.GetString("name");
		// The ushort casts keep only the low 16 bits in C#'s default unchecked context, so values
		// outside 0 to 65535 wrap rather than fail.
		this._type	= (ushort)json.GetInt("type");
		this._conditionType = json.GetInt("condition_type");
		this._conditionId   = json.GetInt("condition_id");
		this._detail	= json.GetString("detail");
		this._banner	= json.GetString("banner");
		this._priority	= (ushort)json.GetInt("priority");
		this._mark		= (ushort)json.GetInt("mark");
		// Dates are converted by XDate.GetUnixTime into the int form that XDate.IsOpen and
		// GetTimeLeftText take.
		this._startDateUnixTime	= XDate.GetUnixTime(json.GetString("start_date"));
		this._endDateUnixTime 	= XDate.GetUnixTime(json.GetString("end_date"));
		this._bg		= (ushort)json.GetInt("bg");
		this._dungeonList = null;
	}

	private int _id;
	public override int id {
		get { return this._id; }
	}

	private string  _name;
	public  string name {
		get { return this._name; }
	}

	private ushort _type;
	public  ushort type {
		get { return this._type; }
	}

	private int _conditionType;
	public  int conditionType {
		get { return this._conditionType; }
	}

	private int _conditionId;
	public  int conditionId {
		get { return this._conditionId; }
	}

	private string _detail;
	public  string detail {
		get { return this._detail; }
	}

	private string _banner;
	public  string banner {
		get { return this._banner; }
	}

	private ushort _priority;
	public  ushort priority {
		get { return this._priority; }
	}

	private ushort _mark;
	public  ushort mark {
		get { return this._mark; }
	}

	private ushort _bg;
	public  ushort bg {
		get { return this._bg; }
	}

	private int _startDateUnixTime;
	public  int startDateUnixTime {
		get { return this._startDateUnixTime; }
	}

	private int _endDateUnixTime;
	public  int endDateUnixTime {
		get { return this._endDateUnixTime; }
	}

	/// <summary>
	/// True only when the world is open and at least one of its open dungeons reports IsNew;
	/// because &amp;&amp; short-circuits, a closed world skips the dungeon query.
	/// </summary>
	public bool IsNew{
		get {
			return IsOpen && GetOpenDungeon().FindAll(x => x.IsNew).Count > 0;
		}
	}

	/// <summary>
	/// Starts from IsOpen and turns false at the first open dungeon without an S clear, skipping
	/// null entries. An open world with no open dungeons yields true, and a closed world yields
	/// false whatever its dungeons hold.
	/// </summary>
	public bool IsShowComplete {
		get {
			bool ret = IsOpen;
			var list = GetOpenDungeon();
			foreach(var dungeon in list){
				if( dungeon == null ){
					continue;
				}
				if( !dungeon.IsClearS ){
					ret = false;
					break;
				}
			}
			return ret;
		}
	}

	/// <summary>
	/// Same walk as IsShowComplete but testing IsClear; IsClear on this class returns this value.
	/// </summary>
	public bool IsShowClear {
		get {
			bool ret = IsOpen;
			var list = GetOpenDungeon();

			foreach( var dungeon in list){
				if( dungeon == null ){
					continue;
				}
				if( !dungeon.IsClear ){
					ret = false;
					break;
				}
			}
			return ret;
		}
	}

	/// <summary>
	/// The ushort type is widened to int for the comparison, so a negative argument never matches.
	/// </summary>
	public bool IsType( int type ){
		return this.type == type ;
	}

	/// <summary>
	/// For NORMAL and WORLD_CLEAR, a conditionId below 1 means no prerequisite; otherwise the
	/// referenced dungeon or world must exist and be cleared, and a missing entry keeps this world
	/// closed.
	/// </summary>
	public bool IsOpen {
		get {
			switch( this.conditionType ){
			case ConditionType.NORMAL:
			{
				if( this.conditionId < 1 ){
					return true;
				}

				MasterDungeonModel model = MasterDungeonModels.Instance.FindId(this.conditionId);
				if( model == null ){
					return false;
				}
				return model.IsClear;
			}
			case ConditionType.WORLD_CLEAR:
			{
				if( this.conditionId < 1 ){
					return true;
				}

				// The other world's IsClear runs that world's own IsOpen, so a chain of
				// WORLD_CLEAR conditions is evaluated world by world.
				MasterWorldModel model = MasterWorldModels.Instance.FindId(this.conditionId);
				if( model == null ){
					return false;
				}
				return model.IsClear;
			}
			case ConditionType.TIME:
				return XDate.IsOpen( this.startDateUnixTime, this.endDateUnixTime);
			case ConditionType.WEEK:
				// A conditionId of -1 opens the world every day; otherwise it must equal
				// XDate.NowWeek, so a conditionId of 3 opens only when NowWeek is 3.
				return (this.conditionId == -1 || this.conditionId == XDate.NowWeek);
			case ConditionType.USE_ITEM:
				return true;
			case ConditionType.PLAYER_RANK:
			{
				// The world is open once the user level reaches conditionId: level 10 against a
				// conditionId of 10 is open, and level 9 is not.
				int rank = UserModel.myUser.level;
				if( rank < this.conditionId ){
					return false;
				}
				return true;
			}
			case ConditionType.PLAYER_RANK_SHOW:
				return true;
			// Any other value, including COOP_NORMAL and COOP_MVP, which have no case here, leaves
			// the world closed.
			default:
				return false;
			}
		}
	}

	/// <summary>
	/// Asks for campaign slots 10 through 19 inclusive for this world, keeps only the enabled
	/// details and sorts them by prio, highest first. For example, prios 1, 5 and 3 come out as 5,
	/// 3, 1. List.Sort is not stable, so details with equal prio have no fixed order.
	/// </summary>
	public List<InfoCampaignMultiModel.CampaignDetail> CampaignData {
		get {
			List<InfoCampaignMultiModel.CampaignDetail> list = new List<InfoCampaignMultiModel.CampaignDetail>();
			for( int i=10; i<=19; ++i){
				InfoCampaignMultiModel.CampaignDetail detail = InfoCampaignMultiModels.Instance.GetOpenCampaignDetail( i, this );
				if( !detail.IsEnable ){
					continue;
				}
				list.Add(detail);
			}
			if( !CustomList.IsEmpty(list) && list.Count >= 2 ){
				list.Sort( delegate(InfoCampaignMultiModel.CampaignDetail x, InfoCampaignMultiModel.CampaignDetail y) {
					return y.prio - x.prio;
				});
			}
			return list;
		}
	}

	public bool IsShow {
		get {
			return IsOpen;
		}
	}

	public INGUIAtlas Atlas{
		get {
			// Each access calls CreateUIAtlas again with the key derived from mark.
			return GameCore.instance.CreateUIAtlas( GameUIDefine.BannerAssetKey(this.mark), false );
		}
	}

	public bool IsClear {
		get {
			return IsShowClear;
		}
	}

	/// <summary>
	/// Builds a new list on every call from dungeons of this world that are open, reversed from the
	/// order MasterDungeonModels returns; unlike GetDungeon, the result is not cached.
	/// </summary>
	public List<MasterDungeonModel> GetOpenDungeon(){
		List<MasterDungeonModel> list = MasterDungeonModels.Instance.FindAll(x => x.masterWorldId == this.id && x.IsOpen);
		list.Reverse();
		return list;
	}
	/// <summary>
	/// Filled on the first GetDungeon call and reset by SetData. Callers receive this same list
	/// object, so changes they make to it persist for later callers.
	/// </summary>
	private List<MasterDungeonModel> _dungeonList = null;
	public List<MasterDungeonModel> GetDungeon(){
		if( _dungeonList == null ){
			this._dungeonList = MasterDungeonModels.Instance.FindAll(x => x.masterWorldId == this.id );
			_dungeonList.Reverse();
		}
		return _dungeonList;
	}

	/// <summary>
	/// TIME counts down to the end date. WEEK counts down to 23:59:59 today, built by appending
	/// that time to NowDate's short date text and parsing it back through XDate.GetUnixTime. Every
	/// other type returns an empty string.
	/// </summary>
	public string GetEventTimeText(){
		switch( this.conditionType ){
		case ConditionType.TIME:
			return CustomString.Formats( Localization.Get("ButtonEvent_Time"), XDate.GetTimeLeftText(this.endDateUnixTime));
		case ConditionType.WEEK:
			return CustomString.Formats( Localization.Get("ButtonEvent_Time"), XDate.GetTimeLeftText(XDate.GetUnixTime(XDate.NowDate.ToShortDateString() + " 23:59:59")));
		}
		return string.Empty;
	}

	public int MaxReviewCount {
		get {
			return UserModel.myUser.UserStatus.MaxReviewCount;
		}
	}

	/// <summary>
	/// IsOpen matches conditionType against these values; COOP_NORMAL and COOP_MVP have no case
	/// there.
	/// </summary>
	public static class ConditionType{
		public const int NORMAL = 2;
		public const int WORLD_CLEAR = 3;
		public const int TIME = 4;
		public const int WEEK = 5;
		public const int USE_ITEM = 8;
		public const int PLAYER_RANK = 21;
		public const int PLAYER_RANK_SHOW = 22;
		public const int COOP_NORMAL = 41;
		public const int COOP_MVP = 42;
	}

	/// <summary>
	/// Compared with type through IsType; UserDungeonModel.IsNightMode tests NORMAL_EX.
	/// </summary>
	public static class DefineType{
		public const int NORMAL = 1;
		public const int SPECIAL = 2;
		public const int TOWER = 3;
		public const int LONG = 4;
		public const int MULTI = 5;
		public const int NORMAL_EX = 6;
		public const int REVIEW = 7;
	}


	public INGUIAtlas BgAtlas {
		get {
			// A bg of 0 means no background and yields null; since bg is a ushort, <= 0 only
			// matches 0.
			if ( this.bg <= 0 ) {
				return null;
			}
			return GameCore.instance.CreateUIAtlas( this.BgAtlasName, false );
		}
	}

	private string BgAtlasName {
		get {
			return GameUIDefine.BgAtlasKey (this.bg);
		}
	}
}
