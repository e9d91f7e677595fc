/// <summary>
/// Holds the user's unit, item and friend extension counts from JSON; the extend* getters return
/// the same stored values as the nowExtend* getters.
/// </summary>
public class UserExtensionModel :BaseModel{
	private int			 _unitCount;
	private int			 _itemCount;
	private int			 _friendCount;

	public UserExtensionModel () {
	}

	public override void SetData( object jsonString ){
		JsonObject json		= new JsonObject( jsonString );
		this.SetJson(json);
	}

	/// <summary>
	/// Each call overwrites all three counts from the "unit", "item" and "friend" keys.
	/// </summary>
	public void SetJson(JsonObject json) {
		this._unitCount		= json.GetInt("unit");
		this._itemCount		= json.GetInt("item");
		this._friendCount	= json.GetInt("friend");
	}

	public int extendFriendCount {
		get {
			return this.nowExtendFriendCount;
		}
	}

	public int extendItemCount {
		get {
			return this.nowExtendItemCount;
		}
	}

	public int extendUnitCount {
		get {
			return this.nowExtendUnitCount;
		}
	}

	public int nowExtendUnitCount {
		get { return this._unitCount;}
	}

	public int nowExtendItemCount {
		get { return this._itemCount;}
	}

	public int nowExtendFriendCount {
		get { return this._friendCount;}
	}
}
