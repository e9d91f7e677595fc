/// <summary>
/// ユーザーユニット図鑑モデル.
/// </summary>
public class UserUnitBookModel : BaseModel {
	
	public UserUnitBookModel(object jsonString) : base()
	{
		SetData(jsonString);
	}

	public UserUnitBookModel() : base()
	{
	}

	private int _id;
	/// <summary>
	/// Holds get_flg narrowed to a signed byte.
	/// </summary>
	private sbyte _getFlg;
	private sbyte _status;
	private int _masterUnitId;
	
	/// <summary>
	/// 初期化..
	/// </summary>
	public override void SetData( object jsonString )
	{
		var json		  = new JsonObject(jsonString);
		this._id 		  = json.GetInt("id");	
		// The sbyte casts keep only the low 8 bits in an unchecked context, so status and get_flg
		// need to fit in -128..127 to read back unchanged.
		this._status 	  = (sbyte)json.GetInt("status");	
		this._getFlg 	  = (sbyte)json.GetInt("get_flg");	
		this._masterUnitId= json.GetInt("master_unit_id");	
	}
	
	//---------------------------
	// プロパティ
	//---------------------------

	/// <summary>
	/// IDを取得する.
	/// </summary>
	public override int id
	{
		get { 
			return this._id; 
		}
	}

	/// <summary>
	/// ステータスを取得する.
	/// </summary>
	public override int status {
		get {
			// The sbyte is widened back to int to match the base override.
			return _status;
		}
	}

    /// <summary>
	/// 所持フラグを取得する.
	/// </summary>
	public sbyte getFlg {
		get {
			// Returned as the raw sbyte with no conversion to bool.
			return _getFlg;
		}
	}

	/// <summary>
	/// マスタユニットのIDを取得する.
	/// </summary>
	public int masterUnitId
	{
		get {
			return _masterUnitId;
		}
	}

}
