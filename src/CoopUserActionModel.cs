/*
 * Holds the player's current co-op room, parsed from JSON by SetData or SetJson: room and party
 * numbers, room key, event id, invitation mode and end time. Invitation modes are bit flags,
 * friend 1, guild 2 and non-friend 4; ALL is 7, all three bits, ALL2 is 3, friend and guild, and
 * -1 means no invitation. Derived members test those bits, whether a room is held, meaning a room
 * id above 0, and whether the end time has passed.
 */
using UnityEngine;

/// <summary>
/// 参加中のCOOP室
/// </summary>
public class CoopUserActionModel : BaseModel
{	
	#region お誘いのタイプ
	/// <summary>
	/// 友達
	/// </summary>
	public const int HELP_MODE_FRIEND = 1 << 0;
	
	/// <summary>
	/// ギルド
	/// </summary>
	public const int HELP_MODE_GUILD = 1 << 1;
	public const int HELP_MODE_NON_FRIEND = 1 << 2;
	/// <summary>
	/// すべて
	/// </summary>
	public const int HELP_MODE_ALL = 7;
	/// <summary>
	/// フレンド以外  フレンド  ギルド
	/// 低   →   中   →    高
	/// </summary>
	public const int HELP_MODE_ALL2 = 3;
	
	/// <summary>
	/// 無効　援護募集をしていない
	/// </summary>
	public const int HELP_MODE_OTHER = -1;	
	#endregion
	
	int _roomId = 0;
	int _partyNumber = 0;
	string _troops = string.Empty;
	string _roomKey = string.Empty;
	int _userRoomId;
	int _masterEventId;
	
	int _helpMode;
	
	bool _validRoom = true;
	/// <summary>
	/// Stays -1 until SetJson converts end_date to unix time.
	/// </summary>
	int _endDateTime = -1;
	
	public CoopUserActionModel() {
	}
	
	public override void SetData (object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);	
		this.SetJson(json);
	}
	
	public void SetJson(JsonObject json) {
		_roomId = json.GetInt("room_id");
		_partyNumber = json.GetInt("party_number");
		_troops = json.GetString("troops");
		_roomKey = json.GetString("room_key");
		_userRoomId = json.GetInt("user_room_id");
		_masterEventId = json.GetInt("master_event_id");
		
		_helpMode = json.GetInt("help_mode");
		
		_validRoom = json.GetBool("valid_room", true);
		_endDateTime = XDate.GetUnixTime(json.GetString("end_date"));
	}
	
	public bool isCoop {
		get {
			return this._roomId > 0;
		}			
	}
	
	public int roomId {
		get {
			return this._roomId;
		}
	}
	
	public int partyNumber {
		get {
			return this._partyNumber;
		}
	}
	
	public string troops	{
		get {
			return this._troops;
		}		
	}
	
	public string roomKey {
		get {
			return this._roomKey;
		}
	}
	
	public int userRoomId {
		get {
			return this._userRoomId;
		}
	}
	
	/// <summary>
	/// ベースになるcoop_master_eventのid
	/// </summary>
	public int coopMasterEventId {
		get {
			return this._masterEventId;
		}
	}
	
	public int helpMode {
		get {
			return this._helpMode;
		}
	}
	
	public bool validRoom {
		get {
			return this._validRoom;
		}
	}
	
	/// <summary>
	/// 唯一意味のあるValid
	/// </summary>
	public int endDateTime {
		get {
			return this._endDateTime;
		}
	}
	
	public CoopMasterEventModel CoopMasterEvent {
		get {
			return CoopMasterEventModels.Instance.Find(x => x.id == this.coopMasterEventId);
		}
	}
		
	public bool IsHelpModelFriend {
		get {
			// IsOnBit tests a single flag, so a mode of 3 reports both friend and guild.
			return CustomInt.IsOnBit(helpMode, HELP_MODE_FRIEND);
		}
	}
	
	public bool IsHelpModelGuild {
		get {
			return CustomInt.IsOnBit(helpMode, HELP_MODE_GUILD);
		}
	}
	
	public bool IsOpenHelp {
		get {
			// Only the exact value -1 counts as closed; 0 or any other value counts as open.
			return !(helpMode == HELP_MODE_OTHER);
		}	
	}
			
	public bool IsTimeEnd() {
		int minit = XDate.GetRemainedTime(endDateTime);
		// A negative remaining time from XDate means the end date has passed.
		return minit < 0;
	}
	
	public CoopUserActionModel Clone() {
		// MemberwiseClone copies fields shallowly; the fields declared here are ints, bools and
		// immutable strings.
		return (CoopUserActionModel)this.MemberwiseClone();
	}
}
