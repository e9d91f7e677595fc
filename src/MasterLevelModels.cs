/*
 * Player level master data in a singleton list, looked up by level for status and experience
 * needed.
 */
using UnityEngine;

/// <summary>
/// プレイヤーレベルマスターデータ
/// </summary>
public class MasterLevelModels : BaseModels< MasterLevelModel >
{
	protected MasterLevelModels()
	{
	}
	public static MasterLevelModels Instance
	{
		get{
			if( instance == null )
			{
				instance = new MasterLevelModels();
			}
			return instance;
		}
	}

	public MasterLevelModel GetNowLevelStatus( int level )
	{
		return list.Find (delegate(MasterLevelModel x) {
			return x.level == level;
		});
	}

	public int GetNeedExp( int level )
	{
		// Reads the next level's entry, so level 3 returns level 4's needExp; 0 when absent.
		MasterLevelModel start = GetNowLevelStatus( level + 1 );
		return start == null ? 0 : start.needExp;
	}
	protected static MasterLevelModels instance = null;
}
