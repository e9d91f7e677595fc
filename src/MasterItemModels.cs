/*
 * Gives item master data one shared instance of its base store, created the first time Instance is
 * read.
 */
using UnityEngine;

/// <summary>
/// アイテムマスターデータ
/// </summary>
public class MasterItemModels : BaseModelDics< MasterItemModel >
{
	protected MasterItemModels()
	{
	}
	public static MasterItemModels Instance
	{
		get{
			if( instance == null )
			{
				instance = new MasterItemModels();
			}
			return instance;
		}
	}
	protected static MasterItemModels instance = null;






}
