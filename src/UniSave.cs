using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// ファイルへのセーブ. path は Application.persistentDataPath からの相対パス (絶対パスならそのまま).
/// Save/Load はファイルをキーと値の表 (JSON) として使い, 値は文字列ならそのまま, ほかは JsonUtility で書く.
/// </summary>
public static class UniSave
{
	static string FullPath(string path)
	{
		return Path.IsPathRooted(path) ? path : Path.Combine(Application.persistentDataPath, path);
	}

	static string PrepareWrite(string path)
	{
		string full = FullPath(path);
		string dir = Path.GetDirectoryName(full);
		if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir)) {
			Directory.CreateDirectory(dir);
		}
		return full;
	}

	public static void SaveRaw(string text, string path)
	{
		File.WriteAllText(PrepareWrite(path), text ?? string.Empty, Encoding.UTF8);
	}

	public static void SaveRaw(byte[] bytes, string path)
	{
		File.WriteAllBytes(PrepareWrite(path), bytes);
	}

	/// <summary>
	/// ファイルの文字列. 無ければ null.
	/// </summary>
	public static string LoadRawString(string path)
	{
		string full = FullPath(path);
		return File.Exists(full) ? File.ReadAllText(full, Encoding.UTF8) : null;
	}

	/// <summary>
	/// ファイルのバイト列. 無ければ null.
	/// </summary>
	public static byte[] LoadRawBytes(string path)
	{
		string full = FullPath(path);
		return File.Exists(full) ? File.ReadAllBytes(full) : null;
	}

	public static void DeleteFile(string path)
	{
		string full = FullPath(path);
		if (File.Exists(full)) {
			File.Delete(full);
		}
	}

	static Dictionary<string, object> LoadTable(string path)
	{
		string raw = LoadRawString(path);
		var table = CustomString.IsNullOrEmpty(raw) ? null : JsonObject.JsonDecode(raw) as Dictionary<string, object>;
		return table ?? new Dictionary<string, object>();
	}

	/// <summary>
	/// path のファイルの key に data (T として) を書く.
	/// </summary>
	public static void Save<T>(string key, object data, string path)
	{
		var table = LoadTable(path);
		table[key] = (data is string) ? (object)data : JsonUtility.ToJson(data);
		SaveRaw(JsonObject.JsonEncode(table), path);
	}

	/// <summary>
	/// path のファイルの key を読む. 無ければ defaultValue.
	/// </summary>
	public static T Load<T>(string key, string path, T defaultValue)
	{
		object value;
		if (!LoadTable(path).TryGetValue(key, out value) || !(value is string)) {
			return defaultValue;
		}
		if (typeof(T) == typeof(string)) {
			return (T)value;
		}
		return JsonUtility.FromJson<T>((string)value);
	}
}
