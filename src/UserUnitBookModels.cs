/*
 * Keeps the user's unit book entries and merges server updates into them as a coroutine; HaveCount
 * counts entries that are active and obtained.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserUnitBookModels : BaseModels<UserUnitBookModel>
{
	protected static UserUnitBookModels instance = null;

    protected UserUnitBookModels ()
    {
    }

	public static UserUnitBookModels Instance
	{
	    get 
		{
			if (instance == null) 
			{
				instance = new UserUnitBookModels();
			}
			return instance;
		}
	}

	public override IEnumerator Replace (object jsonString)
	{
		if (jsonString == null)
			yield break;

		JsonObject json = new JsonObject (jsonString);
		if (json == null)
			yield break;

		List<object> list = json.GetList ();
		if (CustomList.IsEmpty (list)) 
			yield break;

		int count = list.Count;
		for (int i = 0; i < count;  i ++) 
		{
			if (list [i] == null)
				continue;

			UserUnitBookModel data = new UserUnitBookModel (list [i]);

			int index = this.list.FindIndex (x => x.id == data.id);
			UserUnitBookModel now = null;
			if (index != -1)
				now = this.list [index];

			// Status 0 deletes the matching entry; when there is none, Remove gets null and
			// changes nothing.
			if (data.status == 0) 
			{
				this.list.Remove (now);
			}
			else
			{
				if (now == null) 
				{
					this.list.Add (data);
				}
				else 
				{
					// An existing id is replaced in place, so it keeps its position in the list.
					this.list [index] = data;
				}
				// Yields one frame after each add or replace, but not after a removal.
				yield return null;
			}
		}
	}

	public int HaveCount()
	{
		int ret = 0;
		foreach (UserUnitBookModel item in list) 
		{
			if (item != null && item.status == 1 && item.getFlg > 0)
				ret ++;
		}
		return ret;
	}
}
