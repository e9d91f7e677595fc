/*
 * Keeps payment bonus tiers in a lazily created singleton and re-sorts them by totalPayStone,
 * highest first, whenever the list is replaced or set. FindPaymentBonus picks a tier whose
 * threshold the given total reaches and falls back to a blank default model, while
 * GetMaxPaymentBonus takes the first, highest tier.
 */
using System;

public class MasterPaymentBonusModels : BaseModels<MasterPaymentBonusModel>
{
	protected static MasterPaymentBonusModels instance = null;

	private MasterPaymentBonusModel defaultPaymentBonus = new MasterPaymentBonusModel();

	protected MasterPaymentBonusModels(){}
	public static MasterPaymentBonusModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MasterPaymentBonusModels();
			}
			return instance;
		}
	}


	protected override void ModelReplaceEnd ()
	{
		base.ModelReplaceEnd ();
		// The subtraction compare puts larger thresholds first, so a tier at 500 sorts before one
		// at 100.
		list.Sort(delegate(MasterPaymentBonusModel x, MasterPaymentBonusModel y) {return y.totalPayStone - x.totalPayStone;});
	}

	protected override void ModelSetEnd ()
	{
		base.ModelSetEnd ();
		list.Sort(delegate(MasterPaymentBonusModel x, MasterPaymentBonusModel y) {return y.totalPayStone - x.totalPayStone;});
	}

	public MasterPaymentBonusModel FindPaymentBonus(int totalPayment)
	{
		MasterPaymentBonusModel result = Find(x => x.totalPayStone <= totalPayment);
		if (result == null)
		{
			result = defaultPaymentBonus;
		}
		return result;
	}

	public MasterPaymentBonusModel GetMaxPaymentBonus
	{
		get
		{
			if (CustomList.IsEmpty(list))
			{
				return defaultPaymentBonus;
			}
			return list[0];
		}
	}
}
