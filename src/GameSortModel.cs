using System.Collections.Generic;

/// <summary>
/// One entry of a sorted unit or book list: the user unit id (id), its master unit (masterId)
/// and the values it is sorted on, most significant first.
/// </summary>
public class GameSortModel
{
	public int id;
	public int masterId;
	public List<int> subValues = new List<int>();

	public void AddSubValue(int value)
	{
		subValues.Add(value);
	}

	public MasterUnitModel MasterUnit
	{
		get { return MasterUnitModels.Instance.FindId(masterId); }
	}

	public UserUnitModel UserUnit
	{
		get { return UserUnitModels.Instance.FindId(id); }
	}
}
