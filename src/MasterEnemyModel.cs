/*
 * Holds one enemy row read from JSON. SetData fills the fields and turns drop_data into a reward
 * list. addSkills resolves the comma-separated skill ids through MasterSkillModels on first use
 * and caches the result. Every add* getter adds GameCalc.UnitPlusParam with unitPlus fixed at 0,
 * and name is always empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterEnemyModel : BaseUnitModel
{
	// Get
	private int							_id;
	private int 						_masterUnitId;
	private int							_lv;
	private int							_addHp;
	private int							_addAtk;
	private int							_addDef;
	private int							_addSpd;
	private int							_addMat;
	private int							_addMdf;
	private string 						_addSkills;
	private List<GameRewardModel>		_dropData;

	// キャッシュ
	private List<MasterSkillModel> _addSkillList;

	public MasterEnemyModel(object jsonString)
	{
		SetData(jsonString);
	}
	public MasterEnemyModel()
	{
	}

	public override void SetData (object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);
		_id							= json.GetInt("id");
		_masterUnitId				= json.GetInt("master_unit_id");
		_lv							= json.GetInt("level");
		_addHp						= json.GetInt("add_hp");
		_addAtk						= json.GetInt("add_atk");
		_addDef						= json.GetInt("add_def");
		_addSpd						= json.GetInt("add_spd");
		_addMat						= json.GetInt("add_mat");
		_addMdf						= json.GetInt("add_mdf");
		_addSkills					= json.GetString("add_skills");

		var dropData				= json.GetString("drop_data");
		// An empty drop_data still produces an empty list, so dropItemList is never null once
		// SetData has run.
		if (!CustomString.IsNullOrEmpty(dropData))
		{
			_dropData	= GameRewardModel.TraceRewardData2RewardList(dropData);
		}
		else
		{
			_dropData = new List<GameRewardModel>();
		}

		jsonObject = new JsonObject(null);
	}

	public override List<MasterSkillModel> addSkills
	{
		get {
			// The first call parses _addSkills and then empties it, so the cached list becomes the
			// only copy. Example: "12,,34" yields skills 12 and 34 when both ids resolve.
			if ( _addSkillList == null ) {
				var list = new List<MasterSkillModel>();

				// A malformed entry makes int.Parse throw; empty entries and ids that no longer
				// resolve to a skill are skipped silently.
				var skillIds = _addSkills.Split(',');
				foreach ( var d in skillIds )
				{
					if ( string.IsNullOrEmpty(d) ) {
						continue;
					}
					var skill = MasterSkillModels.Instance.FindId(int.Parse(d));
					if ( skill != null ) {
						list.Add( skill );
					}
				}

				_addSkillList = list;
				_addSkills    = string.Empty;
			}
			return _addSkillList;
		}
	}

	// override
	protected override int unitPlus
	{
		// Enemies get a plus value of 0, which every add* getter below passes to
		// GameCalc.UnitPlusParam along with the base stat.
		get { return 0; }
	}

	//********************************
	// Get/Set.
	//********************************
	public override int id{
		get { return _id; }
	}

	public override int masterUnitId {
		get { return _masterUnitId; }
	}

	public override string name {
		// The setter discards every assignment, so name always reads as empty.
		get { return string.Empty; }
		set {}
	}

	public override int addHp {
		get {
			return _addHp + GameCalc.UnitPlusParam (hp, unitPlus);
		}
	}

	public override int addMp {
		get {
			return 0;
		}
	}

	public override int addAtk {
		get {
			return _addAtk + GameCalc.UnitPlusParam (atk, unitPlus);
		}
	}

	public override int addDef {
		get {
			return _addDef + GameCalc.UnitPlusParam (def, unitPlus);
		}
	}

	public override int addSpd {
		get {
			return _addSpd + GameCalc.UnitPlusParam (spd, unitPlus);
		}
	}

	public override int addMat {
		get {
			return _addMat + GameCalc.UnitPlusParam (mat, unitPlus);
		}
	}

	public override int addMdf {
		get {
			return _addMdf + GameCalc.UnitPlusParam (mdf, unitPlus);
		}
	}

	public override int lv {
		get { return _lv; }
	}

	public List<GameRewardModel> dropItemList
	{
		get { return _dropData; }
	}
}
