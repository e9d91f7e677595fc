/*
 * Holds one row of per-level master data parsed from JSON by SetData: an int experience
 * requirement plus eight counts and limits narrowed to ushort, exposed through read-only
 * properties. Construct it with the JSON object, or construct it empty and call SetData later.
 */
using UnityEngine;

public class MasterLevelModel : BaseModel
{
	private int _needExp;
	private ushort _level;
	private ushort _friendCount;
	private ushort _itemCount;
	private ushort _unitCount;
	private ushort _ap;
	private ushort _cpHealCount;
	private ushort _overflowAp;
	private ushort _equipCost;

	public MasterLevelModel(object jsonString)
	{
		SetData(jsonString);
	}

	public MasterLevelModel()
	{
	}

	public override void SetData(object jsonString)
	{
		JsonObject data = new JsonObject(jsonString);
		// Each ushort cast keeps only the low 16 bits of the parsed int, so a value outside
		// 0..65535 wraps; for example 70000 becomes 4464. needExp alone stays a full int.
		this._level = (ushort)data.GetInt("level");
		this._needExp = data.GetInt("need_exp");
		this._friendCount = (ushort)data.GetInt("friend_count");
		this._itemCount = (ushort)data.GetInt("item_count");
		this._unitCount = (ushort)data.GetInt("unit_count");
		this._ap = (ushort)data.GetInt("ap");
		this._cpHealCount = (ushort)data.GetInt("cp_heal_count");
		this._overflowAp = (ushort)data.GetInt("overflow_ap");
		this._equipCost = (ushort)data.GetInt("equip_cost");
	}

	public ushort level
	{
		get { return _level; }
	}

	public int needExp
	{
		get { return _needExp; }
	}

	public ushort friendCount
	{
		get { return _friendCount; }
	}

	public ushort itemCount
	{
		get { return _itemCount; }
	}

	public ushort unitCount
	{
		get { return _unitCount; }
	}

	public ushort ap
	{
		get { return _ap; }
	}

	public ushort cpHealCount
	{
		get { return _cpHealCount; }
	}

	public bool isCpHealCountInfinity
	{
		// The field is unsigned, so this is true exactly when the count is 0, and a count of 0 is
		// read as unlimited.
		get { return this.cpHealCount <= 0; }
	}

	public ushort overflowAp
	{
		get { return _overflowAp; }
	}

	public ushort equipCost
	{
		get { return _equipCost; }
	}
}
