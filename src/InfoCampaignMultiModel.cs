/// <summary>
/// キャンペーン情報
/// </summary>
public class InfoCampaignMultiModel : BaseModel
{
	/// <summary>
	/// Campaign types of the tower screens (InfoCampaignMultiType leaves 20 to 50 free).
	/// </summary>
	public enum TowerType
	{
		/// <summary> 塔のエントランス: its value is the floor the tower list opens on </summary>
		ENTRANCE = 20,
	}

	/// <summary>
	/// SetData is the only place these private fields are written; the properties below only read
	/// them.
	/// </summary>
	private int _type;
	private int _conditionType;
	private int _conditionId;
	private int _value;
	private int _priority;
	private string _detail;
	private int _startDateUnixTime;
	private int _endDateUnixTime;

	public InfoCampaignMultiModel(object jsonString)
    {
        SetData(jsonString);
    }

	public InfoCampaignMultiModel()
	{
		
	}

	public override void SetData(object jsonString)
	{
		JsonObject jsonObject = new JsonObject(jsonString);
		_type = jsonObject.GetInt("type");
		_conditionType = jsonObject.GetInt ("condition_type");
		_conditionId = jsonObject.GetInt ("condition_id");
		_value = jsonObject.GetInt ("value");
		_priority = jsonObject.GetInt ("priority");
		_detail = jsonObject.GetString ("detail");
		// Start and end dates arrive as strings and are stored as Unix times, which is the form
		// XDate.IsOpen takes in IsOpen.
		_startDateUnixTime = XDate.GetUnixTime(jsonObject.GetString ("start_date"));
		_endDateUnixTime = XDate.GetUnixTime(jsonObject.GetString ("end_date"));
	}

	public int type
    {
        get { return this._type; }
    }
	public int conditionType
	{
		get { return this._conditionType; }
	}
	public int conditionId
	{
		get { return this._conditionId; }
	}
	public int value
	{
		get { return this._value; }
	}
	public int priority
	{
		get { return this._priority; }
	}
	public string detail
	{
		get { return this._detail; }
	}
	public int startDateUnixTime
	{
		get { return this._startDateUnixTime; }
	}
	public int endDateUnixTime
	{
		get { return this._endDateUnixTime; }
	}

	public bool IsOpen{
		get{
			return XDate.IsOpen (startDateUnixTime, endDateUnixTime);
		}
	}

	/// <summary>
	/// Pairs a campaign info entry with a user campaign record for display. Either one may be null,
	/// and IsEnable is false only when both are null.
	/// </summary>
	public struct CampaignDetail{
		public int prio;

		public InfoCampaignMultiModel info;
		public UserCampaignModel userCamp;

		public bool IsEnable{
			get{
				return (null != info || null != userCamp);
			}
		}

		public string Detail{
			get{

				// The user campaign's master detail takes priority. If userCamp exists but has no
				// MasterCampaign, the info detail is used instead. With neither, the result is an
				// empty string.
				if( null != userCamp && null != userCamp.MasterCampaign ){
					return userCamp.MasterCampaign.detail;

				}else if( null != info ){
					return info.detail;
				}
				return string.Empty;
			}
		}

		public string TimeLeftText{
			get{

				// Unlike Detail, any non-null userCamp is used here even without a master entry.
				// The result is the localized TIME_AFTER prefix followed by the time left until
				// that record's end time.
				if( null != userCamp ){
					return Localization.Get("TIME_AFTER", true) + XDate.GetTimeLeftText( userCamp.endDateUnixTime);

				}else if( null != info ){
					return Localization.Get("TIME_AFTER", true) + XDate.GetTimeLeftText( info.endDateUnixTime);

				}
				return string.Empty;
			}
		}
	}
}
