/*
 * Holds stone purchase items in a lazily created singleton. Shops returns a fresh list of the
 * items whose store code is not the empty string. Sellable items come first, then items are
 * ordered by priority from highest to lowest, and ties fall back to ascending id.
 */
using System.Collections.Generic;

public class MasterStoneModels : BaseModels<MasterStoneModel>
{
	protected static MasterStoneModels instance = null;

	protected MasterStoneModels(){}
	public static MasterStoneModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MasterStoneModels();
			}
			return instance;
		}
	}

	public List<MasterStoneModel> Shops
	{
		get
		{
			List<MasterStoneModel> ret = new List<MasterStoneModel>();
			ret = FindAll(x => x.storeCode != string.Empty);
			ret.Sort(delegate(MasterStoneModel x, MasterStoneModel y) 
			{
				if (x.CheckEnableSell != y.CheckEnableSell)
				{
					return x.CheckEnableSell ? -1 : 1;
				}
				int diff = y.priority - x.priority;
				if (diff == 0)
				{
					return x.id - y.id;
				}
				return diff;
			});
			return ret;
		}
	}

	public void AllClear()
	{
		list.Clear();
	}

}
