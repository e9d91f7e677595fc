/*
 * Keeps the user's titles and rebuilds a lookup keyed by mastetTitleId after each replace or set;
 * ToDictionary throws if two titles share that key.
 */
using System.Linq;
using UnityEngine;

public class UserTitleModels : BaseModelDics<UserTitleModel>
{
	protected static UserTitleModels instance = null;

    protected UserTitleModels ()
    {
    }

	public static UserTitleModels Instance
	{
	    get 
		{
			if (instance == null) 
			{
				instance = new UserTitleModels();
			}
			return instance;
		}
	}

	protected override void ModelReplaceEnd()
	{
		dic = list.ToDictionary (x => x.mastetTitleId, x => x);
	}

	protected override void ModelSetEnd()
	{
		dic = list.ToDictionary (x => x.mastetTitleId, x => x);
	}
}
