/*
 * Keeps gacha goods records in one shared instance, created on first access, and collects their
 * rewards.
 */
using System.Collections.Generic;

public class GachaGoodsModels : BaseModels<GachaGoodsModel>
{
	protected GachaGoodsModels()
	{
	}

	public static GachaGoodsModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GachaGoodsModels();
			}
			return instance;
		}
	}

	public void Clear()
	{
		this.List().Clear();
	}

	public List<GameRewardModel> GetList()
	{
		List<GameRewardModel> list = new List<GameRewardModel>();
		// Entries without a reward are skipped, so the returned list can be shorter than the
		// stored records, or empty.
		foreach (GachaGoodsModel gachaGoodsModel in this.List())
		{
			if (gachaGoodsModel.Reward != null)
			{
				list.Add(gachaGoodsModel.Reward);
			}
		}
		return list;
	}

	protected static GachaGoodsModels instance = null;
}
