/*
 * Holds the user's progress on one mission from JSON: a progress value, whether it is cleared and
 * whether its reward has been received. MasterMission looks up the mission definition by
 * masterMissionId and caches it once it is found.
 */
using UnityEngine;

public class UserMissionModel : BaseModel {
	
	//variable
    int _id;                        //user_mission.id
    int _status;                    //user_mission.status
    int  _masterMissionId;          //user_mission.master_mission_id
    int  _value;                    //user_mission.value
    bool _clear;                    //user_mission.clear
    bool _receiveFlag;              //user_mission.receive_flag

    MasterMissionModel _masterMission;

	//constructor
	public UserMissionModel( object jsonString ){	SetData( jsonString );	}
	public UserMissionModel() {}

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="jsonString">Json string.</param>
    public override void SetData( object jsonString )
    {
        JsonObject json = new JsonObject(jsonString);
        _id = json.GetInt("id");
        _status = json.GetInt("status");
        _masterMissionId = json.GetInt("master_mission_id");
        // Integer flags become bools, with any positive value meaning true and 0 or negative
        // meaning false. The same applies to receive_flag.
        _clear = json.GetInt("clear") > 0 ? true : false;
        _value = json.GetInt("value");
        _receiveFlag = json.GetInt("receive_flag") > 0 ? true : false;
    }

	//accessor
	public override int id{get{return _id;}}
	public override int status{get{return _status;}}
	public int masterMissionId { get { return _masterMissionId; } }
    public bool IsClear { get { return _clear; } }
    public int value { get { return _value; } }
    public bool IsReceive { get { return _receiveFlag; } }

    public MasterMissionModel MasterMission {
        get {
            // A null result is not cached, so a missing definition is looked up again on the next
            // access.
            if( _masterMission == null ) {
                _masterMission = MasterMissionModels.Instance.FindId( masterMissionId );
            }


            return _masterMission;
        }
    }}
