/*
 * Static battle formulas. Random draws use the acting unit's own generator when a unit is given,
 * otherwise UnityEngine.Random. Damage builds a base value from the attack type, which may be
 * physical, magical or one of several fixed forms. It then applies combo, panel element, critical
 * and block rates, with a minimum result of 1. DamageLate scales a value by element matchup and
 * the target's resistances, and DamageRate scales it by push rate and the selected panel skills.
 */
using UnityEngine;

public class GameBattleCal
{

  public GameBattleCal()
  {
  }

  /// <summary>
  /// maxHp * value / 100 is integer division, then divided by a random factor between 1 and 2,
  /// floored, and capped at value * 10. For example, maxHp 2000 and value 5 give 100, then 50 to
  /// 100 after the factor, and the cap of 50 makes the result 50.
  /// </summary>
  public static int DamageForPoison(int maxHp, int value, GameBattleUnit unit = null)
  {
    int dmg = 0;
    if (unit != null)
    {
      dmg = Mathf.FloorToInt(maxHp * value / 100 / unit.random.NextFloat(1f, 2f));
    }
    else
    {
      dmg = Mathf.FloorToInt(maxHp * value / 100 / UnityEngine.Random.Range(1f, 2f));
    }
    int max = Mathf.FloorToInt(value * 10);
    return (dmg > max) ? max : dmg;
  }

  /// <summary>
  /// value is jittered by a factor of 0.8 to 1.2 and floored. With maxHp above 0 the result is a
  /// percent of maxHp: value 10 becomes 8 to 12, which is 80 to 120 of 1000 maximum HP. With maxHp
  /// 0 or less the jittered value is returned as is.
  /// </summary>
  public static int DamageForAutoHealRate(int maxHp, int value, GameBattleUnit unit = null)
  {
    int dmg = 0;
    if (unit != null)
    {
      dmg = Mathf.FloorToInt(value * unit.random.NextFloat(0.8f, 1.2f));
    }
    else
    {
      dmg = Mathf.FloorToInt(value * Random.Range(0.8f, 1.2f));
    }
    if (maxHp > 0)
    {
      dmg = (int)(maxHp * (dmg * 0.01f));
    }
    return dmg;
  }

  public static bool RandEffectHit(MasterEffectModel masterEffect, GameBattleUnit unit = null)
  {
    return RandHit(masterEffect.hit, unit);
  }

  public static bool RandEffectHit(MasterEffectModel masterEffect, int addHit, GameBattleUnit unit = null)
  {
    return RandHit(masterEffect.hit + addHit, unit);
  }

  /// <summary>
  /// Succeeds when a roll from 0 upward falls below hit. With UnityEngine.Random the roll is 0 to
  /// 99, so hit 30 succeeds 30 times in 100, 100 or more always succeeds, and 0 or less never does.
  /// </summary>
  public static bool RandHit(int hit, GameBattleUnit unit = null)
  {
    if (unit != null)
    {
      return unit.random.NextInt32(0, 100) < hit;
    }
    else
    {
      return UnityEngine.Random.Range(0, 100) < hit;
    }
  }

  public static bool RandEffectCritical(MasterEffectModel masterEffect, GameBattleUnit unit = null)
  {
    return RandHit(masterEffect.critical, unit);
  }

  public static bool RandEffectCritical(MasterEffectModel masterEffect, int addCritical, GameBattleUnit unit = null)
  {
    return RandHit(masterEffect.critical + addCritical, unit);  
  }

  /// <summary>
  /// With UnityEngine.Random the integer maximum is exclusive, so the multiplier runs from 0.90 to
  /// 1.09.
  /// </summary>
  public static float RandDamage(GameBattleUnit unit = null)
  {
    if (unit != null)
    {
      return unit.random.NextInt32(90, 110) / 100.0f;
    }
    else
    {
      return UnityEngine.Random.Range(90, 110) / 100.0f;
    }
  }

  /// <summary>
  /// 0 stays 0; any other value becomes value / 100 * 2, so 150 gives 3.0. Because Damage
  /// multiplies by this, value 0 removes the attack-minus-defence part for types 1 and 2.
  /// </summary>
  static float SkillRate(int value)
  {
    float skillRate = value;
    if (value != 0)
    {
      skillRate = skillRate / 100.0f * 2.0f;
    }
    return skillRate;
  }

