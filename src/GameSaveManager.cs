/*
 * Stores and reads PlayerPrefs values under namespaced keys: every key is prefixed with
 * GameDefine.SaveKeyPrefix and a dash, so the load methods find only what the matching save
 * methods wrote.
 */
using UnityEngine;

public static class GameSaveManager
{
	public static void SaveInt(string key, int value)
	{
		key = GameDefine.SaveKeyPrefix + "-" + key;
		PlayerPrefs.SetInt(key, value);
		// Flushes right away, so each saved value persists even if the app stops before a later
		// save.
		PlayerPrefs.Save();
	}
	
	public static void SaveFloat(string key, float value)
	{
		key = GameDefine.SaveKeyPrefix + "-" + key;
		PlayerPrefs.SetFloat(key, value);
		PlayerPrefs.Save();
	}
	
	public static void SaveString(string key, string value)
	{
		key = GameDefine.SaveKeyPrefix + "-" + key;
		Debug.LogError("game_key = " + key);
		// Stored URL-escaped; LoadString unescapes it, so always pair these two methods.
		PlayerPrefs.SetString(key, WWW.EscapeURL(value));
		PlayerPrefs.Save();
	}
	
	public static int LoadInt(string key, int defInt = 0)
	{
		key = GameDefine.SaveKeyPrefix + "-" + key;
		return PlayerPrefs.GetInt(key, defInt);
	}
	
	public static float LoadFloat(string key, float def = 0f)
	{
		key = GameDefine.SaveKeyPrefix + "-" + key;
		return PlayerPrefs.GetFloat(key, def);
	}
	
	public static string LoadString(string key)
	{
		key = GameDefine.SaveKeyPrefix + "-" + key;		
		// A missing key yields an empty string after unescaping.
		return WWW.UnEscapeURL(PlayerPrefs.GetString(key, string.Empty));
	}
}
