/*
 * Holds one user campaign record read from JSON and links it to its master campaign. IsOpen checks
 * the stored start and end times through XDate.IsOpen, and MasterCampaign looks up the master
 * entry on first use and caches it.
 */
using UnityEngine;

public class UserCampaignModel : BaseModel {
	private int _id;
	private int _status;
	private int _masterCampaignId;
	private int _startDateUnixTime;
	private int _endDateUnixTime;

	public UserCampaignModel( object jsonString ){
		this.SetData( jsonString );
	}

	public UserCampaignModel(){}

	public override void SetData (object jsonString){
		var json		= new JsonObject (jsonString);
		this._id		= json.GetInt("id");
		this._status	= json.GetInt("status");
		this._masterCampaignId	= json.GetInt("master_campaign_id");
		this._startDateUnixTime = XDate.GetUnixTime( json.GetString("start_date"));
		this._endDateUnixTime	= XDate.GetUnixTime( json.GetString("end_date"));

		// Clearing the cache makes the next MasterCampaign access look up the new
		// master_campaign_id.
		this._masterCampaign = null;
	}

	public override int id {
		get { return this._id; }
	}

	public override int status {
		get { return this._status; }
	}

	public int masterCampaignId {
		get { return this._masterCampaignId; }
	}

	public int startDateUnixTime {
		get { return this._startDateUnixTime; }
	}

	public int endDateUnixTime {
		get { return this._endDateUnixTime; }
	}

	public bool IsOpen {
		get { return XDate.IsOpen( this.startDateUnixTime, this.endDateUnixTime); }
	}

	/// <summary>
	/// A failed lookup leaves this null, so the search repeats on every access until an entry
	/// matches.
	/// </summary>
	private MasterCampaignModel _masterCampaign;
	public MasterCampaignModel MasterCampaign {
		get {
			if( this._masterCampaign == null ){
				this._masterCampaign = MasterCampaignModels.Instance.Find( x => x.id == this.masterCampaignId );
			}
			return this._masterCampaign;
		}
	}

	/// <summary>
	/// Returns 0 when no master campaign matches masterCampaignId.
	/// </summary>
	public int MasterCampaignType {
		get {
			if( this.MasterCampaign != null ){
				return this.MasterCampaign.type;
			}
			return 0;
		}
	}

}