	/// <summary>
	/// Picks type 1 when atk exceeds mat and type 2 otherwise, so a tie gives 2. An effect's own
	/// type overrides both.
	/// </summary>
	public static int Damage(GameBattleUnit unit, GameBattleUnit targetUnit, int value, MasterEffectModel masterEffect, bool isNegDefence, bool isCritical, bool isBlock)
  {
    int type = 1;
    if (unit != null) {
      type = (unit.atk > unit.mat) ? 1 : 2;
    }
    if (masterEffect != null) {
      type = masterEffect.type;
    }
    return Damage(unit, targetUnit, value, masterEffect, isNegDefence, type, isCritical, isBlock);
  }

  /// <summary>
  /// Result is ((atk - def) * attackSkillrate + skillRate) * random * countMul * clamp(attackRate -
  /// deffenceRate, 0.2, 1000). Example for type 1 with battleAtk 300, battleDef 120, value 100,
  /// random 1 and a rate difference of 1.0: atk 100, def 20, (80 * 2 + 50) = 210. An unknown type
  /// returns 1 at once.
  /// </summary>
  public static int Damage(GameBattleUnit unit, GameBattleUnit targetUnit, int value, MasterEffectModel masterEffect, bool isNegDefence, int type, bool isCritical, bool isBlock)
  {
    float atk = 0;
    float def = 0;
    float countMul = 1;
    float ramdomDamage = RandDamage(unit);
    float attackSkillrate = 1;
    float skillRate = 0;
    float attackRate = unit.AttackRate(type);
    float deffenceRate = targetUnit.DeffenceRate(type);

    if (type == 1)
    {
      atk = unit.battleAtk / 3.0f;
      def = (isNegDefence) ? 0 : targetUnit.battleDef / 6.0f;
      attackSkillrate = SkillRate(value);
      skillRate = value / 2.0f;
      countMul = masterEffect == null ? 1f : masterEffect.CountAttackRate;
    }
    else if (type == 2)
    {
      atk = unit.battleMat / 3.0f;
      def = (isNegDefence) ? 0 : targetUnit.battleMdf / 6.0f;
      attackSkillrate = SkillRate(value);
      skillRate = value / 2.0f;
      countMul = masterEffect == null ? 1f : masterEffect.CountAttackRate; 
    }
    else if (type == 3)
    {
      // Type 3 depends only on value and the attacker's level, and ignores defence.
      atk = value / 1.5f + (value / 10f) * (1 + (value / 1500f)) * (1 + (unit.unitLv * 0.22f)) * 1.3f;
      def = 0;
      attackSkillrate = 1;
      skillRate = 0;
      countMul = masterEffect == null ? 1f : masterEffect.CountAttackRate; 
    }
    else if (type == 6)
    {
      // Type 6 scales value by the attacker's raw mat and level, without the effect's count rate.
      atk = (value / 3f + (value / 3f) * (1 + (unit.mat + unit.unitLv * 9) / 200f)) * 3;
      def = 0;
      attackSkillrate = 1;
      skillRate = 0;
      countMul = 1; 
    }
    else if (type == 7 || type == 13)
    {
      // Types 7 and 13 use value directly; type 13 also removes the random factor.
      atk = value;
      def = 0;
      attackSkillrate = 1;
      skillRate = 0;
      countMul = 1;
      if (type == 13)
      {
        ramdomDamage = 1;
      }
    }
    else if (type == 14)
    {
      // Type 14 takes a floored percent of the target's current hp with no random factor: value 25
      // against hp 800 gives 200.
      atk = Mathf.FloorToInt(value / 100f * targetUnit.hp);
      def = 0;
      attackSkillrate = 1;
      skillRate = 0;
      countMul = 1;
      ramdomDamage = 1;
    }
    else
    {
      return 1;
    }

    // Combo and panel-element bonuses raise attackRate only for attack-type commands that have an
    // effect.
    if ((MasterEffectModel.CommandType.IsAttack(type)) && masterEffect != null)
    {
      var comboNum = unit.IsPlayer ? GameBattle.SystemManager.PlayerGameBattleData.comboNum :
        GameBattle.SystemManager.EnemyGameBattleData.comboNum;
      var c = masterEffect.ComboDamageRate(comboNum);
      attackRate += c; 

      var elementNum = unit.IsPlayer ? GameBattle.SystemManager.PlayerGameBattleData.PanelElementNum() :
        GameBattle.SystemManager.EnemyGameBattleData.PanelElementNum();
      var e = masterEffect.PanelElementDamageRate(elementNum);
      attackRate += e;  
    }

    int dmg = Mathf.RoundToInt(((atk - def) * attackSkillrate + skillRate) * ramdomDamage * countMul * Mathf.Clamp(attackRate - deffenceRate, 0.2f, 1000f));
    // Non-heal results are scaled by the target's damage rate and, for a player attacker, by the
    // co-op damage rate.
    if (!MasterEffectModel.CommandType.IsHeal(type))
    {
      dmg = Mathf.RoundToInt(dmg * targetUnit.CalcDamageRateNum);
      if (unit.IsPlayer)
      {
        dmg = Mathf.RoundToInt(dmg * GameBattle.CoopManager.CoopGameBattle.GetDamageRate);
      }
    }

    var panelElement = unit.IsPlayer ? GameBattle.SystemManager.PlayerGameBattleData.GetPanelElement() : 
      GameBattle.SystemManager.EnemyGameBattleData.GetPanelElement();

    // The bonus is the attacker's largest per-element passive for the panel's elements, plus the
    // effect's bonuses against the target's element and attack type. It is applied as dmg * (1 +
    // bonus).
    float cdrp = CalcDamageRateToPanelElement(unit, panelElement);
    if (masterEffect != null)
    {
      cdrp += masterEffect.PlusDamageRateToElement(targetUnit.element);
      cdrp += masterEffect.PlusDamageRateToAttackType(targetUnit.AttackType);
    }
    dmg += Mathf.RoundToInt(dmg * cdrp);

    // A critical adds 50% and a block removes 50%; both together leave the rate at 1.0.
    if (MasterEffectModel.CommandType.IsAttack(type))
    {
      var rate = 1.0f;
      if (isCritical)
      {
        rate += 0.5f;
      }
      if (isBlock)
      {
        rate -= 0.5f;
      }
      dmg = Mathf.RoundToInt(dmg * rate);
    }
    // Every path through the formula returns at least 1, heals included.
    return (dmg > 0) ? dmg : 1;
  }

