/*
 * Holds a general skill master row read from JSON and exposes it through the BaseSkillModel
 * overrides, plus the consume and cut-in values of this row. The classification getters build on
 * each other: isPassive checks the inherited EquipEffect, isHeal, isAttack and isBreath ask the
 * inherited BattleEffect, and isOther and isEnableSkillExtend are derived from those results. Most
 * of these getters are virtual, so subclasses can replace the rules.
 */
using UnityEngine;

/// <summary>
/// 汎用的なスキルのモデルクラス.
/// </summary>
public class MasterSkillModel : BaseSkillModel
{
	protected int    _id             = 0;
	protected string _name           = null;
	protected string _detail         = null;
	protected int    _value          = 0;
	protected int    _value2         = 0;
	protected int    _elemnt         = 0;
	protected int    _battleEffectId = 0;
	protected int    _equipEffectId  = 0;
	// マスタ上のスキル固有変数
	private   int    _counsume       = 0;
	private   int    _cutinType      = 0;

    /// <summary>
    /// 中身(json)からデータを再構築.
    /// </summary>
    public MasterSkillModel(object jsonString)
    {
        SetData(jsonString);
    }

    /// <summary>
    /// 空のコンストラクタ.
    /// </summary>
    public MasterSkillModel() { }

	/// <summary>
	/// 再設定.
	/// </summary>
	public override void SetData(object jsonString)
	{
		JsonObject jsonObject = new JsonObject(jsonString);

		_id              = jsonObject.GetInt("id");
		_name            = jsonObject.GetString("name");
		_detail          = jsonObject.GetString("detail");
		_value           = jsonObject.GetInt("value");
		_value2          = jsonObject.GetInt("value2");
		_elemnt          = jsonObject.GetInt("element");
		_battleEffectId  = jsonObject.GetInt("battle_effect_id");
		_equipEffectId   = jsonObject.GetInt("equip_effect_id");
		_counsume        = jsonObject.GetInt("consume");
		_cutinType       = jsonObject.GetInt("cut_in_type");
	}

	/// <summary>
	/// ゲッタ.
	/// </summary>
	public override int    id              { get { return _id; } }
	public override string name            { get { return _name; } }
	public override string detail          { get { return _detail; } }
	public override string displayName     { get { return _name; } }
	public override int    value           { get { return _value; } }
	public override int    value2          { get { return _value2; } }
	public override int    element         { get { return _elemnt; } }
	public override int    battleEffectId  { get { return _battleEffectId; } }
	public override int    equipEffectId   { get { return _equipEffectId; } }
	public int    consume         { get { return _counsume; } }
	public int    cutInType       { get { return _cutinType; } }

	/// <summary>
	/// cut_in_type: 1 the full special cut-in, 2 the short one.
	/// </summary>
	public enum SkillCutinType
	{
		SPECIAL = 1,
		NORMAL = 2,
	}

	// 消費ターンゲッタ
	public int    ConsumeTurn     { get{
							// The turn count is consume divided by 100 with the remainder dropped:
							// 250 gives 2 and 99 gives 0, while zero or negative values return 0
							// directly.
							if(consume <= 0){
								return 0;
							}
							return consume / 100;
   						}}
   	/// <summary>
   	/// スペシャルスキル判定ゲッタ.
   	/// </summary>
	public bool isSpSkill                 { get { return (consume > 0); } }
	/// <summary>
	/// パッシブ判定ゲッタ.
	/// </summary>
	public virtual bool isPassive         { get { return (EquipEffect == null) ? false : (EquipEffect.mode == 3); } }
	/// <summary>
	/// 回復判定ゲッタ.
	/// </summary>
	public virtual bool isHeal            { get { return (BattleEffect != null) ? BattleEffect.IsHeal() : false; } }
	/// <summary>
	/// 攻撃判定ゲッタ.
	/// </summary>
	public virtual bool isAttack          { get { return (BattleEffect != null) ? BattleEffect.IsAttack() : false; } }

	public virtual bool isBreath          { get { return (BattleEffect != null) ? BattleEffect.IsBreath() : false; } }

	/// <summary>
	/// isBreath is not part of this check, so a skill that none of heal, revive or attack report
	/// counts as other.
	/// </summary>
	public virtual bool isOther           { get { return ((isHeal == false) && (IsRevive == false) && (isAttack == false)); } }

	/// <summary>
	/// 追加効果可能かゲッタ.
	/// </summary>
	public virtual bool isEnableSkillExtend
	{
		get
		{
			// Only passive skills are excluded, so a skill with no equip effect, for which
			// isPassive is false, can be extended.
			return !isPassive;
		}
	}
}
