/*
 * Applies battle status effects and end-of-turn effects to units. ExcuteEffect and
 * ExcuteEffectOnce only hand their arguments to GameBattleEvent. ExcuteEffectUnitStatus resolves
 * one status effect directly: it scales the hit chance, rolls it, then adds, replaces or removes
 * effects through PlayUnitStEffect and RemoveUnitStEffect. ExecuteTurnEndEffect applies poison at
 * once and sums heals before applying them in one step.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameBattleEffect {
    public static void ExcuteEffect(GameBattleUnit use, GameBattleUnit target, MasterEffectStatusModel masterEffectStatus, int damage, float hitRate = 1f) {
        GameBattleEvent.AddActionForExcuteEffect(use, target, masterEffectStatus, damage, hitRate);
    }

    public static void ExcuteEffectOnce(GameBattleUnit use, GameBattleUnit target, MasterEffectStatusModel masterEffectStatus, int damage) {
        GameBattleEvent.AddActionForExcuteEffectOnce(use, target, masterEffectStatus, damage);
    }

    /// <summary>
    /// Returns true only for 1, 3 and 5. ExcuteEffectUnitStatus also handles type 6, which this
    /// returns false for.
    /// </summary>
    public static bool IsUnitStatusType(int type) {
        switch (type) {
            //効果無し
            case 1:
            case 3:
            case 5:
                return true;
            default:
                return false;
        }
    }

    public static void ExcuteEffectUnitStatus(GameBattleUnit use, GameBattleUnit target, MasterEffectStatusModel masterEffectStatus, int damage, float hitRate = 1f) {
        int effect = masterEffectStatus.effect;
        int type = masterEffectStatus.type;
        int value = masterEffectStatus.value;
        // The hit is rounded up after scaling, so hit 75 with hitRate 0.5 gives 37.5, which
        // becomes 38.
        int hit = Mathf.CeilToInt(masterEffectStatus.hit * hitRate);

        //状態異常耐性
        int debuffResist = target.GetPassiveValue(effect);
        // Extra resistance applies only to type 1 effects with a negative value, and only when a
        // resist effect id above zero exists.
        if(type == 1 && value < 0) {
            int debuffResistEffectId = GameValue.GetDebuffResistEffectID(effect);
            if(debuffResistEffectId > 0) { debuffResist += target.GetPassiveValue(debuffResistEffectId); }
        }
        // Resistance is capped at 100 but has no lower bound, so a negative passive raises the hit
        // instead.
        if(debuffResist > 100) { debuffResist = 100; }
        if(type == 5) { debuffResist = 0; }
        
        // For example, hit 38 with resist 30 gives floor(26.6) = 26. A failed roll leaves the
        // target unchanged.
        hit = Mathf.FloorToInt(hit * (100 - debuffResist) / 100f);
        if(!GameBattleCal.RandHit(hit, use)) { return; }

        GameBattleEffectModel unitStatus = target.UnitEffect.GetEffect(type, effect);
        switch (type) {
            case 1:
                if(target.IsDead) { return; }

                // An effect of the opposite sign is cancelled and the new one is not applied. An
                // effect of the same sign is replaced only when the new magnitude is at least as
                // large. For example, with +20 already present, +30 replaces it, +10 is ignored
                // and -10 removes it without adding anything. If none of these cases applies, the
                // effect is still replaced when its master record is missing.
                if(unitStatus != null) {
                    MasterEffectStatusModel unitStatusDetail = unitStatus.MasterEffectStatus;

                    if(unitStatus.Value< 0 && value > 0) {//デバフ状態でバフをかける場合
                        RemoveUnitStEffect(target, unitStatus);
                    }
                    else if(unitStatus.Value > 0 && value < 0) {//バフ状態でデバフをかける場合
                        RemoveUnitStEffect(target, unitStatus);
                    }
                    else if(unitStatus.Value > 0 && value >= unitStatus.Value) {//上限以上
                        RemoveUnitStEffect(target, unitStatus);
                        PlayUnitStEffect(target, masterEffectStatus, false);
                    }
                    else if(unitStatus.Value < 0 && value <= unitStatus.Value) {//上限以上
                        RemoveUnitStEffect(target, unitStatus);
                        PlayUnitStEffect(target, masterEffectStatus, false);
                    }
                    else if(unitStatusDetail == null) {
                        RemoveUnitStEffect(target, unitStatus);
                        PlayUnitStEffect(target, masterEffectStatus, false);
                    }
                }
                else {
                    PlayUnitStEffect(target, masterEffectStatus, false);
                }
                break;

            case 3:
                if(target.IsDead) { return; }

                // A type 3 effect is added only when it is absent. An existing one is neither
                // refreshed nor stacked.
                if(target.CheckEffect(type, effect)) {

                }
                else {
                    PlayUnitStEffect(target, masterEffectStatus, false);
                }
                break;

            case 5://効果無し
                if(target.IsDead) { return; }

                // The lookup made with type 5 is discarded. Types 1 and 3 with the same effect id
                // are looked up and removed.
                unitStatus = target.UnitEffect.GetEffect(1, effect);
                if(unitStatus != null) {
                    RemoveUnitStEffect(target, unitStatus);
                }
                unitStatus = target.UnitEffect.GetEffect(3, effect);
                if(unitStatus != null) {
                    RemoveUnitStEffect(target, unitStatus);
                }
                break;

            case 6://蘇生
                // Revival acts only on dead targets. The restored HP is floor(value / 100 * hp),
                // so value 50 with hp 301 restores 150.
                if(target.IsAlive) { }
                else {
                    target.ExecuteRevive(Mathf.FloorToInt(value / 100f * target.hp));
                }
                break;
            default:
                break;
        }
    }

    public static void ExecuteTurnEndEffect(GameBattleUnit unit) {
        if(unit.IsDead) { return; }

        int hpValue = 0;
        int mpValue = 0;
        List<GameBattleEffectModel> effectList = unit.UnitEffect.EffectList;
        if(!CustomList.IsEmpty(effectList)) {
            // The loop runs over a copy because RemoveEffect, and possibly the damage calls, can
            // change EffectList while it runs.
            List<GameBattleEffectModel> effectCurrentList = new List<GameBattleEffectModel>(effectList);
            foreach(GameBattleEffectModel effect in effectCurrentList) {
                int effectValue = effect.Effect;
                int amount = effect.Value;
                switch (effectValue) {
                    case 10://毒
                        {
                            // Poison is applied per effect right away, so the unit can die in the
                            // middle of the loop.
                            int damage = GameBattleCal.DamageForPoison(unit.hp, amount, unit);
                            unit.ExecuteDamageHp(damage, null, true);
                            GameBattle.ActionForDamage(unit, null, damage, false, false, false, false, 1, unit.IsDead, 0, null);
                        }
                        break;

                    case 11://朦朧
                        // Here the effect's value is the chance that the effect wears off this
                        // turn.
                        if(GameBattleCal.RandHit(amount, unit)) {
                            unit.RemoveEffect(effect);
                        }
                        break;

                    case 19://自動回復
                        // Auto-heal is only added up here. It is applied once after the passive
                        // bonuses are included.
                        hpValue += GameBattleCal.DamageForAutoHealRate(-1, amount, unit);
                        break;

                    case 20://MP自動回復
                        mpValue += GameBattleCal.DamageForAutoHealRate(-1, amount, unit);
                        break;
                }
            }
        }

        //HP最大値依存自動回復
        int value213 = unit.GetPassiveValue(213);
        if(value213 > 0) {
            hpValue += GameBattleCal.DamageForAutoHealRate(unit.hp, value213, unit);
        }
        //HP自動回復
        int value215 = unit.GetPassiveValue(215);
        if(value215 > 0) {
            hpValue += GameBattleCal.DamageForAutoHealRate(-1, value215, unit);
        }


        // The heal is skipped if poison killed the unit this turn. When effect 15 of type 3 is
        // present, the summed heal is dealt as damage instead.
        if(hpValue != 0 && !unit.IsDead) {
            if(unit.CheckEffect(3, 15)) {
                unit.ExecuteDamageHp(hpValue, null, true);
                GameBattle.ActionForDamage(unit, null, hpValue, false, false, false, false, 1, unit.IsDead, 0, null);
            }
            else {
                // ExecuteDamageHp takes damage, so a heal is passed as a negative amount.
                unit.ExecuteDamageHp(-1 * hpValue, null, true);
                GameBattle.ActionForHeal(unit, hpValue);
            }
        }

        //MP自動回復
        int value216 = unit.GetPassiveValue(216);
        if(value216 > 0) {
            mpValue += GameBattleCal.DamageForAutoHealRate(-1, value216, unit);
        }
        if(mpValue != 0) {
            unit.ExecuteDamageMp(-1 * mpValue);
        }
    }

    public static void ExecuteTurnEndEffect() {
        // Only units that are alive at this point are visited.
        foreach(GameBattleUnit unit in BaseGameBattle.GetUnitByAlive()){
        ExecuteTurnEndEffect(unit);
        }
    }

    public static void ExecuteBattleEnd(GameBattleUnit unit) {
        if (unit.IsDead){ return; }
        unit.UnitEffect.CheckBattleTurnEnd();
    }

    /// <summary>
    /// Nothing happens if either argument is null. Callers here pass show as false.
    /// </summary>
    public static void PlayUnitStEffect(GameBattleUnit target, MasterEffectStatusModel effectStatus, bool show = true) {
        if(target != null && effectStatus != null) {
            target.AddEffect(effectStatus, show);
        }
    }

    public static void RemoveUnitStEffect(GameBattleUnit target, GameBattleEffectModel effect, bool isDead = false) {
        if(target != null) {
            // When isDead is true, every effect is cleared and the effect argument is ignored.
            if(isDead) {
                target.UnitEffect.AllClear();
                return;
            }

            if(effect != null) {
                target.RemoveEffect(effect);
            }
        }
    }
}