  /// <summary>
  /// Passive ids are 240 + (element - 1), so element 1 reads 240 and element 2 reads 241. Zero
  /// values are skipped, and the largest is returned as a fraction, so 30 becomes 0.3. An empty
  /// list gives 0.
  /// </summary>
  static float CalcDamageRateToPanelElement(GameBattleUnit unit, System.Collections.Generic.List<int> elementList)
  {
    float max = 0f;
    int target = 240;
    foreach (int e in elementList)
    {
      int value = unit.GetPassiveValue(target + (e - 1));
      if (value == 0)
      {
        continue;
      }
      float cdrptp = value * 0.01f;
      if (max < cdrptp)
      {
        max = cdrptp;
      }
    }
    return max;
  }

  public static int DamageLate(GameBattleUnit unit, GameBattleUnit targetUnit, int damage, GameCommandModel gameCommand)
  {
    return DamageLate(unit, targetUnit, damage, gameCommand.element);
  }

  /// <summary>
  /// The rate is 1 + 0.5 * matchup, so it is 1.5 with advantage, 0.5 with disadvantage and 1.0 when
  /// neutral. The target's resistance passive for the element (100 to 104 for Fire to Dark) then
  /// subtracts a percent. The rate is clamped to 0.5 to 1.5, multiplied in and rounded up, with a
  /// minimum of 1. Example: Fire against Wood with resistance 20 gives 1.3, so 100 becomes 130.
  /// </summary>
  public static int DamageLate(GameBattleUnit unit, GameBattleUnit targetUnit, int damage, int element)
  {
    var elementRate = 1.0f + (0.5f * GetElementRate(element, targetUnit));

    switch (element)
    {
      case GameDefines.ElementType.Fire:
        elementRate -= targetUnit.GetPassiveValue(100) * 0.01f;
        break;
      case GameDefines.ElementType.Water:
        elementRate -= targetUnit.GetPassiveValue(101) * 0.01f;
        break;
      case GameDefines.ElementType.Wood:
        elementRate -= targetUnit.GetPassiveValue(102) * 0.01f;
        break;
      case GameDefines.ElementType.Light:
        elementRate -= targetUnit.GetPassiveValue(103) * 0.01f;
        break;
      case GameDefines.ElementType.Dark:
        elementRate -= targetUnit.GetPassiveValue(104) * 0.01f;
        break;
      default:
        break;
    }

    elementRate = Mathf.Clamp(elementRate, 0.5f, 1.5f);

    damage = Mathf.CeilToInt(damage * elementRate);
    if (damage < 1)
    {
      damage = 1;
    }
    return damage;
  }

