using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 端末に残すデータ (中断したバトルなど). 値は JsonUtility の JSON で持ち, Save でファイルに書く.
/// ダウンロードしたファイルの CRC は SaveCrc に別のファイルで持つ.
/// </summary>
public static class SaveData2
{
	static readonly SaveDataBase saveDataBase = new SaveDataBase(".savedata2.json");

	/// <summary>
	/// ダウンロードしたファイルの CRC.
	/// </summary>
	public static readonly SaveDataBase SaveCrc = new SaveDataBase(".crc.json");

	public static SaveDataBase GetSaveDataBase()
	{
		return saveDataBase;
	}

	public static void SetClass<T>(string key, T value)
	{
		saveDataBase.SetString(key, JsonUtility.ToJson(value));
	}

	/// <summary>
	/// key の値. 無ければ defaultValue.
	/// </summary>
	public static T GetClass<T>(string key, T defaultValue)
	{
		string json = saveDataBase.GetString(key, null);
		if (CustomString.IsNullOrEmpty(json)) {
			return defaultValue;
		}
		return JsonUtility.FromJson<T>(json);
	}

	public static void SetList<T>(string key, List<T> list)
	{
		saveDataBase.SetString(key, JsonUtility.ToJson(new JsonUtilitySerialization<T>(list)));
	}

	/// <summary>
	/// key のリスト. 無ければ空.
	/// </summary>
	public static List<T> GetList<T>(string key)
	{
		string json = saveDataBase.GetString(key, null);
		if (CustomString.IsNullOrEmpty(json)) {
			return new List<T>();
		}
		return JsonUtility.FromJson<JsonUtilitySerialization<T>>(json).ToList();
	}

	public static void Clear()
	{
		saveDataBase.Clear();
	}

	public static void Save()
	{
		saveDataBase.Save();
	}
}
