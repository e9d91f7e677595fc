/// <summary>
/// Holds the state of the dungeon run in progress, read from JSON with explicit defaults for
/// missing keys. It exposes that state read-only and looks up the current master dungeon on first
/// use, caching it until SetJson runs again.
/// </summary>
public class UserDungeonActionModel :BaseModel {
	private int			 _dungeonNowId			 = -1;
	private int			 _reserveContinueStatus	 = -1;
	private int			 _partyNumber			 = -1;
	private int			 _nowSelection			 = 1;
	private int			 _continueCount			 = 0;
	private bool		 _isAllRight			 = false;
	private int			 _stoneRate 			 = 100;
	private MasterDungeonModel _masterDungeon;

	public UserDungeonActionModel () {
	}

	public override void SetData( object jsonString ){
		JsonObject json		= new JsonObject( jsonString );
		this.SetJson(json);
	}

	public void SetJson(JsonObject json) {
		if (json == null) {
			return;
		}
		// The -1 defaults mean none: a missing master_dungeon_id makes IsDungeon false, and a
		// missing reserve_continue_status makes IsReserveContine false.
		this._dungeonNowId			= json.GetInt("master_dungeon_id", -1);
		this._reserveContinueStatus = json.GetInt("reserve_continue_status", -1);
		this._partyNumber			= json.GetInt("party_number", -1);
		this._nowSelection			= json.GetInt("quest_clear_count", 1);
		this._continueCount			= json.GetInt("continue_count", 0);
		this._stoneRate				= json.GetInt("stone_rate", 100);
		// Any is_all_right value of 1 or more counts as true; 0 or a missing key is false.
		this._isAllRight			= json.GetInt("is_all_right", 0) >= 1;

		this._masterDungeon = null;
	}

	public int dungeonNowId {
		get { return this._dungeonNowId;}
	}

	private int reserveContinueStatus {
		get { return this._reserveContinueStatus;}
	}

	public int partyNumber {
		get { return this._partyNumber;}
	}

	/// <summary>
	/// One more than quest_clear_count: 2 clears give section 3, and the default of 1 gives 2.
	/// </summary>
	public int nowSection {
		get { return this._nowSelection + 1;}
	}

	public int	continueCount {
		get { return this._continueCount; }
	}

	public int stoneRate {
		get { return this._stoneRate ; }
	}

	public bool isAllRight {
		get { return this._isAllRight;}
	}

	public bool IsDungeon {
		get {
			return (this.dungeonNowId > 0);
		}
	}

	/// <summary>
	/// A null lookup is not remembered, so it repeats on each access; SetJson clears the cached
	/// value.
	/// </summary>
	public MasterDungeonModel MasterDungeon{
		get {
			if( this._masterDungeon == null ){
				this._masterDungeon = MasterDungeonModels.Instance.FindId( this.dungeonNowId );
			}
			return this._masterDungeon ;
		}
	}


	/// <summary>
	/// Only status 1 counts as a reserved continue.
	/// </summary>
	public bool IsReserveContine(){
		return( this.reserveContinueStatus == 1);
	}

}
