/*
 * Holds effect status master data in a lazily created singleton and adds an index from master
 * effect id to its status entries. GetEffects reads that index first and falls back to a FindAll
 * scan for ids it lacks.
 */
using System.Collections.Generic;

public class MasterEffectStatusModels : BaseModelDics<MasterEffectStatusModel>
{
	protected MasterEffectStatusModels() { }
	public Dictionary<int,List<MasterEffectStatusModel>> dictEffectId = new Dictionary<int, List<MasterEffectStatusModel>>();

	protected static MasterEffectStatusModels instance = null;
	public static MasterEffectStatusModels Instance
	{
		get 
		{
			if (instance == null) 
			{
				instance = new MasterEffectStatusModels ();
			}
			
			return instance;
		}
	}


	protected override void ModelSetEnd ()
	{
		// The id index is emptied before the base handling runs.
		dictEffectId.Clear ();
		base.ModelSetEnd ();
	}

	private void AddDictinaryEffectId(MasterEffectStatusModel status)
	{
		// Null entries are ignored; the first status for an id creates its list.
		if (status == null) return;
		int key = status.masterEffectId;
		List<MasterEffectStatusModel> models = null;
		if (dictEffectId.TryGetValue (key, out models))
		{
			models.Add (status);
		} 
		else
		{
			models = new List<MasterEffectStatusModel> ();
			models.Add (status);
			dictEffectId.Add (key, models);
		}
	}


	public List<MasterEffectStatusModel> GetEffects(int masterEffectId)
	{
		List<MasterEffectStatusModel> data = null;
		if (dictEffectId.TryGetValue (masterEffectId, out data))
		{
			return data;
		}

		// The fallback result is not cached, so each miss rescans the whole list.
		return FindAll (x => x.masterEffectId == masterEffectId);
	}

	public void AllClear()
	{
		// Clears the index as well, so GetEffects cannot return lists from earlier data.
		dictEffectId.Clear ();
		dic.Clear ();
		list.Clear ();
	}
}
