/*
 * Reads a table entry's name, version and type from JSON, and provides static Load and Save
 * helpers that read or write a JsonObject as a raw string through UniSave, at a file under
 * GameDefine.DataPath named by the encrypted, URL-escaped key.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class InfoTableVersionModel : BaseModel
{
	[SerializeField]
	private int _version;
	[SerializeField]
	private int _type;
	[SerializeField]
	private string _name = string.Empty;

	public InfoTableVersionModel(object jsonString)
	{
		SetData(jsonString);
	}

	public InfoTableVersionModel()
	{
	}

	public override void SetData(object jsonString)
	{
		var json = new JsonObject(jsonString);
		_name = json.GetString("name");
		_version = json.GetInt("version");
		_type = json.GetInt("type");
	}

	public string name { get { return _name; } }
	public int version { get { return _version; } }
	public int type { get { return _type; } }

	public string NameToPath
	{
		get
		{
			return WWW.EscapeURL(CustomString.EncryptString(name));
		}
	}

	/// <summary>
	/// Only a type above 1 counts; 0, 1 and negative types return false.
	/// </summary>
	public bool IsSave()
	{
		if (type > 1) return true;

		return false;
	}

	private static string GetPath(string key)
	{
		return GameDefine.DataPath + "/" + WWW.EscapeURL(CustomString.EncryptString(key));
	}

	/// <summary>
	/// Any exception while reading or parsing is logged and becomes a false result, with json set
	/// to null.
	/// </summary>
	public static bool Load(string key, out JsonObject json)
	{
		bool ret = true;
		string path = GetPath(key);

		try
		{
			string raw = UniSave.LoadRawString(path);
			json = new JsonObject(raw);
		}
		catch (System.Exception ex)
		{
			json = null;
			ret = false;
			Debug.Log(ex);
		}

		return ret;
	}

	public static bool Save(string key, JsonObject json)
	{
		bool ret = true;
		string path = GetPath(key);

		try
		{
			string raw = json.GetJsonString();
			// An empty serialized string skips the write but still returns true.
			if (!CustomString.IsNullOrEmpty(raw))
			{
				UniSave.SaveRaw(raw, path);
			}
		}
		catch (System.Exception ex)
		{
			Debug.Log(ex);
			if (ret)
			{
				AnalyticsManager.Instance.SendEvent("master_save_error", new Dictionary<string, object>(){
					{"ex", ex.Message}
				});
			}

			ret = false;
		}

		return ret;
	}
}
