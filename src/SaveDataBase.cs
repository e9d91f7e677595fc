/*
 * Holds one save file's string table. Table reads the file on first access, and every method goes
 * through it, so each instance reads the file at most once. Save writes the whole table back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キーと文字列の表を1つのファイル (GameDefine.SavePath の下, 名前は暗号化) に保存する.
/// 初めて使う時にファイルから読む.
/// </summary>
public class SaveDataBase
{
	readonly string fileName;
	Dictionary<string, string> table;

	public SaveDataBase(string fileName)
	{
		this.fileName = fileName;
	}

	string FilePath
	{
		get { return GameDefine.SavePath + "/" + WWW.EscapeURL(CustomString.EncryptString(GameDefine.SaveKeyPrefix + fileName)); }
	}

	Dictionary<string, string> Table
	{
		get {
			if (table == null) {
				table = new Dictionary<string, string>();
				var dic = JsonObject.JsonDecode(UniSave.LoadRawString(FilePath)) as Dictionary<string, object>;
				if (dic != null) {
					foreach (var pair in dic) {
						// Non-string values are skipped, so the next Save drops them from the
						// file.
						if (pair.Value is string) table[pair.Key] = (string)pair.Value;
					}
				}
			}
			return table;
		}
	}

	public void SetString(string key, string value)
	{
		Table[key] = value;
	}

	public string GetString(string key, string defaultValue)
	{
		string value;
		return Table.TryGetValue(key, out value) ? value : defaultValue;
	}

	/// <summary>
	/// 表の写し.
	/// </summary>
	public Dictionary<string, string> Clone()
	{
		return new Dictionary<string, string>(Table);
	}

	/// <summary>
	/// 表に足す (同じキーは置き換える).
	/// </summary>
	public void Set(Dictionary<string, string> values)
	{
		foreach (var pair in values) {
			Table[pair.Key] = pair.Value;
		}
	}

	/// <summary>
	/// 表を空にする (ファイルは Save で書く).
	/// </summary>
	public void Clear()
	{
		// Replacing the table instead of setting it to null keeps Table from reading the old file
		// back; Save then writes it empty.
		table = new Dictionary<string, string>();
	}

	public void Save()
	{
		UniSave.SaveRaw(JsonObject.JsonEncode(Table), FilePath);
	}
}
