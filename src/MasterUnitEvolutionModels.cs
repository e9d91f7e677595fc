/*
 * Answers evolution questions for a unit from master evolution entries keyed by masterUnitId. It
 * checks whether the user holds enough items to evolve, and finds the unit at the end of the chain
 * reached through evolutionUnitId links.
 */
using UnityEngine;

public class MasterUnitEvolutionModels : BaseModels<MasterUnitEvolutionModel>
{
	public static MasterUnitEvolutionModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MasterUnitEvolutionModels();
			}
			return instance;
		}
	}
	protected static MasterUnitEvolutionModels instance = null;

	protected MasterUnitEvolutionModels() { }

	/// <summary>
	/// Returns false when the unit has no evolution entry. Otherwise it returns true only if the
	/// user meets every enabled item requirement, and disabled requirements are ignored.
	/// </summary>
	public bool CheckEvol(int masterUnitId)
	{
		MasterUnitEvolutionModel model = Find(x => x.masterUnitId == masterUnitId );
		if (model == null)
		{
			return false;
		}
		foreach (var item in model.ItemDataList)
		{
			if (item.isEnable)
			{
				if (UserItemModels.Instance.GetItemsCount(item.itemId) < item.itemCount)
				{
					return false;
				}
			}
		}
		return true;
	}
	
	private MasterUnitEvolutionModel NextEvolution(int masterUnitId)
	{
		return MasterUnitEvolutionModels.Instance.Find(x => x.masterUnitId == masterUnitId );
	}

	public MasterUnitModel MaxEvolution(int masterUnitId)
	{
		MasterUnitEvolutionModel temp = NextEvolution(masterUnitId);
		MasterUnitEvolutionModel ret = temp;
		if (temp != null)
		{
			// An entry that evolves into itself is logged and not followed, so its own
			// EvolutionUnit is returned.
			if (masterUnitId != temp.evolutionUnitId) 
			{
				// Follows at most five more links; e.g. A→B→C with no entry for C stops at B's
				// entry and returns unit C.
				for (int i = 0; i < 5; i++)
				{
					ret = NextEvolution(temp.evolutionUnitId);
					if (ret == null) { break; }
					temp = ret;
				}
			}
			else
			{
				UnityEngine.Debug.Log(CustomString.Formats("進化先も同じ{0}", masterUnitId ));
			}

		}

		// Reached only when the starting unit has no evolution entry.
		if (temp == null)
		{
			return null;
		}

		return temp.EvolutionUnit;
	}
   
}
