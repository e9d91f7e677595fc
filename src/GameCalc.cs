/*
 * Computes unit stats in four layers: a level-scaled base value, a limit-break bonus, totals that
 * add equipment, and battle values that add passive and equipment effects. The equipment bonus
 * comes from one of two sources: a party looked up by its number, or an explicit item list checked
 * against the unit's element and target bits. TotalPower sums five stats and asks a callback for
 * each equipment bonus, so the UnitTotalPower overloads differ only in which callback they pass.
 * The class keeps no state of its own; it reads the master and user model singletons.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユニットの能力値の計算.
/// type や効果の番号は効果ステータスの番号 (201 HP, 202 MP, 203 攻撃, 204 防御, 205 速度, 206 魔力,
/// 207 魔法防御, 208 命中, 209 回避, 210 会心, 219 ブロック) で, MasterItemModel.Add* と同じ.
/// </summary>
public static class GameCalc
{
	/// <summary>
	/// Only the effect numbers these methods read are declared; MP is never looked up by effect
	/// number here.
	/// </summary>
	const int HP = 201;
	const int ATK = 203;
	const int DEF = 204;
	const int MAT = 206;
	const int MDF = 207;
	const int HIT = 208;
	const int AVOID = 209;
	const int CRITICAL = 210;
	const int BLOCK = 219;

	//--- レベルと限界突破 ---

	/// <summary>
	/// レベル lv の能力値. レベル1で基本値 × 初期率, そのレアの通常最大レベルで基本値と同じになるよう
	/// 通常率の分だけ一様に伸びる (それより上のレベルでも同じ割合で伸びる). lv が1未満ならレベル1.
	/// </summary>
	public static int UnitParam(int rare, int baseValue, int lv)
	{
		if (lv < 1) lv = 1;
		// Worked example, with a first rate of 0.5, a normal rate of 0.5 and a rare's max level of
		// 51: level 26 gives 0.5 + 0.5 × 25 / 50 = 0.75, so a base of 1000 becomes 750.
		float rate = MasterDefineModel.GetUnitStatusFirstRate();
		int lvMax = MasterDefineModel.GetUserUnitLevelMaxRare(rare);
		// When the max level is 1 or less, the rate stays at the first rate, which also keeps the
		// division below from dividing by zero.
		if (lvMax > 1) {
			rate += MasterDefineModel.GetUnitStatusNormalRate() * (lv - 1) / (lvMax - 1);
		}
		// Floors the result, so fractions are dropped: a base of 333 at rate 0.75 gives 249.
		return Mathf.FloorToInt(baseValue * rate);
	}

	/// <summary>
	/// unit のレアでのレベル lv の能力値. lv が0以下なら unit の今のレベル.
	/// </summary>
	public static int UnitParam(BaseUnitModel unit, int baseValue, int lv)
	{
		// An lv of 0 or less falls back to the unit's level, which the overload above then raises
		// to 1 if it is below 1.
		return UnitParam(unit.rare, baseValue, lv > 0 ? lv : unit.lv);
	}

	/// <summary>
	/// 限界突破の値 plus (百分率) で上がる分.
	/// </summary>
	public static int UnitPlusParam(int value, int plus)
	{
		// Integer division truncates the result: a value of 250 with a plus of 15 gives 3750 / 100
		// = 37.
		return value * plus / 100;
	}

	//--- 総合戦闘力 ---

	/// <summary>
	/// 総合戦闘力 (能力値の和).
	/// </summary>
	public static int UnitTotalPower(int hp, int atk, int mat, int def, int mdf)
	{
		return hp + atk + mat + def + mdf;
	}

	/// <summary>
	/// 番号 partyNumber のパーティの装備を含めた総合戦闘力. -1 は装備なし.
	/// </summary>
	public static int UnitTotalPower(BaseUnitModel unit, int partyNumber = -1)
	{
		// A party number of -1 or 0 gives no party, so the total has no equipment bonus.
		return UnitTotalPower(unit, PartyByNumber(partyNumber));
	}

	/// <summary>
	/// party の装備を含めた総合戦闘力. party が null なら装備なし.
	/// </summary>
	public static int UnitTotalPower(BaseUnitModel unit, UserPartyModel party)
	{
		// The lambda is called once per stat, and a null party adds 0 to each stat.
		return TotalPower(unit, x => party != null ? party.GetEquipParam(unit, x) : 0);
	}

	/// <summary>
	/// 装備 items を含めた総合戦闘力.
	/// </summary>
	public static int UnitTotalPower2(BaseUnitModel unit, List<MasterItemModel> items, int partyTargetBit)
	{
		return TotalPower(unit, x => PartyEquipItemParam(unit, x, items, partyTargetBit));
	}

	/// <summary>
	/// Calls equip once each for HP, DEF, MDF, ATK and MAT; MP, hit, avoid, critical and block
	/// never count toward the total power.
	/// </summary>
	static int TotalPower(BaseUnitModel unit, System.Func<int, int> equip)
	{
		int hp = unit.hp + unit.addHp + equip(HP);
		int def = unit.def + unit.addDef + equip(DEF);
		int mdf = unit.mdf + unit.addMdf + equip(MDF);
		return UnitTotalPower(hp, unit.atk + unit.addAtk + equip(ATK), unit.mat + unit.addMat + equip(MAT), def, mdf);
	}

	//--- 装備を含めた能力値 ---

	static UserPartyModel PartyByNumber(int partyNumber)
	{
		// Only positive numbers are looked up; PartyEquip checks the result for null before using
		// it.
		return partyNumber > 0 ? UserPartyModels.Instance.GetByNumber(partyNumber) : null;
	}

	static int PartyEquip(BaseUnitModel unit, int partyNumber, int type)
	{
		UserPartyModel party = PartyByNumber(partyNumber);
		return party != null ? party.GetEquipParam(unit, type) : 0;
	}

	/// <summary>
	/// 装備 items のうち unit が装備できるものの効果 type の値の和 (対象に合う効果だけ).
	/// </summary>
	public static int PartyEquipItemParam(BaseUnitModel unit, int type, List<MasterItemModel> items, int partyTargetBit)
	{
		int value = 0;
		// A null list adds nothing; null items and items the unit's element cannot equip are
		// skipped without error.
		if (items == null) return value;
		foreach (MasterItemModel item in items) {
			if (item == null || !item.IsEnableEquip(unit.element)) continue;
			value += item.GetAddEffectValues(type, unit.TargetBit, partyTargetBit);
		}
		return value;
	}

	/// <summary>
	/// These take equipment from a stored party; the variants ending in 2 below take an explicit
	/// item list instead.
	/// </summary>
	public static int FixedUnitHp(BaseUnitModel unit, int partyNumber = -1) { return unit.hp + unit.addHp + PartyEquip(unit, partyNumber, HP); }
	public static int FixedUnitAtk(BaseUnitModel unit, int partyNumber = -1) { return unit.atk + unit.addAtk + PartyEquip(unit, partyNumber, ATK); }
	public static int FixedUnitDef(BaseUnitModel unit, int partyNumber = -1) { return unit.def + unit.addDef + PartyEquip(unit, partyNumber, DEF); }
	public static int FixedUnitMat(BaseUnitModel unit, int partyNumber = -1) { return unit.mat + unit.addMat + PartyEquip(unit, partyNumber, MAT); }
	public static int FixedUnitMdf(BaseUnitModel unit, int partyNumber = -1) { return unit.mdf + unit.addMdf + PartyEquip(unit, partyNumber, MDF); }

	/// <summary>
	/// MP gets no equipment bonus, only the unit's own value plus its added value.
	/// </summary>
	public static int FixedUnitMp(BaseUnitModel unit) { return unit.mp + unit.addMp; }

	/// <summary>
	/// 攻撃の型 (1 は物理) の側の攻撃力.
	/// </summary>
	public static int FixedUnitTotalAtk(BaseUnitModel unit)
	{
		// An AttackType of 1 picks ATK and any other value picks MAT; both are read without a
		// party, so no equipment is included.
		return unit.AttackType == 1 ? FixedUnitAtk(unit) : FixedUnitMat(unit);
	}

	public static int FixedUnitHp2(BaseUnitModel unit, List<MasterItemModel> items, int partyTargetBit) { return unit.hp + unit.addHp + PartyEquipItemParam(unit, HP, items, partyTargetBit); }
	public static int FixedUnitAtk2(BaseUnitModel unit, List<MasterItemModel> items, int partyTargetBit) { return unit.atk + unit.addAtk + PartyEquipItemParam(unit, ATK, items, partyTargetBit); }
	public static int FixedUnitDef2(BaseUnitModel unit, List<MasterItemModel> items, int partyTargetBit) { return unit.def + unit.addDef + PartyEquipItemParam(unit, DEF, items, partyTargetBit); }
	public static int FixedUnitMat2(BaseUnitModel unit, List<MasterItemModel> items, int partyTargetBit) { return unit.mat + unit.addMat + PartyEquipItemParam(unit, MAT, items, partyTargetBit); }
	public static int FixedUnitMdf2(BaseUnitModel unit, List<MasterItemModel> items, int partyTargetBit) { return unit.mdf + unit.addMdf + PartyEquipItemParam(unit, MDF, items, partyTargetBit); }

	//--- バトルの能力値 (パッシブスキルと装備の効果を含む) ---

	/// <summary>
	/// 装備 equipList のうち element のユニットが装備できるものの装備効果で, 対象に合うもの.
	/// </summary>
	public static List<MasterEffectStatusModel> EquipEffectStatusList(int element, int targetBit, List<MasterItemModel> equipList, int partyTargetBit)
	{
		var list = new List<MasterEffectStatusModel>();
		if (equipList == null) return list;
		foreach (MasterItemModel item in equipList) {
			// Items with no equip effect are skipped here, in the same way as items the element
			// cannot equip.
			if (item == null || !item.IsEnableEquip(element) || item.EquipEffect == null) continue;
			foreach (MasterEffectStatusModel status in item.EquipEffect.EffectStatusList) {
				// Each status is kept only when its target bits match the unit's target bits
				// together with the party's target bits.
				if (status.CheckTargetBit(targetBit, partyTargetBit)) {
					list.Add(status);
				}
			}
		}
		return list;
	}

	public static int FixedBattleHp(BaseUnitModel unit, List<MasterEffectStatusModel> passive, List<MasterEffectStatusModel> equip)
	{
		// The passive list and the equip list are summed separately, so the same effect in both
		// lists counts twice.
		return unit.hp + unit.addHp + unit.battleSkillHp(passive) + unit.battleSkillHp(equip);
	}

	public static int FixedBattleMp(BaseUnitModel unit, List<MasterEffectStatusModel> passive, List<MasterEffectStatusModel> equip)
	{
		return unit.mp + unit.addMp + unit.battleSkillMp(passive) + unit.battleSkillMp(equip);
	}

	public static int FixedBattleAtk(BaseUnitModel unit, List<MasterEffectStatusModel> passive, List<MasterEffectStatusModel> equip)
	{
		return unit.atk + unit.addAtk + unit.battleSkillAtk(passive) + unit.battleSkillAtk(equip);
	}

	public static int FixedBattleDef(BaseUnitModel unit, List<MasterEffectStatusModel> passive, List<MasterEffectStatusModel> equip)
	{
		return unit.def + unit.addDef + unit.battleSkillDef(passive) + unit.battleSkillDef(equip);
	}

	public static int FixedBattleMat(BaseUnitModel unit, List<MasterEffectStatusModel> passive, List<MasterEffectStatusModel> equip)
	{
		return unit.mat + unit.addMat + unit.battleSkillMat(passive) + unit.battleSkillMat(equip);
	}

	public static int FixedBattleMdf(BaseUnitModel unit, List<MasterEffectStatusModel> passive, List<MasterEffectStatusModel> equip)
	{
		return unit.mdf + unit.addMdf + unit.battleSkillMdf(passive) + unit.battleSkillMdf(equip);
	}

	/// <summary>
	/// 命中, 回避, 会心, ブロックはユニットに基本値が無く, 効果の分だけ (技の値に足す).
	/// </summary>
	public static int FixedBattleHit(BaseUnitModel unit, List<MasterEffectStatusModel> passive, List<MasterEffectStatusModel> equip)
	{
		// Hit starts from 0 with no unit base, so with empty passive and equip lists the result is
		// 0.
		return unit.GetAddEffectValues(HIT, passive) + unit.GetAddEffectValues(HIT, equip);
	}

	public static int FixedBattleAvoid(BaseUnitModel unit, List<MasterEffectStatusModel> passive, List<MasterEffectStatusModel> equip)
	{
		return unit.GetAddEffectValues(AVOID, passive) + unit.GetAddEffectValues(AVOID, equip);
	}

	public static int FixedBattleCritical(BaseUnitModel unit, List<MasterEffectStatusModel> passive, List<MasterEffectStatusModel> equip)
	{
		return unit.GetAddEffectValues(CRITICAL, passive) + unit.GetAddEffectValues(CRITICAL, equip);
	}

	public static int FixedBattleBlock(BaseUnitModel unit, List<MasterEffectStatusModel> passive, List<MasterEffectStatusModel> equip)
	{
		return unit.GetAddEffectValues(BLOCK, passive) + unit.GetAddEffectValues(BLOCK, equip);
	}
}
