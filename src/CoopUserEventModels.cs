/// <summary>
/// Reports whether the user has cleared, or MVP-cleared, a cooperative event, using one shared
/// instance created on first access. Both checks look up the stored record whose event id matches
/// and return false when no such record exists.
/// </summary>
public class CoopUserEventModels : BaseModels<CoopUserEventModel>
{
	protected CoopUserEventModels()
	{
	}

	public static CoopUserEventModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new CoopUserEventModels();
			}
			return instance;
		}
	}

	public bool IsClear(int id)
	{
		CoopUserEventModel coopUserEventModel = this.Find((CoopUserEventModel x) => x.coopMasterEventId == id);
		return coopUserEventModel != null && coopUserEventModel.isClear;
	}

	public bool IsMvpClear(int id)
	{
		CoopUserEventModel coopUserEventModel = this.Find((CoopUserEventModel x) => x.coopMasterEventId == id);
		return coopUserEventModel != null && coopUserEventModel.isMvpClear;
	}

	protected static CoopUserEventModels instance = null;
}
