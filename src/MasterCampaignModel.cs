/*
 * Holds one campaign record read from JSON: id, type, a condition given as type plus id, a value,
 * detail text and a priority, all exposed read-only after SetData.
 */
using UnityEngine;

public class MasterCampaignModel : BaseModel
{
	int _id;
	int _type;
	int _conditionType;
	int _conditionId;
	int _value;
	string _detail;
	int _priority;

	public MasterCampaignModel(object jsonString)
	{
		SetData(jsonString);
	}

	public MasterCampaignModel() {}

	/// <summary>
	/// Until SetData runs, the ints stay 0 and detail stays null; only the JSON constructor calls
	/// it on creation.
	/// </summary>
	public override void SetData(object jsonString)
	{
		JsonObject jso = new JsonObject(jsonString);

		_id = jso.GetInt("id");
		_type = jso.GetInt("type");
		_conditionType = jso.GetInt("condition_type");
		_conditionId = jso.GetInt("condition_id");
		_value = jso.GetInt("value");
		_detail = jso.GetString("detail");
		_priority = jso.GetInt("priority");
	}

	public override int id {
		get {
			return this._id;
		}
	}
	public int type {
		get {
			return this._type;
		}
	}
	public int conditionType {
		get {
			return this._conditionType;
		}
	}
	public int conditionId {
		get {
			return this._conditionId;
		}
	}
	public int value {
		get {
			return this._value;
		}
	}
	public string detail {
		get {
			return this._detail;
		}
	}
	
	public int priority {
		get {
			return this._priority;
		}
	}
}
