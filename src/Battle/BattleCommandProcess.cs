/*
 * Resolves one battle unit's action. Each of its commands becomes a GameCommandModel, which picks
 * its targets. For each target, the hit, critical and block rolls decide the HP or MP damage or
 * healing applied to the unit and the display events queued through GameBattle and
 * GameBattleEvent. The unit and action type are fixed at construction, and ExecuteCommandAction
 * checks IsPlay before queuing a start event ahead of all per-command events. Status effects from
 * the command's master effect are applied after each target's damage or heal, and
 * DebugLogSkillName walks the same command list only to log skill names.
 */
using GameDefines;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// バトルのスキル実行挙動
    /// </summary>
    public class BattleCommandProcess
    {
        /// <summary>
        /// 実行するバトルユニット
        /// </summary>
        protected GameBattleUnit battleUnit;

        /// <summary>
        /// アクションタイプ
        /// </summary>
        protected int atkType;

        /// <summary>
        /// バトルスキル実行挙動処理の開始
        /// </summary>
        /// <param name="unit">実行するバトルユニット</param>
        /// <param name="type">アクションタイプ</param>
        public BattleCommandProcess(GameBattleUnit unit, int type = 0)
        {
            this.battleUnit = unit;
            this.atkType = type;
        }

        /// <summary>
        /// 実行できる状態か
        /// </summary>
        /// <returns></returns>
        public bool IsPlay()
        {
            // A missing unit counts as unable to act instead of throwing; otherwise the result
            // follows the unit's IsAction flag alone.
            if (this.battleUnit == null)
            {
                return false;
            }

            bool isReturn = true;

            if (!this.battleUnit.IsAction)
            {
                isReturn = false;
            }

            return isReturn;
        }

        /// <summary>
        /// バトルスキルを実行する。
        /// </summary>
        public void ExecuteCommandAction()
        {
            // アクションができない状態だったら何もしない
            if (!this.IsPlay())
            {
                return;
            }

            // The start event is queued before any command, so playback begins with it even when
            // UsedAction later skips every command.
            GameBattle.battleEvents.Add(GameBattleEvent.EventStart(this.battleUnit, this.atkType));

            // This flag is shared by all commands and targets of this call, so the one-time
            // effects below run only for the first target that gets status effects in the whole
            // action, not once per command.
            bool isStart = false;

            // スキルを実行
            foreach (Dictionary<int, int> data in this.battleUnit.commands)
            {
                // Each command entry stores its type under key 1 and its two arguments under keys
                // 2 and 3; an entry missing any of these keys makes the Dictionary indexer throw.
                int commandType = data[1];
                int commandA1 = data[2];
                int commandA2 = data[3];
                GameCommandModel commandData = new GameCommandModel(this.battleUnit, commandType, commandA1, commandA2);

                // The command picks its own targets, and the list may name the same unit several
                // times, which hit_num below counts.
                List<GameBattleUnit> targetUnits = commandData.GetTargetList(this.battleUnit, commandData.attackCount);

                // A command whose UsedAction fails produces no effect event, damage or status
                // change.
                if (!commandData.UsedAction(targetUnits, this.battleUnit))
                {
                    continue;
                }

                // Both are per command: the critical SE plays at most once, and a single effect
                // event is shared by all its targets.
                bool isAttackElementSE = false;
                GameBattleEvent playEffectBattleEvent = null;

                List<GameBattleUnit> damageTarget = new List<GameBattleUnit>();

                foreach (GameBattleUnit targetUnit in targetUnits)
                {
                    damageTarget.Add(targetUnit);
                    // hit_num is how many times this unit already appeared earlier in the target
                    // list; for targets [A, B, A] it is 0, 0, then 1 on the second A.
                    int hit_num = damageTarget.FindAll(x => x == targetUnit).Count - 1;

                    // In the tutorial every hit lands with no critical and no block, so IsHit,
                    // IsCritical and IsBlock are not called.
                    bool isHit = UserModel.myUser.IsTutorial ? true : commandData.IsHit(this.battleUnit, targetUnit);
                    bool isCri = UserModel.myUser.IsTutorial ? false : commandData.IsCritical(this.battleUnit, targetUnit);
                    bool isBlock = UserModel.myUser.IsTutorial ? false : commandData.IsBlock(targetUnit);

                    // クリティカルにガードしたら通常のガードダメージへ
                    if (isBlock && isCri)
                    {
                        // Only the critical flag is cleared, so the hit is computed as a normal
                        // blocked hit.
                        isBlock = true;
                        isCri = false;
                    }

                    int calDmg = 0;

                    // Uses the master effect's animation when the command has one, else the unit's
                    // default attack animation.
                    int effectId = commandData.masterEffect == null ? this.battleUnit.AttackAnimationId : commandData.masterEffect.animationId;

                    #region 属性補正発動SE

                    // Only the first critical among this command's targets plays the SE.
                    if (isCri && !isAttackElementSE)
                    {
                        GameBattleEvent.AddPlaySE(SoundSE.Damage3);
                        isAttackElementSE = true;
                    }

                    #endregion

                    // The effect is queued once with the whole target list; later targets reuse
                    // that event, which is passed to every ActionForDamage call for this command.
                    if (playEffectBattleEvent == null)
                    {
                        playEffectBattleEvent = GameBattleEvent.AddPlayEffect(this.battleUnit, effectId, targetUnits);
                    }

                    // Every effect type whose value lies between ATK and BREATH inclusive is
                    // handled as damage, so this relies on the order of the CommandType values.
                    if (commandData.effectType >= MasterEffectModel.CommandType.ATK && commandData.effectType <= MasterEffectModel.CommandType.BREATH)
                    {
                        // ダメージ計算 HP
                        if (isHit && (commandData.value1 > 0))
                        {
                            // HP damage runs through three steps in order, Damage then DamageRate
                            // then DamageLate, each taking the previous result. An element rate of
                            // 1 or -1 sets one of the two element flags passed to ActionForDamage,
                            // and any other value sets neither.
                            calDmg = GameBattleCal.Damage(this.battleUnit, targetUnit, commandData.value1, commandData.masterEffect, false, isCri, isBlock);
                            calDmg = GameBattleCal.DamageRate(this.battleUnit, targetUnit, calDmg);
                            calDmg = GameBattleCal.DamageLate(this.battleUnit, targetUnit, calDmg, commandData);

                            // 属性相性も取る
                            int elementRate = GameBattleCal.GetElementRate(commandData.element, targetUnit);

                            // 計算終了後ダメージを減らす
                            targetUnit.ExecuteDamageHp(calDmg, this.battleUnit, true);

                            // 属性有利不利のダメージ的演出を入れる
                            GameBattle.ActionForDamage(targetUnit, this.battleUnit, calDmg, isCri, elementRate == 1, elementRate == -1, isBlock, commandData.element, targetUnit.IsDead, hit_num, playEffectBattleEvent);
                        }
                        else if (commandData.value1 > 0)
                        {
                            // A miss on an HP-damaging command still shows a 0-damage display with
                            // no critical, block or element flags.
                            GameBattle.ActionForDamage(targetUnit, this.battleUnit, 0, false, false, false, false, GameDefines.ElementType.Normal, targetUnit.IsDead, hit_num, playEffectBattleEvent);
                        }

                        // ダメージ計算 MP
                        if (isHit && (commandData.value2 > 0))
                        {
                            // MP damage uses only the base Damage step, without the rate steps
                            // applied to HP, and passes no element flags.
                            calDmg = GameBattleCal.Damage(this.battleUnit, targetUnit, commandData.value2, commandData.masterEffect, false, isCri, isBlock);

                            targetUnit.ExecuteDamageMp(calDmg);

                            // ミスされたらダメージは無し
                            GameBattle.ActionForDamage(targetUnit, this.battleUnit, calDmg, isCri, false, false, isBlock, GameDefines.ElementType.Normal, targetUnit.IsDead, hit_num, playEffectBattleEvent);
                        }
                        else if (commandData.value2 > 0)
                        {
                            GameBattle.ActionForDamage(targetUnit, this.battleUnit, 0, false, false, false, false, GameDefines.ElementType.Normal, targetUnit.IsDead, hit_num, playEffectBattleEvent);
                        }
                    }
                    else if (commandData.effectType == MasterEffectModel.CommandType.HEAL || (commandData.effectType == MasterEffectModel.CommandType.HEAL_ITEM) ||
                    (commandData.effectType == MasterEffectModel.CommandType.HEAL_FIX) || (commandData.effectType == MasterEffectModel.CommandType.HEAL_HP_RATE))
                    {
                        // 回復計算 HP
                        if (isHit && (commandData.value1 > 0))
                        {
                            // The heal amount comes from the same Damage calculation as attacks,
                            // with value1 as the base.
                            calDmg = GameBattleCal.Damage(this.battleUnit, targetUnit, commandData.value1, commandData.masterEffect, false, isCri, isBlock);

                            // On a unit with the UNDEAD special effect the heal is applied as
                            // damage, with both element flags false because the rate is fixed at
                            // 0. Otherwise the amount is passed negated to ExecuteDamageHp to
                            // heal, so a calculated 120 is applied as -120.
                            if (targetUnit.CheckEffect((int)BattleConst.EffectType.SPECIAL, (int)BattleConst.Effect.UNDEAD))
                            {
                                // 回復と見せかけたアタック
                                int elementRate = 0;

                                // 計算終了後ダメージを増やす
                                targetUnit.ExecuteDamageHp(calDmg, this.battleUnit, true);

                                // 属性有利不利のダメージ的演出を入れる
                                GameBattle.ActionForDamage(targetUnit, this.battleUnit, calDmg, isCri, elementRate == 1, elementRate == -1, isBlock, commandData.element, targetUnit.IsDead, hit_num, playEffectBattleEvent);
                            }
                            else
                            {
                                // 計算終了後ダメージを増やす
                                targetUnit.ExecuteDamageHp((-1 * calDmg), this.battleUnit, true);

                                GameBattle.ActionForHeal(targetUnit, calDmg);
                            }
                        }

                        // 回復計算 MP
                        if (commandData.effectType != MasterEffectModel.CommandType.HEAL_HP_RATE && isHit && commandData.value2 > 0)
                        {
                            // MP healing is skipped for HEAL_HP_RATE. For the other heal types the
                            // MP amount is negated before ExecuteDamageMp in the same way, and no
                            // display event is queued for it.
                            calDmg = GameBattleCal.Damage(this.battleUnit, targetUnit, commandData.value2, commandData.masterEffect, false, isCri, isBlock);

                            targetUnit.ExecuteDamageMp((-1 * calDmg));
                        }
                    }
                    else
                    {
                        // Effect types that neither damage nor heal always count as hit, so their
                        // status effects apply; calDmg stays 0 for them.
                        isHit = true;
                    }

                    // Status effects apply only to hit targets. The calDmg passed on is the last
                    // amount computed for this target, which is the MP value when both HP and MP
                    // values are set.
                    if (isHit && commandData.masterEffect != null)
                    {
                        if (commandData.masterEffect.EffectStatusList.Count > 0)
                        {
                            // All unit-status entries are applied before any ExcuteEffect call,
                            // each with a rate of 1.
                            foreach (MasterEffectStatusModel tempData in commandData.masterEffect.EffectStatusList)
                            {
                                GameBattleEffect.ExcuteEffectUnitStatus(this.battleUnit, targetUnit, tempData, calDmg, 1f);
                            }

                            foreach (MasterEffectStatusModel tempData in commandData.masterEffect.EffectStatusList)
                            {
                                GameBattleEffect.ExcuteEffect(this.battleUnit, targetUnit, tempData, calDmg, 1f);
                            }

                            // ExcuteEffectOnce runs only while isStart is false, that is, for the
                            // first target to reach this block in the whole action.
                            if (!isStart)
                            {
                                foreach (MasterEffectStatusModel tempData in commandData.masterEffect.EffectStatusList)
                                {
                                    GameBattleEffect.ExcuteEffectOnce(this.battleUnit, targetUnit, tempData, calDmg);
                                }
                            }

                            // This is set only when the effect list is non-empty, so a command
                            // without status entries leaves the one-time effects to a later
                            // target.
                            isStart = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// バトルユニットの保持しているスキル名を出力
        /// </summary>
        public void DebugLogSkillName()
        {
            // スキルを実行
            foreach (Dictionary<int, int> data in this.battleUnit.commands)
            {
                // This reads the same keys as ExecuteCommandAction, so an entry without keys 1 to
                // 3 throws here too; commands without a master skill log nothing.
                int commandType = data[1];
                int commandA1 = data[2];
                int commandA2 = data[3];

                GameCommandModel commandData = new GameCommandModel(this.battleUnit, commandType, commandA1, commandA2);

                if (commandData != null)
                {
                    if (commandData.masterSkill != null)
                    {
                        Debug.Log(commandData.masterSkill.name);
                    }
                }
            }
        }
    }
}
