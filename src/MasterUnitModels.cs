/*
 * Holds master unit records in a BaseModelDics store, reached through one lazily created shared
 * instance.
 */
using UnityEngine;

public class MasterUnitModels : BaseModelDics<MasterUnitModel>
{
	public static MasterUnitModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MasterUnitModels();
			}
			return instance;
		}
	}
	protected static MasterUnitModels instance = null;

	protected MasterUnitModels() { }
 
}
