/*
 * Models carry an id and a status taken from JSON data. The base class returns 0 for both and
 * parses string input with MiniJSON before passing the result to the object overload.
 * BaseJsonModel instead wraps either kind of input in a JsonObject and reads both values from its
 * keys.
 */
using UnityEngine;

public class BaseModel
{
    public virtual int id { get { return 0; } }
    public virtual int status { get { return 0; } }

	public virtual void SetData( object jsonString ) {
	}

	public virtual void SetData(string jsonString) {
		this.SetData(MiniJSON.Json.Deserialize(jsonString));
	}
}

public class BaseJsonModel : BaseModel {
	protected JsonObject jsonObject;

    public object castObject { get { return jsonObject.GetObject(); }}
	
	public string GetJsonString() {
		if (jsonObject == null) {
			return string.Empty;
		}
		return jsonObject.GetJsonString();
	}

	public bool IsSetJsonObject() {
		return (jsonObject != null) ? true : false;
	}

	public override void SetData(object jsonString) {
		this.jsonObject = new JsonObject(jsonString);
	}

	public override void SetData(string jsonString) {
		this.jsonObject = new JsonObject(jsonString);
	}

	/// <summary>
	/// Reads through jsonObject, so SetData has to run first, as the list loaders do right after
	/// new T().
	/// </summary>
	public override int id { get { return jsonObject.GetInt("id"); } }
	public override int status { get { return jsonObject.GetInt("status"); } }
}
