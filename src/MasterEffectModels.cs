/// <summary>
/// Lazily created single instance of the effect master collection. AllClear empties the inherited
/// dictionary and list together.
/// </summary>
public class MasterEffectModels : BaseModelDics<MasterEffectModel>
{
	protected MasterEffectModels() { }

	protected static MasterEffectModels instance = null;
	public static MasterEffectModels Instance
	{
		get 
		{
			if (instance == null) 
			{
				instance = new MasterEffectModels ();
			}
			
			return instance;
		}
	}

	public void AllClear()
	{
		dic.Clear ();
		list.Clear ();
	}
}
