/*
 * Holds title models in a lazily created singleton built on BaseModelDics. FindTypeShow filters
 * titles by type and visibility. FindTitleName joins the names of a front and a back title,
 * skipping any id that FindId does not resolve, so a missing front id and a back title named X
 * give just X.
 */
using System.Collections.Generic;

public class MasterTitleModels : BaseModelDics<MasterTitleModel>
{
	protected static MasterTitleModels instance = null;

	protected MasterTitleModels(){}
	public static MasterTitleModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MasterTitleModels();
			}
			return instance;
		}
	}

	public List<MasterTitleModel> FindTypeShow(int type)
	{
		return list.FindAll(x => x.type == type && x.IsShow);
	}

	public string FindTitleName(int frontId, int backId)
	{
		MasterTitleModel front = FindId(frontId);
		MasterTitleModel back = FindId(backId);
		string name = string.Empty;
		if (front != null)
		{
			name += front.name;
		}
		if (back != null)
		{
			name += back.name;
		}
		return name;
	}
}
