/// <summary>
/// Lazily created singleton holding question category models, with all list behavior coming from
/// BaseModels and nothing added here.
/// </summary>
public class MasterQuestionCategoryModels : BaseModels<MasterQuestionCategoryModel>
{
	protected static MasterQuestionCategoryModels instance = null;

	protected MasterQuestionCategoryModels(){}
	public static MasterQuestionCategoryModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MasterQuestionCategoryModels();
			}
			return instance;
		}
	}
}
