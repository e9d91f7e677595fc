/*
 * Exposes one unit's stats, skills and level data, reading raw values from the inherited
 * jsonObject and resolving the rest through master-data lookups keyed by master_unit_id. Base
 * stats per level come from GameCalc.UnitParam with the master unit's values; each is computed on
 * first read and then reused through the paired flag and value fields. Plus-value bonuses apply
 * GameCalc.UnitPlusParam to those cached stats, and the add* totals add the per-unit add_* values
 * on top. The battleSkill* methods combine cached stats, plus bonuses and an effect list. Level
 * caps combine a rarity-based normal maximum with an extension driven by powerUpCount.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ベースユニットモデル
/// </summary>
public class BaseUnitModel : BaseJsonModel, InterfaceModel
{
    /// <summary>
    /// Each flag records that its matching cached stat below has been computed; nothing in this
    /// class sets a flag back to false, so a stat keeps its first computed value for the object's
    /// lifetime.
    /// </summary>
    private bool hp_;
    private bool mp_;
    private bool atk_;
    private bool def_;
    private bool spd_;
    private bool mat_;
    private bool mdf_;

    /// <summary>
    /// Results of the GetLv* methods at the lv read on first access; a value is meaningful only
    /// once its matching flag is true.
    /// </summary>
    private int _hp;
    private int _mp;
    private int _atk;
    private int _def;
    private int _spd;
    private int _mat;
    private int _mdf;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public BaseUnitModel()
    {
    }

    /// <summary>
    /// The base implementation always reports zero, which makes ExtendLv zero and maxLv equal to
    /// NormalLvMax unless a subclass overrides it.
    /// </summary>
    public virtual int powerUpCount
    {
        get { return 0; }
    }

    /// <summary>
    /// 名前
    /// </summary>
    public virtual string name
    {
        get { return jsonObject.GetString("name"); }
        set { jsonObject.SetString("name", value); }
    }

    /// <summary>
    /// ユーザーID
    /// </summary>
    public virtual int userId
    {
        get { return jsonObject.GetInt("user_id"); }
    }

    /// <summary>
    /// ユーザーユニットID
    /// </summary>
    public virtual int userUnitId
    {
        get { return jsonObject.GetInt("user_unit_id"); }
    }

    /// <summary>
    /// ユーザーユニットモデル
    /// </summary>
    public virtual UserUnitModel userUnit
    {
        get { return UserUnitModel.FindId(userUnitId); }
    }

    /// <summary>
    /// マスターユニットID
    /// </summary>
    public virtual int masterUnitId
    {
        get { return jsonObject.GetInt("master_unit_id"); }
    }

    /// <summary>
    /// マスターユニットモデル
    /// </summary>
    public virtual MasterUnitModel masterUnit
    {
        // Resolved from master data by master_unit_id on each access; rare, element, imageId, the
        // atlases and the skill lists all go through it.
        get { return MasterUnitModels.Instance.FindId(masterUnitId); }
    }

    /// <summary>
    /// 追加HP
    /// </summary>
    public virtual int addHp
    {
        // Sum of the stored add_hp value and the plus-value bonus; for example add_hp 20 and
        // addPlusHp 30 give 50.
        get { return addHpOnly + addPlusHp; }
    }

    /// <summary>
    /// 追加MP
    /// </summary>
    public virtual int addMp
    {
        // Both parts are fixed at zero in this class, so this total is zero.
        get { return addMpOnly + addPlusMp; }
    }

    /// <summary>
    /// 追加攻撃力
    /// </summary>
    public virtual int addAtk
    {
        get { return addAtkOnly + addPlusAtk; }
    }

    /// <summary>
    /// 追加防御力
    /// </summary>
    public virtual int addDef
    {
        get { return addDefOnly + addPlusDef; }
    }

    /// <summary>
    /// 追加速度
    /// </summary>
    public virtual int addSpd
    {
        get { return addSpdOnly + addPlusSpd; }
    }

    /// <summary>
    /// 追加魔力
    /// </summary>
    public virtual int addMat
    {
        get { return addMatOnly + addPlusMat; }
    }

    /// <summary>
    /// 追加魔法防御力
    /// </summary>
    public virtual int addMdf
    {
        get { return addMdfOnly + addPlusMdf; }
    }

    /// <summary>
    /// Public view of the clamped plus value, read through the overridable unitPlus.
    /// </summary>
    public int totalPlus { get { return unitPlus; } }

    protected virtual int unitPlus
    {
        get
        {
            int plus = jsonObject.GetInt("plus");
            // Only an upper clamp is applied: a stored plus of 15 with a maximum of 10 gives 10,
            // while values at or under the maximum pass through unchanged.
            if(plus > MasterDefineModel.GetMaxPlusValue()) { plus = MasterDefineModel.GetMaxPlusValue(); }
            return plus;
        }
    }

    /// <summary>
    /// スキルリスト
    /// </summary>
    public List<MasterSkillModel> validSkills
    {
        get
        {
            var tempList = new List<MasterSkillModel>();

            foreach(var skill in validDupSkills)
            {
               // Repeats of an already collected skill are dropped by List.Contains equality, but
               // passive skills are appended every time; for example [A, A, P, P] with P passive
               // yields [A, P, P].
               if (!tempList.Contains(skill) || skill.isPassive) { tempList.Add(skill); }
            }

            return tempList;
        }
    }

    /// <summary>
    /// スキルリスト
    /// </summary>
    public List<MasterSkillModel> validDupSkills
    {
        get
        {
            var list = new List<MasterSkillModel>();

            // When the JSON has unit_skills, each entry is converted to an int id and looked up in
            // master skill data, keeping duplicates and order; otherwise the master unit's battle
            // skill list is copied in.
            if (jsonObject.CheckKey("unit_skills"))
            {
                var temp = jsonObject.GetList("unit_skills");
                foreach (var skillId in temp)
                {
                    list.Add(MasterSkillModels.Instance.FindId(Convert.ToInt32(skillId)));
                }
            }
            else
            {
                list.AddRange(addSkills);
            }

            return list;
        }
    }

    public virtual List<MasterSkillModel> addSkills
    {
        get
        {
            // Returns what masterUnit.battleSkillList gives without copying it.
            List<MasterSkillModel> skillList = masterUnit.battleSkillList;
            return skillList;
        }
    }

    public List<MasterSkillModel> PassiveSkillList
    {
        get
        {
            // Copies the master passive list into a new list, so callers that add or remove
            // entries leave the master's list as it was.
            var skillList = new List<MasterSkillModel>(masterUnit.passiveSkillList);
            return skillList;
        }
    }

    /// <summary>
    /// HP
    /// </summary>
    public int hp
    {
        get
        {
            // The level-based stat is computed from the current lv only on the first read; every
            // later read returns the stored value, and the other six stats follow the same
            // pattern.
            if (hp_ == false)
            {
                hp_ = true;
                _hp = GetLvHp(lv);
            }
            return _hp;
        }
    }

    /// <summary>
    /// MP
    /// </summary>
    public int mp
    {
        get
        {
            if (mp_ == false)
            {
                mp_ = true;
                _mp = GetLvMp(lv);
            }
            return _mp;
        }
    }

    /// <summary>
    /// 攻撃力
    /// </summary>
    public int atk
    {
        get
        {
            if (atk_ == false)
            {
                atk_ = true;
                _atk = GetLvAtk(lv);
            }
            return _atk;
        }
    }

    /// <summary>
    /// 防御力
    /// </summary>
    public int def
    {
        get
        {
            if (def_ == false)
            {
                def_ = true;
                _def = GetLvDef(lv);
            }
            return _def;
        }
    }

    /// <summary>
    /// 速度
    /// </summary>
    public int spd
    {
        get
        {
            if (spd_ == false)
            {
                spd_ = true;
                _spd = GetLvSpd(lv);
            }
            return _spd;
        }
    }

    /// <summary>
    /// 魔力
    /// </summary>
    public int mat
    {
        get
        {
            if (mat_ == false)
            {
                mat_ = true;
                _mat = GetLvMat(lv);
            }
            return _mat;
        }
    }

    /// <summary>
    /// 魔法防御力
    /// </summary>
    public int mdf
    {
        get
        {
            if (mdf_ == false)
            {
                mdf_ = true;
                _mdf = GetLvMdf(lv);
            }
            return _mdf;
        }
    }

    public int battleSkillHp(List<MasterEffectStatusModel> list)
    {
        // A flat amount from one effect code plus a percentage, taken from a second code, of hp
        // plus its plus bonus, floored: flat 50 and percent 10 on hp 1000 with addPlusHp 100 give
        // 50 + floor(1100 × 0.10) = 160. The other six battleSkill methods follow the same shape
        // with their own stat and codes, and MP's plus bonus is always zero.
        return GetAddEffectValues(201, list) + UnityEngine.Mathf.FloorToInt((hp + addPlusHp) * (GetAddEffectValues(194, list) / 100.0f));
    }
    public int battleSkillMp(List<MasterEffectStatusModel> list)
    {
        return GetAddEffectValues(202, list) + UnityEngine.Mathf.FloorToInt((mp + addPlusMp) * (GetAddEffectValues(195, list) / 100.0f));
    }
    public int battleSkillAtk(List<MasterEffectStatusModel> list)
    {
        return GetAddEffectValues(203, list) + UnityEngine.Mathf.FloorToInt((atk + addPlusAtk) * (GetAddEffectValues(196, list) / 100.0f));
    }
    public int battleSkillDef(List<MasterEffectStatusModel> list)
    {
        return GetAddEffectValues(204, list) + UnityEngine.Mathf.FloorToInt((def + addPlusDef) * (GetAddEffectValues(197, list) / 100.0f));
    }
    public int battleSkillSpd(List<MasterEffectStatusModel> list)
    {
        return GetAddEffectValues(205, list) + UnityEngine.Mathf.FloorToInt((spd + addPlusSpd) * (GetAddEffectValues(198, list) / 100.0f));
    }
    public int battleSkillMat(List<MasterEffectStatusModel> list)
    {
        return GetAddEffectValues(206, list) + UnityEngine.Mathf.FloorToInt((mat + addPlusMat) * (GetAddEffectValues(199, list) / 100.0f));
    }
    public int battleSkillMdf(List<MasterEffectStatusModel> list)
    {
        return GetAddEffectValues(207, list) + UnityEngine.Mathf.FloorToInt((mdf + addPlusMdf) * (GetAddEffectValues(200, list) / 100.0f));
    }

    /// <summary>
    /// レベルHP　計算
    /// </summary>
    public int GetLvHp(int nowLv = 0)
    {
        // Delegates to GameCalc.UnitParam with this unit and the master base value; the stat
        // properties pass the current lv, while calling with the default argument passes 0.
        return GameCalc.UnitParam(this, masterUnit.hp, nowLv);
    }

    /// <summary>
    /// レベルMP　計算
    /// </summary>
    public int GetLvMp(int nowLv = 0)
    {
        return GameCalc.UnitParam(this, masterUnit.mp, nowLv);
    }

    /// <summary>
    /// レベル攻撃力　計算
    /// </summary>
    public int GetLvAtk(int nowLv = 0)
    {
        return GameCalc.UnitParam(this, masterUnit.atk, nowLv);
    }

    /// <summary>
    /// レベル防御力　計算
    /// </summary>
    public int GetLvDef(int nowLv = 0)
    {
        return GameCalc.UnitParam(this, masterUnit.def, nowLv);
    }

    /// <summary>
    /// レベル速度　計算
    /// </summary>
    public int GetLvSpd(int nowLv = 0)
    {
        return GameCalc.UnitParam(this, masterUnit.spd, nowLv);
    }

    /// <summary>
    /// レベル魔力　計算
    /// </summary>
    public int GetLvMat(int nowLv = 0)
    {
        return GameCalc.UnitParam(this, masterUnit.mat, nowLv);
    }

    /// <summary>
    /// レベル魔法防御力　計算
    /// </summary>
    public int GetLvMdf(int nowLv = 0)
    {
        return GameCalc.UnitParam(this, masterUnit.mdf, nowLv);
    }

    /// <summary>
    /// Among entries whose effect matches, the one with the larger magnitude wins: values 30, -50
    /// and 40 give -50. Because the comparison is strict, a tie keeps the earlier entry, and an
    /// empty list or no match gives 0.
    /// </summary>
    public int GetAddEffectValues(int effect, List<MasterEffectStatusModel> effectStatusList)
    {
        int maxValue = 0;

        if (!CustomList.IsEmpty(effectStatusList))
        {
            foreach (var value in effectStatusList)
            {
                if (value.effect != effect) { continue; }

                var newValue = value.value;
				//負の値（加重スキルのデバフ）だった場合、最大値は「符号を含まない絶対値」で判定する
                if (UnityEngine.Mathf.Abs(maxValue) < UnityEngine.Mathf.Abs(newValue)) { maxValue = newValue; }
            }
        }

        return maxValue;
    }

    /// <summary>
    /// 最大レベルか
    /// </summary>
    public bool IsMaxLv
    {
        // True once lv reaches the combined cap of NormalLvMax plus ExtendLv.
        get { return lv >= maxLv; }
    }

    /// <summary>
    /// 通常最大レベルか
    /// </summary>
    public bool IsMaxNormalLv
    {
        get { return lv >= NormalLvMax; }
    }

    /// <summary>
    /// 通常レベルの最大値
    /// </summary>
    public int NormalLvMax
    {
        // The normal level cap depends only on the master unit's rarity.
        get { return MasterDefineModel.GetUserUnitLevelMaxRare(rare); }
    }

    /// <summary>
    /// 拡張レベル
    /// </summary>
    public int ExtendLv
    {
        get
        {
            // Each power-up adds a fixed number of levels, capped at ExtendLvMax: with 5 levels
            // per power-up and a cap of 3 power-ups, a count of 2 gives 10 and a count of 4 gives
            // 15.
            int extendLv = powerUpCount * MasterDefineModel.GetPowerUpCountAddLevel();
            if (extendLv > ExtendLvMax) { extendLv = ExtendLvMax; }
            return extendLv;
        }
    }

    /// <summary>
    /// 拡張レベルの最大値
    /// </summary>
    public int ExtendLvMax
    {
        get { return MasterDefineModel.GetPowerUpCountMax() * MasterDefineModel.GetPowerUpCountAddLevel(); }
    }

    /// <summary>
    /// レベル
    /// </summary>
    public virtual int lv
    {
        get { return jsonObject.GetInt("lv"); }
    }

    /// <summary>
    /// レベル　Max
    /// </summary>
    public virtual int maxLv
    {
        get { return NormalLvMax + ExtendLv; }
    }

    /// <summary>
    /// 経験値
    /// </summary>
    public int exp
    {
        get { return jsonObject.GetInt("exp"); }
    }

    /// <summary>
    /// 次レベルまでの必要経験値
    /// </summary>
    public int NextExp
    {
        get
        {
            // Remaining experience toward the level record for lv + 1 at this rarity; with needExp
            // 500 and exp 320 it is 180, and it is 0 when no such record exists.
            if (nextLevel == null) { return 0; }
            return nextLevel.needExp - exp;
        }
    }

    /// <summary>
    /// 次レベルの必要経験値
    /// </summary>
    public int NextExp2
    {
        get
        {
            // Same lookup as NextExp, but returns the record's needExp without subtracting exp.
            if (nextLevel == null) { return 0; }
            return nextLevel.needExp;
        }
    }

    /// <summary>
    /// レア度
    /// </summary>
    public int rare
    {
        get { return masterUnit.rare; }
    }

    /// <summary>
    /// 最大レア度
    /// </summary>
    public int rareMax
    {
        get { return masterUnit.rareMax; }
    }

    /// <summary>
    /// お気に入り
    /// </summary>
    public int favorite
    {
        get { return jsonObject.GetInt("favorite"); }
        set { jsonObject.SetInt("favorite", value); }
    }

    /// <summary>
    /// お気に入りか
    /// </summary>
    public bool IsFavorite
    {
        get { return favorite > 0; }
    }

    /// <summary>
    /// 属性
    /// </summary>
    public int element
    {
        get { return masterUnit.element; }
    }

    public int elementBit
    {
        get { return MasterEffectStatusModel.PassiveTarget.ToElementBit(element); }
    }

    /// <summary>
    /// レベル　マスター
    /// </summary>
    public MasterLevelUnitModel nextLevel
    {
        // Searches master level data on each access for the record matching both lv + 1 and the
        // unit's rarity.
        get { return MasterLevelUnitModels.Instance.Find(x => x.level == lv + 1 && x.rare == rare); }
    }
        /// <summary>
        /// ボディイメージファイル
        /// </summary>
        public int imageId
    { get { return masterUnit.imageId; } }

    public string unitFullSpriteName
    {
        get { return GameUIDefine.UnitFullSpriteKey(imageId); }
    }

    public INGUIAtlas uiUnitAtlas
    {
        get { return masterUnit.unitAtlas; }
    }

    public INGUIAtlas uiUnitAtlasFull
    {
        get { return masterUnit.unitFullAtlas; }
    }

        /// <summary>
        /// 対象：プレーヤーのパッシブスキル　全部
        /// </summary>
        public List<MasterSkillModel> PassiveSkillPlayerAll
        {
            get
            {
                var list = new List<MasterSkillModel>();
                foreach (var skill in PassiveSkillList)
                { if (skill != null && skill.EquipEffect != null && skill.EquipEffect.target == 4) { list.Add(skill); } }

                return list;
            }
        }

        /// <summary>
        /// 進化ユニットコンバート（合成）に必要な所持金額
        /// </summary>
        public int evolutionUnitConsumeGold
        {
            get { return MasterDefineModel.GetEvolutionUnitGold(rare); }
        }

        /// <summary>
        /// 限界突破（クリスタライズ）に必要な所持金額
        /// </summary>
        public int limitUnitConsumeGold
        {
            get { return MasterDefineModel.GetLimitUnitGold(rare);  }
        }

        public int AttackType
        {
            get
            {
                var masterUnit = this.masterUnit;
                // Falls back to 0 when master data has no unit for masterUnitId.
                if (masterUnit != null) { return masterUnit.AttackType; }

                return 0;
            }
        }

        public int AttackTypeBit
        {
            get { return MasterEffectStatusModel.PassiveTarget.ToAttackTypeBit(AttackType); }
        }

        public int TargetBit
        {
            // Combines the element bit and the attack-type bit, both produced by PassiveTarget
            // converters, through CustomInt.OnBit.
            get { return CustomInt.OnBit(this.elementBit, this.AttackTypeBit); }
        }

    public string AttackIconSpriteName()
    {
        return GameUIDefine.AttackTypeIconSpriteKey(AttackType);
    }

    /// <summary>
    /// プラス値のHP上昇
    /// </summary>
    public int addPlusHp
    {
        // Plus-value bonus computed by GameCalc.UnitPlusParam from the cached stat and the clamped
        // plus; every stat except MP follows this pattern, and MP's bonus is fixed at zero.
        get { return GameCalc.UnitPlusParam(hp, unitPlus); }
    }

    /// <summary>
    /// プラス値のMP上昇
    /// </summary>
    public int addPlusMp
    {
        get { return 0; }
    }

    /// <summary>
    /// プラス値の攻撃力上昇
    /// </summary>
    public int addPlusAtk
    {
        get { return GameCalc.UnitPlusParam(atk, unitPlus); }
    }

    /// <summary>
    /// プラス値の防御力上昇
    /// </summary>
    public int addPlusDef
    {
        get { return GameCalc.UnitPlusParam(def, unitPlus); }
    }

    /// <summary>
    /// プラス値の速度上昇
    /// </summary>
    public int addPlusSpd
    {
        get { return GameCalc.UnitPlusParam(spd, unitPlus); }
    }

    /// <summary>
    /// プラス値の魔力上昇
    /// </summary>
    public int addPlusMat
    {
        get { return GameCalc.UnitPlusParam(mat, unitPlus); }
    }

    /// <summary>
    /// プラス値の魔法防御力上昇
    /// </summary>
    public int addPlusMdf
    {
        get { return GameCalc.UnitPlusParam(mdf, unitPlus); }
    }

    /// <summary>
    /// 性格値のHP上昇（この値には進化倍率 }映されない）
    /// </summary>
    public int addHpOnly
    {
        // Raw per-unit add_hp from the JSON, added to addPlusHp in addHp; MP has no stored
        // counterpart and its getter returns zero.
        get { return jsonObject.GetInt("add_hp"); }
    }

    /// <summary>
    /// 性格値のMP上昇（この値には進化倍率 }映されない）
    /// </summary>
    public int addMpOnly
    {
        get { return 0; }
    }

    /// <summary>
    /// 性格値の攻撃力上昇（この値には進化倍率 }映されない）
    /// </summary>
    public int addAtkOnly
    {
        get { return jsonObject.GetInt("add_atk"); }
    }

    /// <summary>
    /// 性格値の防御力上昇（この値には進化倍率 }映されない）
    /// </summary>
    public int addDefOnly
    {
        get { return jsonObject.GetInt("add_def"); }
    }

    /// <summary>
    /// 性格値の速度上昇（この値には進化倍率 }映されない）
    /// </summary>
    public int addSpdOnly
    {
        get { return jsonObject.GetInt("add_spd"); }
    }

    /// <summary>
    /// 性格値の魔力上昇（この値には進化倍率 }映されない）
    /// </summary>
    public int addMatOnly
    {
        get { return jsonObject.GetInt("add_mat"); }
    }

    /// <summary>
    /// 性格値の魔法防御力上昇（この値には進化倍率 }映されない）
    /// </summary>
    public int addMdfOnly
    {
        get { return jsonObject.GetInt("add_mdf"); }
    }
}
