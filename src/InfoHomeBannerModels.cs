/*
 * Returns the open home banners for one place type, sorted by ascending priority. Type 101 is
 * handled separately and selects open place-type-1 banners that are dungeon banners.
 */
using System.Collections.Generic;

/// <summary>
/// ホームバナーリストモデル.
/// </summary>
public class InfoHomeBannerModels : BaseModels<InfoHomeBannerModel>
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	protected InfoHomeBannerModels() {}
	
	
	/// <summary>
	/// インスタンス.
	/// </summary>
	protected static InfoHomeBannerModels instance = null;
	public static InfoHomeBannerModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new InfoHomeBannerModels();
			}
			return instance;
		}
	}
	
	
	/// <summary>
	/// 開催中のバナー.
	/// </summary>
	public List<InfoHomeBannerModel> Opens(int type = 1)
	{
        // 101 is never compared with placeType; it narrows the type-1 set to entries whose
        // IsDungeon is true.
        if (type == 101)
        {
            List<InfoHomeBannerModel> list = FindAll(x => x.IsOpen && x.placeType == 1 && x.IsDungeon);
            if (!CustomList.IsEmpty(list))
            {
                // Subtracting y from x sorts in ascending order, so priorities 3, 1 and 2 become
                // 1, 2 and 3. The empty check only skips the sort.
                list.Sort((x, y) => x.priority - y.priority);
            }
            return list;
        }
        else
        {
            List<InfoHomeBannerModel> list = FindAll(x => x.IsOpen && x.placeType == type);
            if (!CustomList.IsEmpty(list))
            {
                list.Sort((x, y) => x.priority - y.priority);
            }
            return list;
        }
	}
}
