using System.Collections.Generic;

/// <summary>
/// A JSON object built or read key by key, in the manner of org.json's JSONObject (the SDK
/// bridge's messages): put, get (a nested object comes back as an NEJSONObject) and toString.
/// </summary>
public class NEJSONObject
{
	private readonly Dictionary<string, object> values;

	public NEJSONObject()
	{
		values = new Dictionary<string, object>();
	}

	/// <summary>Reads a JSON object text; anything else gives an empty object.</summary>
	public NEJSONObject(string json)
	{
		values = JsonObject.JsonDecode(json) as Dictionary<string, object> ?? new Dictionary<string, object>();
	}

	public void put(string key, object value)
	{
		values[key] = value;
	}

	/// <summary>The value at key, or null; objects are wrapped as NEJSONObject.</summary>
	public object get(string key)
	{
		object value;
		if (!values.TryGetValue(key, out value))
		{
			return null;
		}
		var dic = value as Dictionary<string, object>;
		if (dic != null)
		{
			var obj = new NEJSONObject();
			foreach (var pair in dic)
			{
				obj.values[pair.Key] = pair.Value;
			}
			return obj;
		}
		return value;
	}

	public string toString()
	{
		return JsonObject.JsonEncode(values);
	}

	public override string ToString()
	{
		return toString();
	}
}
