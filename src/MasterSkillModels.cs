/// <summary>
/// Lazily created singleton of skill models, built on BaseModelDics with no members of its own.
/// </summary>
public class MasterSkillModels : BaseModelDics<MasterSkillModel>
{
	protected static MasterSkillModels instance = null;

	protected MasterSkillModels(){}
	public static MasterSkillModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MasterSkillModels();
			}
			return instance;
		}
	}
}
