/*
 * Holds one title definition read from JSON and decides whether the player may use it and whether
 * it should be listed, using the user title records and a start/end date window. IsShow builds on
 * IsMyEnable, and MasterMission finds the mission that rewards this title.
 */
using UnityEngine;

public class MasterTitleModel : BaseModel {
	private int _id;

	public override int id {
		get {
			return _id;
		}
	}

	private string _name = string.Empty;
	public string name {
		get {
			return _name;
		}
	}

	private int _type;
	public int type {
		get {
			return _type;
		}
	}

	private bool _isDetault;
	public bool isDetault {
		get {
			return _isDetault;
		}
	}

	public bool IsMyEnable {
		get {
			// A default title counts as enabled without any user record. Otherwise the user's
			// title entry decides, and no entry means false.
			if( isDetault ) {
				return true;
			}
			UserTitleModel model = UserTitleModels.Instance.FindId( this.id );
			if( model != null ) {
				return model.IsEnable;
			}
			
			return false;
		}
	}

	private string _detail = string.Empty;
	public string detail {
		get {
			return _detail;
		}
	}

	private bool _isShowUnacquired = true;
	public bool isShowUnacquired {
		get {
			return _isShowUnacquired;
		}
	}

	private int _startDateUnixTime = -1;
	private int _endDateUnixTime = -1;

	public bool IsShow {
		get {
			if( IsMyEnable ) {
				return true;
			}
			// A title the player does not have is listed only when is_show was nonzero and
			// XDate.IsOpen accepts the start and end times. With is_show at zero it stays hidden.
			if( _isShowUnacquired ) {
				return XDate.IsOpen( _startDateUnixTime, _endDateUnixTime );
			}

			return false;
		}
	}
	
	public override int status {
		get {
			return 1;
		}
	}

	public MasterMissionModel MasterMission {
		get {
			// Returns the first mission whose reward title id equals this id. The null checks skip
			// missions that have no title reward.
			return MasterMissionModels.Instance.Find( ( MasterMissionModel x ) => {
				return x.rewardInfo != null && x.rewardInfo.MasterTitle != null && x.rewardInfo.MasterTitle.id == this.id;
			} );
		}
	}
	
	public MasterTitleModel( object jsonString ) {
		SetData( jsonString );
	}
	public MasterTitleModel() {
	}
	
	public override void SetData( object jsonString ) {
		JsonObject json = new JsonObject( jsonString );
		
		_id = json.GetInt( "id" );
		_name = json.GetString( "name" );
		_type = json.GetInt( "type" );
		// Flags become booleans by a greater-than-zero test, so 1 gives true and 0 gives false.
		_isDetault = json.GetInt( "is_default" ) > 0;
		_isShowUnacquired = json.GetInt( "is_show" ) > 0;
		_detail = json.GetString( "details" );
		_startDateUnixTime = XDate.GetUnixTime( json.GetString( "start_date" ) );
		_endDateUnixTime = XDate.GetUnixTime( json.GetString( "end_date" ) );
	}
}
