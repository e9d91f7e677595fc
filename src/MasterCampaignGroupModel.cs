/*
 * Holds one campaign group record, reading an integer id and a name from a JSON object in SetData
 * and exposing them read-only.
 */
using UnityEngine;

public class MasterCampaignGroupModel : BaseModel
{
	int _id;
	string _name;

	public MasterCampaignGroupModel(object jsonString)
	{
		SetData(jsonString);
	}

	public MasterCampaignGroupModel() {}

	public override void SetData(object jsonString)
	{
		JsonObject jso = new JsonObject(jsonString);

		_id = jso.GetInt("id");
		_name = jso.GetString("name");
	}

	public override int id {
		get {
			return this._id;
		}
	}
	public string name {
		get {
			return this._name;
		}
	}
}