  /// <summary>
  /// Damage is first scaled by the attacker's push rate. It is then multiplied by 1, plus the
  /// attacker's Atk panel skill value and PANEL_ATK_ADD percent, minus the target's Def panel skill
  /// value and PANEL_DEF_ADD percent. No minimum is applied here.
  /// </summary>
  public static int DamageRate(GameBattleUnit unit, GameBattleUnit targetUnit, int damage)
  {
    var pushRate = unit.GameBattleData.PushDamageRate;
    damage = Mathf.RoundToInt(damage * pushRate);

    var pd = 1.0f;
    var ps = unit.GameBattleData.GetSelectPanelSkill;
    if (ps.effectType == MasterPanelSkillModel.EffectType.Atk)
    {
      pd += ps.CalcValue + (unit.GetPassiveValue((int)BattleConst.Effect.PANEL_ATK_ADD) * 0.01f);
    }
    var tps = targetUnit.GameBattleData.GetSelectPanelSkill;
    if (tps.effectType == MasterPanelSkillModel.EffectType.Def)
    {
      pd -= tps.CalcValue + (targetUnit.GetPassiveValue((int)BattleConst.Effect.PANEL_DEF_ADD) * 0.01f);
    }

    damage = Mathf.RoundToInt(damage * pd);

    return damage;
  }

  /// <summary>
  /// Fire beats Wood, Wood beats Water and Water beats Fire, returning 1 for the winner and -1 when
  /// the target resists. Light and Dark each return 1 against the other and -1 against their own
  /// element. Every other pair returns 0.
  /// </summary>
  public static int GetElementRate(int element, GameBattleUnit targetUnit)
  {
    if (element == GameDefines.ElementType.Fire)
    {
      if (targetUnit.element == GameDefines.ElementType.Water)
      {
        return -1;
      }
      else if (targetUnit.element == GameDefines.ElementType.Wood)
      {
        return 1;
      }
    }
    else if (element == GameDefines.ElementType.Water)
    {
      if (targetUnit.element == GameDefines.ElementType.Wood)
      {
        return -1;
      }
      else if (targetUnit.element == GameDefines.ElementType.Fire)
      {
        return 1;
      }
    }
    else if (element == GameDefines.ElementType.Wood)
    {
      if (targetUnit.element == GameDefines.ElementType.Fire)
      {
        return -1;
      }
      else if (targetUnit.element == GameDefines.ElementType.Water)
      {
        return 1;
      }
    }
    else if (element == GameDefines.ElementType.Light)
    {
      if (targetUnit.element == GameDefines.ElementType.Light)
      {
        return -1;
      }
      else if (targetUnit.element == GameDefines.ElementType.Dark)
      {
        return 1;
      }
    }
    else if (element == GameDefines.ElementType.Dark)
    {
      if (targetUnit.element == GameDefines.ElementType.Dark)
      {
        return -1;
      }
      else if (targetUnit.element == GameDefines.ElementType.Light)
      {
        return 1;
      }
    }
    return 0;
  }
}
