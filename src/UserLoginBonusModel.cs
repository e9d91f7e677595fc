/*
 * Holds the user's progress in one login-bonus campaign from JSON: days logged in and days whose
 * reward has been received. IsLoginBonusSync reports whether rewards are still unreceived, and
 * MasterLoginBonus searches for the campaign definition by masterLoginBonusId on every access.
 */
using UnityEngine;

public class UserLoginBonusModel : BaseModel {
	
	//variable
	int		_id;
	int		_status;
    int     _masterLoginBonusId;
    int     _dayCount;              //累計ログイン日数
    int     _dayReadCount;          //累計受け取り日数

	//constructor
	public UserLoginBonusModel( object jsonString ){	SetData( jsonString );	}
	public UserLoginBonusModel() {}

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public override void SetData( object jsonString )
	{
		JsonObject json = new JsonObject( jsonString );
        _id = json.GetInt("id");
        _status = json.GetInt("status");
        _masterLoginBonusId = json.GetInt("master_login_bonus_id");
        _dayCount = json.GetInt("day_count");
        _dayReadCount = json.GetInt("day_read_count");
	}

	//accessor
    public override int id { get { return _id; } }
    public override int status { get { return _status; } }
    public int masterLoginBonusId { get { return _masterLoginBonusId; } }
    public int dayCount { get { return _dayCount; } }
    public int readCount { get { return _dayReadCount; } }


    public MasterLoginBonusModel MasterLoginBonus {
        get {
            return MasterLoginBonusModels.Instance.Find(x => x.id == masterLoginBonusId);
        }
    }
    public bool IsLoginBonusSync {
        get {
            // For example, dayCount 5 with readCount 4 gives true, and equal counts give false.
            return dayCount > readCount;
        }
    }

}
