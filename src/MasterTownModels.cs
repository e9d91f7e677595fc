/*
 * Serves master town entries for one type, grouped by need type 1, 2 and 3. GetShops merges each
 * group's open entries with the one entry next to open. Compose items are looked up per town id
 * through MasterComposeItemModels. The store is created on its first access.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// <see cref="MasterTownModel"/> の依存関係管理を行います
/// </summary>
public class MasterTownModels : BaseModels<MasterTownModel>
{
	/************************************************************************/
	/* プロパティ                                                           */
	/************************************************************************/
	/// <summary>
	/// インスタンスを返します
	/// </summary>
	public static MasterTownModels Instance
	{
		get
		{
			// Created on first access, and later calls return that same object.
			if (instance == null)
			{
				instance = new MasterTownModels();
			}
			return instance;
		}
	}
	protected static MasterTownModels instance = null;

	protected MasterTownModels() { }

    public List<MasterTownModel> GetShops(int type)
    {
        // The list is built as open(1), next(1), open(2), next(2), open(3), next(3), and a missing
        // next entry is skipped.
        List<MasterTownModel> result = GetOpenList(type, 1);
        MasterTownModel next = GetOpenNext(type, 1);
        if (next != null)
        {
            result.Add(next);
        }
        result.AddRange(GetOpenList(type, 2));
        next = GetOpenNext(type, 2);
        if (next != null)
        {
            result.Add(next);
        }
        result.AddRange(GetOpenList(type, 3));
        next = GetOpenNext(type, 3);
        if (next != null)
        {
            result.Add(next);
        }
        // Reversing puts need type 3 first, with its next-to-open entry at the very front; e.g.
        // [a1, n1, a2, a3] becomes [a3, a2, n1, a1].
        result.Reverse();
        return result;
    }

    public List<MasterTownModel> GetOpenList(int type, int needType)
    {
        return FindAll(x => x.type == type && x.needType == needType && x.IsOpen);
    }

    public MasterTownModel GetOpenNext(int type, int needType)
    {
        // Only one entry per need type comes back, even if several are flagged IsNextOpen.
        return Find(x => x.type == type && x.needType == needType && x.IsNextOpen);
    }

    public List<MasterComposeItemModel> GetSelectMasterComposeItemList(int id)
    {
        return MasterComposeItemModels.Instance.FindAll(x => x.masterTownId == id);
    }
}
