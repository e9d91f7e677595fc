/*
 * Holds one row of unit level master data parsed from JSON, keyed by level and rare (both narrowed
 * to ushort), with the experience requirement kept as int.
 */
using UnityEngine;

public class MasterLevelUnitModel : BaseModel
{
	private ushort _level;
	private ushort _rare;
	private int _needExp;

	public MasterLevelUnitModel(object jsonString)
	{
		SetData(jsonString);
	}

	public MasterLevelUnitModel()
	{
	}

	public override void SetData(object jsonString)
	{
		JsonObject data = new JsonObject(jsonString);
		this._level = (ushort)data.GetInt("level");
		this._rare = (ushort)data.GetInt("rare");
		this._needExp = data.GetInt("need_exp");
	}

	public ushort level
	{
		get { return _level; }
	}

	public ushort rare
	{
		get { return _rare; }
	}

	public int needExp
	{
		get { return _needExp; }
	}
}
