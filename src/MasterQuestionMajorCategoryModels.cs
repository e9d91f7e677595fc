/// <summary>
/// Provides one lazily created shared instance of the question major category model list and adds
/// no lookups of its own.
/// </summary>
public class MasterQuestionMajorCategoryModels : BaseModels<MasterQuestionMajorCategoryModel>
{
	protected static MasterQuestionMajorCategoryModels instance = null;

	protected MasterQuestionMajorCategoryModels(){}
	public static MasterQuestionMajorCategoryModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MasterQuestionMajorCategoryModels();
			}
			return instance;
		}
	}
}
