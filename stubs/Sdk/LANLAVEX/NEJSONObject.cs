// Stand-in for the LANLAVEX channel SDK's JSON helper (NEJSONObject), which the project's side of
// the SDK (src/Zenvalor) and the payment and login code use to pack and read the SDK's messages.
// Parsing and writing are handed to MiniJSON's stand-in: a nested object reads back as an
// NEJSONObject, other values as MiniJSON gives them.
using System.Collections.Generic;

public class NEJSONObject
{
    readonly Dictionary<string, object> values;

    public NEJSONObject()
    {
        values = new Dictionary<string, object>();
    }

    public NEJSONObject(string json)
    {
        values = MiniJSON.Json.Deserialize(json) as Dictionary<string, object> ?? new Dictionary<string, object>();
    }

    NEJSONObject(Dictionary<string, object> values)
    {
        this.values = values;
    }

    public void put(string key, object value)
    {
        values[key] = value is NEJSONObject obj ? obj.values : value;
    }

    /// <summary>The value under key, or null when there is none.</summary>
    public object get(string key)
    {
        if (!values.TryGetValue(key, out object value)) return null;
        return value is Dictionary<string, object> dict ? new NEJSONObject(dict) : value;
    }

    public string toString()
    {
        return MiniJSON.Json.Serialize(values);
    }
}
