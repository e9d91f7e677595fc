/// <summary>
/// Holds one user dungeon record read from JSON, with its status, clear count, S-clear count and
/// score. It looks up the matching master dungeon on first use and caches it, and IsNightMode uses
/// that dungeon's world type.
/// </summary>
public class UserDungeonModel : BaseModel {
	private int _id;
	private int _status;
	private int _masterDungeonId;
	private int _clear;
	private int _sClear;
	private int _score;

	public UserDungeonModel( object jsonString ){
		SetData( jsonString );
	}
	public UserDungeonModel(){
	}

	public override void SetData (object jsonString){
		var json	   = new JsonObject (jsonString);
		this._id		= json.GetInt("id");
		this._status	= json.GetInt("status");
		this._masterDungeonId = json.GetInt("master_dungeon_id");
		this._clear		= json.GetInt("clear");
		this._sClear	= json.GetInt("s_clear");
		this._score		= json.GetInt("score");
	}

	public override int id {
		get { return this._id; }
	}

	public override int status {
		get { return this._status; }
	}

	public int masterDungeonId {
		get { return this._masterDungeonId; }
	}

	public int clearNum {
		get { return this._clear; }
	}

	public int clearSNum {
		get { return this._sClear; }
	}

	public int score {
		get { return this._score; }
	}

	/// <summary>
	/// Any positive count counts as cleared; IsClearS applies the same rule to S clears.
	/// </summary>
	public bool IsClear {
		get { return this.clearNum > 0; }
	}
	public bool IsClearS {
		get { return this.clearSNum > 0 ; }
	}


	private MasterDungeonModel _masterDungeon;
	public MasterDungeonModel MasterDungeon{
		get {
			if( _masterDungeon == null ){
				_masterDungeon = MasterDungeonModels.Instance.FindId( this.masterDungeonId );
			}
			return _masterDungeon;
		}
	}

	/// <summary>
	/// True only when the master dungeon and its world both exist and the world's type is
	/// DefineType.NORMAL_EX.
	/// </summary>
	public bool IsNightMode {
		get {
			if( this.MasterDungeon != null) {
				MasterWorldModel model = this.MasterDungeon.MasterWorld;
				if( model != null ){
					return model.IsType( MasterWorldModel.DefineType.NORMAL_EX );
				}
			}
			return false;
		}
	}
}
