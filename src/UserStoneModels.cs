/*
 * Holds the user's stone models in one shared instance, created on first access.
 */
using UnityEngine;

public class UserStoneModels : BaseModels<UserStoneModel>
{
	protected static UserStoneModels instance = null;

	protected UserStoneModels ()
	{}

	public static UserStoneModels Instance
	{
		get 
		{
			if (instance == null) 
			{
				instance = new UserStoneModels();
			}
			return instance;
		}
	}
}
