/*
 * Keeps the user's units, with lookups for the selected unit, the units owned by the current user,
 * the count for each master unit id and the total sell value of a set of ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserUnitModels : BaseModelDics<UserUnitModel>
{
	protected static UserUnitModels instance = null;

    protected UserUnitModels ()
    {
    }

	public static UserUnitModels Instance
	{
	    get 
		{
			if (instance == null) 
			{
				instance = new UserUnitModels();
			}
			return instance;
		}
	}

	protected override bool IsReplaceWait (int count)
	{
		// True when the count is a multiple of three, for example 3, 6 and 9.
		return count % 3 == 0;
	}

	public UserUnitModel GetSelect()
	{
		return UserUnitModel.FindId (GameValue.selectUserUnitId);
	}

	public List<UserUnitModel> GetAllUnits()
	{
		return list == null ? new List<UserUnitModel> () : FindAll (x => x.userId == UserModel.myUser.userId);
	}

	public int GetHaveCount(int id)
	{
		return FindAll (x => x.masterUnitId == id).Count;
	}

	public int CalcSellTotalGold(List<int> list)
	{
		int gold = 0;
		foreach (int insId in list) 
		{
			UserUnitModel unit = UserUnitModel.FindId (insId);
			// Ids with no matching unit add nothing to the total.
			if (unit != null)
				gold += unit.Sell;
		}
		return gold;
	}
}
