/*
 * Shop item master data as a lazily created singleton list, with a clear method and a replace-wait
 * check.
 */
using UnityEngine;

/// <summary>
/// ショップアイテムマスターデータ
/// </summary>
public class MasterItemShopModels : BaseModels< MasterItemShopModel >
{
	protected MasterItemShopModels()
	{
	}
	public static MasterItemShopModels Instance
	{
		get{
			if( instance == null )
			{
				instance = new MasterItemShopModels();
			}
			return instance;
		}
	}

	/// <summary>
	/// True only for multiples of 5, including 0.
	/// </summary>
	protected override bool IsReplaceWait (int count)
	{
		return count % 5 == 0;
	}

	public void AllClear()
	{
		list.Clear();
	}
	protected static MasterItemShopModels instance = null;
}
