/*
 * Filters the unit campaign list for open entries whose own condition accepts a given dungeon or
 * arena event; the matching itself is left to each entry's CheckCondition overload. IsOpenDungoen
 * reduces the dungeon query to whether any entry matched. The list is reached through a shared
 * instance created on first access.
 */
using System.Collections.Generic;

/// <summary>
/// ユニットキャンペーンリストモデル.
/// </summary>
public class InfoCampaignUnitModels : BaseModels<InfoCampaignUnitModel>
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	protected InfoCampaignUnitModels() {}
	
	
	/// <summary>
	/// インスタンス.
	/// </summary>
	protected static InfoCampaignUnitModels instance = null;
	public static InfoCampaignUnitModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new InfoCampaignUnitModels();
			}
			return instance;
		}
	}
	

	/// <summary>
	/// 該当ダンジョンがオープン中かを返す.
	/// </summary>
	public bool IsOpenDungoen(MasterWorldModel dungeon)
	{
        List<InfoCampaignUnitModel> list = GetFindOpenDungoen(dungeon);
		return !CustomList.IsEmpty(list);
	}

	/// <summary>
	/// オープン中のキャンペーンを取得.
	/// </summary>
	public List<InfoCampaignUnitModel> GetFindOpenDungoen(MasterWorldModel dungeon)
	{
        // Both the open state and the entry's condition must hold, and the returned list may be
        // empty.
        List<InfoCampaignUnitModel> list = FindAll(x => x.IsOpen && x.CheckCondition(dungeon));
		return list;
	}

    /// <summary>
	/// オープン中のキャンペーンを取得.
	/// </summary>
	public List<InfoCampaignUnitModel> GetFindOpenArena(MasterArenaEventModel arenaEvent)
	{
        List<InfoCampaignUnitModel> list = FindAll(x => x.IsOpen && x.CheckCondition(arenaEvent));
		return list;
	}
}
