/// <summary>
/// Lazily created singleton list of question template models, whose AllClear empties the list in
/// place without replacing the shared instance.
/// </summary>
public class MasterQuestionTemplateModels : BaseModels<MasterQuestionTemplateModel>
{
	protected static MasterQuestionTemplateModels instance = null;

	protected MasterQuestionTemplateModels(){}
	public static MasterQuestionTemplateModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MasterQuestionTemplateModels();
			}
			return instance;
		}
	}


	public void AllClear()
	{
		list.Clear();
	}
}
