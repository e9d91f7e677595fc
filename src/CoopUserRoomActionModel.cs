/// <summary>
/// 共闘部屋の中で起こったアクション
/// </summary>
public class CoopUserRoomActionModel : BaseModel
{
	#region アクションタイプ
	/// <summary>
	/// Codes compared against actionType: 1 for damage and 101 for the quick stamp.
	/// </summary>
	public static readonly int TYPE_DAMAGE = 1;
	
	/// <summary>
	/// かんたんスタンプ
	/// </summary>
	public static readonly int TYPE_STAMP = 101;
	#endregion
	
	int _id;
	int _userId;
	int _actionType;
	int _value1;
	
	/// <summary>
	/// SetData does not fill these public fields; callers assign them.
	/// </summary>
	public int damage;
	public string userName = string.Empty;
		
	public CoopUserRoomActionModel(object jsonString)
	{
		SetData(jsonString);
	}
	
	public CoopUserRoomActionModel()
	{	
	}
	
	// only my action
	public CoopUserRoomActionModel(int actionType, int value1)
	{
		// Builds an action without id or user id, so both stay 0.
		_actionType = actionType;
		_value1 = value1;
	}
	
	public override void SetData (object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);
		if (json == null) {
			return;
		}

		// Missing keys give whatever GetInt returns for them.
		this._id = json.GetInt("id");
		this._userId = json.GetInt("user_id");
		this._actionType = json.GetInt("action_type");
		this._value1 = json.GetInt("value_1");
	}
	
	public override int id {
		get {
			return this._id;
		}
	}
	
	public int userId {
		get {
			return this._userId;
		}
	}
	
	public int actionType {
		get {
			return this._actionType;
		}
	}
	
	public int value1 {
		get {
			return this._value1;
		}
	}
}
