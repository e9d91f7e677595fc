/// <summary>
/// 協力戦に参加しているユーザー一覧
/// </summary>
public class CoopUserInfoModel : BaseModel
{
	int _userId = 0;
	int _userMode = 0;
	int _damageRank = 0;
	
	string _userName = string.Empty;
	/// <summary>
	/// Stays -1 until SetData converts last_access_date to unix time.
	/// </summary>
	int _lastAccessTime = -1;
	

	public CoopUserInfoModel(object jsonString)
	{
		SetData(jsonString);
	}
	
	public CoopUserInfoModel()
	{	
	}
	
	public override void SetData (object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);

		this._userId = json.GetInt("user_id");
		this._userName = json.GetString("user_name");
		// User mode 1 marks the host, both for isHost and for CoopResultModel.IsHost.
		this._userMode = json.GetInt("user_mode");
		this._lastAccessTime =  XDate.GetUnixTime(json.GetString("last_access_date"));
		// CoopResultModel.IsMvp treats a damage rank of 1 as MVP.
		this._damageRank = json.GetInt("damage_rank");
	}		
	
	public int userId {
		get {
			return this._userId;
		}
	}
	
	public string userName {
		get {
			return this._userName;
		}
	}
	
	public int userMode {
		get {
			return this._userMode;
		}
	}
	
	public int lastAccessTime {
		get {
			return this._lastAccessTime;
		}
	}
	
	public int damageRank {
		get {
			return this._damageRank;
		}
	}
	
	public bool isHost {
		get {
			return this.userMode == 1;
		}
	}
}
