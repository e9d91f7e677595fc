/*
 * Wraps a master skill id for one battle unit and resolves the master skill record on first use,
 * then caches it. It answers whether the unit can use the skill now, based on its current skill MP
 * and action flags. It also classifies the skill by whether its battle effects count as quiz
 * effects under GameValue.IsEffectQuiz.
 */
using System.Collections.Generic;

public class GameSkillModel
{
    private GameBattleUnit gameBattleUnit;

    private int spType;

    private MasterSkillModel masterSkill_;

    private int masterSkillId = -1;

    /// <summary>
    /// Without a type, spType stays 0, so IsSp1 is false.
    /// </summary>
    public GameSkillModel(int masterSkillId, GameBattleUnit unit)
    {
        this.gameBattleUnit = unit;
        this.masterSkillId = masterSkillId;
    }

    public GameSkillModel(int masterSkillId, GameBattleUnit unit, int type)
    {
        this.gameBattleUnit = unit;
        this.masterSkillId = masterSkillId;
        this.spType = type;
    }

    public GameSkillModel(InterfaceModel unit, int masterSkillId, int type)
    {
        this.masterSkillId = masterSkillId;
        // The as cast leaves gameBattleUnit null when unit is not a GameBattleUnit, and
        // IsEnableUsedSkill then returns false.
        this.gameBattleUnit = (unit as GameBattleUnit);
        this.spType = type;
    }

    public bool IsSp1
    {
        get
        {
            return this.spType == 1;
        }
    }

    public int MasterSkillId
    {
        get
        {
            return this.masterSkillId;
        }
    }

    public MasterSkillModel masterSkill
    {
        get
        {
            if (this.masterSkill_ == null)
            {
                this.masterSkill_ = MasterSkillModels.Instance.FindId(this.masterSkillId);
            }
            return this.masterSkill_;
        }
    }

    public int consume
    {
        get
        {
            return this.masterSkill.consume;
        }
    }

    public bool IsQuickSkill
    {
        get
        {
            return !this.masterSkill.isSpSkill;
        }
    }

    /// <summary>
    /// True only when there is a unit, its MP for this skill covers the cost, and both IsAction and
    /// IsSkillAction hold. For example, 40 MP against a cost of 50 gives false.
    /// </summary>
    public bool IsEnableUsedSkill()
    {
        bool result = false;
        if (this.gameBattleUnit != null)
        {
            int num = this.gameBattleUnit.SkillNowMp(this.MasterSkillId);
            if (num >= this.consume)
            {
                result = true;
            }
            if (result)
            {
                if (!this.gameBattleUnit.IsAction || !this.gameBattleUnit.IsSkillAction)
                {
                    result = false;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// True only when there is at least one effect and every effect is a quiz effect; an empty
    /// effect list gives false.
    /// </summary>
    public bool IsQuizSkillOnly()
    {
        bool result = false;
        if (this.masterSkill != null)
        {
            List<MasterEffectStatusModel> addBattleEffect = this.masterSkill.AddBattleEffect;
            foreach (MasterEffectStatusModel masterEffectStatusModel in addBattleEffect)
            {
                bool flag = GameValue.IsEffectQuiz(masterEffectStatusModel.effect);
                if (!flag)
                {
                    return false;
                }
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// True when any effect is a quiz effect; the loop stops at the first match.
    /// </summary>
    public bool IsQuizSkill()
    {
        bool flag = false;
        if (this.masterSkill != null)
        {
            List<MasterEffectStatusModel> addBattleEffect = this.masterSkill.AddBattleEffect;
            foreach (MasterEffectStatusModel masterEffectStatusModel in addBattleEffect)
            {
                flag = GameValue.IsEffectQuiz(masterEffectStatusModel.effect);
                if (flag)
                {
                    break;
                }
            }
        }
        return flag;
    }
}
