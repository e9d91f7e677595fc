/*
 * Turns an emblem id into an atlas key by dropping its last two decimal digits, and loads the
 * matching "emblem_" atlas through GameCore. EmblemAtlasMax counts the entries in the "emblem"
 * category of MasterDownloadModels.
 */
using UnityEngine;

public class MasterEmblemModel {

	public MasterEmblemModel()
	{
	}

	public static int EmblemAtlasMax()
	{
		var list = MasterDownloadModels.Instance.FindCategoryList("emblem");
		return list.Count;
	}

	// 0101 ==> 01
	public static int EmblemAtlasKey( int id )
	{
		return int.Parse(EmblemAtlasKeyName(id));
	}

	// 0101 ==> "01"
	public static string EmblemAtlasKeyName( int id )
	{
		var s = id.ToString();
		if (s.Length < 2 ) {
			return string.Empty;
		}
		// Example: id 101 gives "1" and atlas "emblem_1". Single-digit ids give an empty key,
		// which int.Parse in EmblemAtlasKey rejects.
		return s.Remove(s.Length - 2);
	}

	public static string EmblemAtlasName(int id)
	{
		return CustomString.Formats("emblem_{0}", EmblemAtlasKeyName(id));
	}
	public static INGUIAtlas EmblemAtlas(int id)
	{
		if (id <= 0) {
			return null;
		}

		return GameCore.instance.CreateUIAtlas(EmblemAtlasName(id), false);
	}

	public static INGUIAtlas EmblemAtlas( string name )
	{
		return GameCore.instance.CreateUIAtlas(name, false);
	}
}
