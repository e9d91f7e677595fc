/*
 * Describes a unit campaign read from JSON: a master unit id, a condition type and id, and an open
 * window stored as Unix times. IsOpen checks that window, and MasterUnit resolves the unit through
 * MasterUnitModels on first use. The two CheckCondition overloads decide whether the campaign
 * applies to a given arena event or world by switching on the condition type.
 */
using System;


/// <summary>
/// キャンペーンURL情報
/// </summary>
public class InfoCampaignUnitModel : BaseModel
{
	private int _masterUnitId;
	private int _conditionType;
	private int _conditionId;
	private int _startDateUnixTime;
	private int _endDateUnixTime;

	/// <summary>
	/// Cache for MasterUnit; it stays null until a lookup finds a unit.
	/// </summary>
	private MasterUnitModel masterUnit;

	public InfoCampaignUnitModel(object jsonString)
    {
        SetData(jsonString);
    }

	public InfoCampaignUnitModel()
	{
		
	}

	public override void SetData(object jsonString)
	{
		JsonObject jsonObject = new JsonObject(jsonString);
		_masterUnitId = jsonObject.GetInt("master_unit_id");
		_conditionType = jsonObject.GetInt ("condition_type");
		_conditionId = jsonObject.GetInt ("condition_id");
		_startDateUnixTime = XDate.GetUnixTime(jsonObject.GetString ("start_date"));
		_endDateUnixTime = XDate.GetUnixTime(jsonObject.GetString ("end_date"));
	}

	int masterUnitId
    {
        get { return this._masterUnitId; }
    }
	int conditionType
	{
		get { return this._conditionType; }
	}
	int conditionId
	{
		get { return this._conditionId; }
	}
	int startDateUnixTime
	{
		get { return this._startDateUnixTime; }
	}
	int endDateUnixTime
	{
		get { return this._endDateUnixTime; }
	}

	public bool IsOpen{
		get{
			return XDate.IsOpen (startDateUnixTime, endDateUnixTime);
		}
	}

	public MasterUnitModel MasterUnit{
		get{
			// A failed lookup leaves the cache null, so the search is repeated on every access
			// until one succeeds.
			if (masterUnit == null) {
				masterUnit = MasterUnitModels.Instance.FindId (masterUnitId);
			}
			return masterUnit;
		}
	}

	public string TimeLeftText{
		get{
			System.DateTime date = XDate.GetDate(endDateUnixTime);
			// The end date is shown as month/day hour:minute inside the localized end-time label.
			return CustomString.Formats (Localization.Get("GachaForm2_EndTime_Label", true),date.ToString ("MM/dd HH:mm"));
		}
	}

	/// <summary>
	/// Check the condition.
	/// 
	/// </summary>
	public bool CheckCondition( MasterArenaEventModel masterArenaEvent ){
		if (null == masterArenaEvent) {
			return false;
		}

		bool result = false;

		// Only the ArenaEventId condition can match an arena event, by comparing conditionId with
		// the event id. Every other condition type yields false.
		switch (conditionType) {

		case InfoCampaignMultiConditionType.ArenaEventId: // マスタのMasterArenaEventIDとそろえる
			if (conditionId == masterArenaEvent.id) {
				result = true;
			}
			break;

		default:
			break;
		}

		return result;
	}

	/// <summary>
	/// Check the condition.
	/// </summary>
	public bool CheckCondition( MasterWorldModel masterWorld ){
		if (null == masterWorld) {
			return false;
		}

		bool result = false;

		// The world-type conditions match any world of that type, while TargetWorld needs the
		// world id to equal conditionId. Unlisted condition types return false.
		switch (conditionType) {
		case InfoCampaignMultiConditionType.NormalWorld:
			if (masterWorld.IsType (MasterWorldModel.DefineType.NORMAL)) {
				result = true;
			}
			break;
		case InfoCampaignMultiConditionType.SpecialWorld:
			if (masterWorld.IsType (MasterWorldModel.DefineType.SPECIAL)) {
				result = true;
			}
			break;
		case InfoCampaignMultiConditionType.TowerWorld:
			if (masterWorld.IsType (MasterWorldModel.DefineType.TOWER)) {
				result = true;
			}
			break;
		case InfoCampaignMultiConditionType.LongWorld:
			if (masterWorld.IsType (MasterWorldModel.DefineType.LONG)) {
				result = true;
			}
			break;
		case InfoCampaignMultiConditionType.MultiWolrd:
			if (masterWorld.IsType (MasterWorldModel.DefineType.MULTI)) {
				result = true;
			}
			break;

		case InfoCampaignMultiConditionType.NormalExWorld:
			if (masterWorld.IsType (MasterWorldModel.DefineType.NORMAL_EX)) {
				result = true;
			}
			break;

		case InfoCampaignMultiConditionType.TargetWorld:
			if (masterWorld.id == conditionId) {
				result = true;
			}
			break;

		default:
			break;
		}
		return result;
	}
}
