using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スタンプの属性用マスタ.
/// </summary>
public class MasterStampModel
{
	public MasterStampModel() { }

	/// <summary>
	/// アトラス上限取得.
	/// </summary>
	/// <returns></returns>
	public static int EmblemAtlasMax()
	{
		List<MasterDownloadModel> list = MasterDownloadModels.Instance.FindCategoryList("stamp");
		// The atlas count equals the number of download entries in the stamp category.
		return  list.Count;
	}
	/// <summary>
	/// アトラスキー取得数値.
	/// </summary>
	/// <param name="id"> スタンプID.</param>
	public static int    StampAtlasKey     (int id)
	{
		// int.Parse is safe here because the key is always digits taken from a non-negative id; a
		// negative id would leave a sign.
		return int.Parse(StampAtlasKeyName(id));
	}

	/// <summary>.
	/// アトラスキー取得.
	/// </summary>
	/// <param name="id"> スタンプID.</param>
	public static string StampAtlasKeyName (int id)
	{
		string text = id.ToString ();
		if (text.Length < 3)
		{
			return "0";
		}
		// The last two digits are dropped to give the atlas key, so 1203 gives 12; ids below 100
		// give 0.
		return text.Remove (text.Length - 2);
	}
	
    /// <summary>
    /// アトラス名取得.
    /// </summary>
    /// <param name="id">スタンプID</param>
    public static string StampAtlasName     (int id)
	{
		return CustomString.Formats ("stamp_{0}",StampAtlasKeyName(id));
	}

	/// <summary>
	/// アトラスを返す.
	/// </summary>
	public static INGUIAtlas  StampAtlas     (int id)
	{
		// Ids of 0 or below have no atlas and return null before any load is tried.
		if (id <= 0)
		{
			return null;
		}
		return GameCore.instance.CreateUIAtlas(StampAtlasName(id), false);
	}

	public static INGUIAtlas  StampAtlasLoad (int id)
	{
		if (id <= 0)
		{
			return null;
		}
        // Unlike StampAtlas, the id is used as the atlas suffix without dropping any digits.
        return GameCore.instance.CreateUIAtlas(CustomString.Formats("stamp_{0}", id), false);
	}

	/// <summary>
	/// チュートリアル用 スタンプ画像
	/// </summary>
	/// <param name="name"> アトラス名. </param>
	public static INGUIAtlas  StampAtlas     (string name)
	{
        // The tutorial path passes true as the second flag, unlike the id-based loaders.
        return GameCore.instance.CreateUIAtlas (name, true);
	}
}
