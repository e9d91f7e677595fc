/*
 * Describes one chosen battle command: the acting unit, an action code, a preferred target unit id
 * and a command id, which for action 2 is a master skill id and for action 3 a user item id.
 * Properties derive the skill, item, effect and its values lazily from those ids, each switching
 * on the action code; action 1 needs no master data and takes its value from the battle config.
 * GetTargetList turns the effect's target code into units through BaseGameBattle, repeating
 * entries per attack count. UsedAction then pays the cost: MP for a skill, a recorded use for an
 * item.
 */
using System.Collections.Generic;

public class GameCommandModel
{
    #region Model
    /// <summary>
    /// Chooses which lookup runs: 2 reads skills, 3 reads items, 1 needs neither.
    /// </summary>
    private int action;
    /// <summary>
    /// Compared with GameBattleUnit.id in GetTargetList; it is only a preference and may be
    /// replaced by another unit.
    /// </summary>
    private int target;
    /// <summary>
    /// For action 2 a master skill id, for action 3 a user item id resolved through UserItemModels
    /// and passed unchanged to AddUseItem.
    /// </summary>
    private int command;
    /// <summary>
    /// gameSkill searches this unit's BattleGameSkills; when it is null the skill model is built
    /// with a null owner.
    /// </summary>
    private GameBattleUnit unit;
    private MasterSkillModel _masterSkill;
    private GameSkillModel _gameSkill;
    private MasterItemModel _masterItem;
    #endregion

    #region 初期化
    public GameCommandModel( GameBattleUnit unit, int action, int target, int command )
    {
        this.unit = unit;
        this.action = action;
        this.target = target;
        this.command = command;
    }
    #endregion

    #region Master
    /// <summary>
    /// マスタースキルデータ
    /// </summary>
    public MasterSkillModel masterSkill
    {
        get {
            // Only a found skill is cached; a failed FindId is retried on the next read, and other
            // actions always get null.
            if (action == 2 && _masterSkill == null) {
                _masterSkill = MasterSkillModels.Instance.FindId(command);
            }            
            return _masterSkill;
        }
    }
    /// <summary>
    /// ゲームスキルデータ
    /// </summary>
    public GameSkillModel gameSkill
    {
        get {
            if (unit != null && masterSkill != null) {
                // Searched again on every read while unit and skill are set, so the stored value
                // is replaced each time and can turn null before the fallback below runs.
                _gameSkill = unit.BattleGameSkills.Find(x => x.masterSkill.id == masterSkill.id);
            }
            if (_gameSkill == null  && masterSkill != null) {
                // Fallback builds a model from the master id alone, so gameSkill is non-null
                // whenever masterSkill is.
                _gameSkill = new GameSkillModel(masterSkill.id, unit);
            }
            return _gameSkill;
        }
    }
    /// <summary>ユーザーアイテムデータ</summary>
    private UserItemModel userItem { get { return UserItemModels.Instance.FindId(command); } }
    /// <summary>
    /// マスターアイテムデータ
    /// </summary>
    public MasterItemModel masterItem
    {
        get {
            // The user item with id command is looked up afresh on each userItem read, until its
            // MasterItem has been cached here.
            if (action == 3 && userItem != null && _masterItem == null) {
                _masterItem = userItem.MasterItem;
            }
            return _masterItem;
        }
    }
    /// <summary>
    /// 実行エフェクトのマスターデータの取得
    /// </summary>
    public MasterEffectModel masterEffect
    {
        get {
            // Only skills and items carry an effect; action 1 and unknown codes give null, so
            // effect-based properties use fixed values for action 1.
            switch (action) {
                case (1):
                    return null;
                case (2):
                    return this.masterSkill == null ? null : this.masterSkill.BattleEffect;
                case (3):
                    return this.masterItem == null ? null : this.masterItem.BattleEffect;
            }
            return null;
        }
    }
    /// <summary>
    /// エフェクトの与える効果１
    /// </summary>
    public int value1
    {
        get {
            switch (action) {
                case (1):
                    // Action 1 reads NormalAttackValue from the battle config on each access; a
                    // missing skill or item gives 0.
                    return MasterDefineModel.GetBattleConfigData().NormalAttackValue;
                case (2):
                    return masterSkill == null ? 0 : masterSkill.value;
                case (3):
                    return masterItem == null ? 0 : masterItem.value;
            }
            return 0;
        }
    }
    /// <summary>
    /// エフェクトの与える効果２
    /// </summary>
    public int value2
    {
        get {
            // Action 1 has no second value and falls through to 0 like unknown codes.
            switch (action) {
                case (2):
                    return masterSkill == null ? 0 : masterSkill.value2;
                case (3):
                    return masterItem == null ? 0 : masterItem.value2;
            }
            return 0;
        }
    }
    /// <summary>
    /// 行動属性
    /// </summary>
    public int element
    {
        get {
            // Element is 1 for action 1, for items and for a missing skill.
            switch (action) {
                case (1):
                    return 1;
                case (2):
                    return masterSkill == null ? 1 : masterSkill.element;
            }
            return 1;
        }
    }
    /// <summary>
    /// 実行エフェクトの対象
    /// </summary>
    public int effectTarget
    {
        get {
            // Action 1 gives 1, the single-target code in GetTargetList; skills and items use the
            // effect's target, and 0 without an effect, which GetTargetList answers with an empty
            // list.
            switch (action) {
                case (1):
                    return 1;
                case (2):
                case (3):
                    return masterEffect == null ? 0 : masterEffect.target;
            }
            return 0;
        }
    }
    /// <summary>
    /// 実行エフェクトの種類
    /// </summary>
    public int effectType
    {
        get {
            // Same pattern as effectTarget: 1 for action 1, the effect's type for skills and
            // items, 0 otherwise.
            switch (action) {
                case (1):
                    return 1;
                case (2):
                case (3):
                    return masterEffect == null ? 0 : masterEffect.type;
            }
            return 0;
        }
    }
    /// <summary>
    /// 蘇生効果
    /// </summary>
    public bool isRevive
    {
        get {
            // Only skills and items can revive; GetTargetList uses this to choose between living
            // and dead candidates.
            switch (action) {
                case (2):
                    return masterSkill == null ? false : masterSkill.IsRevive;
                case (3):
                    return this.masterItem == null ? false : this.masterItem.IsRevive;
            }
            return false;
        }
    }
    /// <summary>
    /// 攻撃回数
    /// </summary>
    public int attackCount
    {
        get {
            // Action 1 strikes once; skills and items read the effect's count, and other codes
            // give 0.
            switch (action) {
                case (1):
                    return 1;
                case (2):
                case (3):
                    return masterEffect.count;
            }
            return 0;
        }
    }
    #endregion
    /// <summary>
    /// 命中判定
    /// </summary>
    public bool IsHit( GameBattleUnit use, GameBattleUnit target )
    {
        switch (action) {
            case (1):
                // Rolls with the user's battleHit minus the target's battleAvoid: 90 and 15 pass
                // 75 to RandHit.
                return GameBattleCal.RandHit(use.battleHit - target.battleAvoid, use);
            case (2):
                int hitAdd1 = 0;
                // A skill gets battleHitAdd minus the target's battleAvoid only when its effect is
                // an attack; other skill effects roll with a bonus of 0.
                if (this.masterEffect.IsAttack()) {
                    hitAdd1 = use.battleHitAdd - target.battleAvoid;
                }
                return GameBattleCal.RandEffectHit(this.masterEffect, hitAdd1, use);
            case (3):
                // Items roll from the effect and user only, so the target's avoidance is not used.
                return GameBattleCal.RandEffectHit(this.masterEffect, use);
        }
        return false;
    }
    /// <summary>
    /// 会心判定
    /// </summary>
    public bool IsCritical( GameBattleUnit use, GameBattleUnit target )
    {
        switch (action) {
            case (1):
                // Action 1 uses the user's battleCritical; no action reads the target's stats for
                // the critical roll.
                return GameBattleCal.RandHit(use.battleCritical, use);
            case (2):
                int hitAdd2 = 0;
                // battleCriticalAdd is added only for attacking skill effects.
                if (this.masterEffect.IsAttack()) {
                    hitAdd2 = use.battleCriticalAdd;
                }
                return GameBattleCal.RandEffectCritical( this.masterEffect, hitAdd2, use );            
            case (3):
                return GameBattleCal.RandEffectCritical( this.masterEffect, use );
        }
        return false;
    }
    /// <summary>
    /// 防御判定
    /// </summary>
    public bool IsBlock( GameBattleUnit target )
    {
        switch (action) {
            case (1):
            case (2):
                // Action 1 and skills roll against the target's battleBlock, passing the target;
                // items are never blocked.
                return GameBattleCal.RandHit(target.battleBlock, target);
        }
        return false;
    }
    /// <summary>
    /// 対象のキャラリストを取得
    /// </summary>
    /// <param name="battleUnit">行動者の情報</param>
    /// <param name="atkCount">攻撃回数</param>
    public List<GameBattleUnit> GetTargetList( GameBattleUnit battleUnit, int atkCount = 1 )
    {
        // Finds the stored target id among all units, whatever their side or state; null when none
        // matches.
        GameBattleUnit _target = BaseGameBattle.UnitManager.UnitList.Find(x => x.id == target);
        //1:top 敵単体
        if (effectTarget == 1) {
            GameBattleUnit _topTarget = null;
            // The stored target is kept only if its state fits the effect: dead for revive, alive
            // otherwise.
            if (_target != null && this.isRevive && _target.IsDead) {
                _topTarget = _target;
            } else if (_target != null && (!this.isRevive) && _target.IsAlive) {
                _topTarget = _target;
            }

            if (_topTarget == null) {
                if (!this.isRevive) {
                    // Passing the actor's IsEnemy makes the picker draw from the opposite side: a
                    // player actor, with IsEnemy false, gets a random living enemy.
                    GameBattleUnit _unit = BaseGameBattle.UnitManager.GetRandUnitForAlive(battleUnit.IsEnemy, battleUnit);
                    if(_unit == null) {
                        // With no living unit on that side, GetLastUnitForDead with the negated
                        // flag lists the same opposing side and returns its unit with the highest
                        // deadNum, even though it is dead.
                        _unit = BaseGameBattle.UnitManager.GetLastUnitForDead(!battleUnit.IsEnemy);
                    }
                    _topTarget = _unit;
                } else if (this.isRevive) {
                    // Revive picks a random dead unit of the opposing side, with no fallback, so
                    // none found means an empty result.
                    GameBattleUnit _unit = BaseGameBattle.UnitManager.GetRandUnitForDead(battleUnit.IsEnemy, battleUnit);
                    _topTarget = _unit;
                }
            }
            
            if (_topTarget == null) {
                return new List<GameBattleUnit>();
            }
            // One unit repeated once per attack: atkCount 3 gives [t, t, t]. The constructor
            // argument only sets capacity.
            List<GameBattleUnit> _topTargetUnits = new List<GameBattleUnit>(atkCount);
            for (int i = 0; i < atkCount; i++) {
                _topTargetUnits.Add(_topTarget);
            }
            return _topTargetUnits;
        }
        //2:top 味方単体
        else if (effectTarget == 2) {
            GameBattleUnit _topTarget = null;
            if (_target != null && this.isRevive && _target.IsDead) {
                _topTarget = _target;
            } else if (_target != null && (!this.isRevive) && _target.IsAlive) {
                _topTarget = _target;
            }            

            if (_topTarget == null) {
                if (!this.isRevive) {
                    // Negating IsEnemy points the random pick at the actor's own side, and
                    // GetLastUnitForDead(battleUnit.IsEnemy) also lists the own side.
                    GameBattleUnit _unit = BaseGameBattle.UnitManager.GetRandUnitForAlive(!battleUnit.IsEnemy, battleUnit);
                    if (_unit == null) {
                        _unit = BaseGameBattle.UnitManager.GetLastUnitForDead(battleUnit.IsEnemy);
                    }
                    _topTarget = _unit;
                } else if (this.isRevive) {
                    GameBattleUnit _unit = BaseGameBattle.UnitManager.GetRandUnitForDead(!battleUnit.IsEnemy, battleUnit);
                    _topTarget = _unit;
                }
            }
            if (_topTarget == null) {
                return new List<GameBattleUnit>();
            }
            List<GameBattleUnit> _topTargetUnits = new List<GameBattleUnit>(atkCount);
            for (int i = 0; i < atkCount; i++) {
                _topTargetUnits.Add(_topTarget);
            }
            return _topTargetUnits;
        }
        //3:敵全員
        else if (effectTarget == 3) {
            List<GameBattleUnit> _units = null;
            // These use BaseGameBattle's own list methods, not UnitManager, with the side chosen
            // relative to the actor.
            if (!battleUnit.IsEnemy) {
                if (!this.isRevive) {
                    _units = BaseGameBattle.GetUnitByAliveEnemies();
                } else {
                    _units = BaseGameBattle.GetUnitByDeadEnemies();
                }
            } else {
                if (!this.isRevive) {
                    _units = BaseGameBattle.GetUnitByAlivePlayers();
                } else {
                    _units = BaseGameBattle.GetUnitByDeadPlayers();
                }
            }
            // The whole side is appended once per attack: living enemies a and b with atkCount 2
            // give [a, b, a, b]; an empty side gives an empty list.
            List<GameBattleUnit> _targetUnits = new List<GameBattleUnit>(atkCount);
            for (int i = 0; i < atkCount; i++) {
                _targetUnits.AddRange(_units);
            }
            return _targetUnits;
        }
        //4:味方全員
        else if (effectTarget == 4) {
            List<GameBattleUnit> _units = null;
            // Mirror of the previous branch for the actor's own side.
            if (!battleUnit.IsEnemy) {
                if (!this.isRevive) {
                    _units = BaseGameBattle.GetUnitByAlivePlayers();
                } else {
                    _units = BaseGameBattle.GetUnitByDeadPlayers();
                }
            } else {
                if (!this.isRevive) {
                    _units = BaseGameBattle.GetUnitByAliveEnemies();
                } else {
                    _units = BaseGameBattle.GetUnitByDeadEnemies();
                }
            }
            List<GameBattleUnit> _targetUnits = new List<GameBattleUnit>(atkCount);
            for (int i = 0; i < atkCount; i++) {
                _targetUnits.AddRange(_units);
            }
            return _targetUnits;
        }
        //5:自分
        else if (effectTarget == 5) {
            // With a null actor this branch falls through to the empty list at the end.
            if (battleUnit != null) {
                List<GameBattleUnit> _targetUnits = new List<GameBattleUnit>(atkCount);
                for (int i = 0; i < atkCount; i++) {
                    _targetUnits.Add(battleUnit);
                }
                return _targetUnits;
            }
        }
        //6:ランダム 敵（攻撃回数分、重複あり）
        else if (effectTarget == 6) {
            // isOnce false makes each of the atkCount picks independent, so one unit can be hit
            // several times; the result has atkCount entries unless the side is empty.
            List<GameBattleUnit> _units = !this.isRevive 
                ? BaseGameBattle.UnitManager.GetRandUnitForAlives(battleUnit.IsEnemy, atkCount, battleUnit, false)
                : BaseGameBattle.UnitManager.GetRandUnitForDeads(battleUnit.IsEnemy, atkCount, battleUnit, false);
            return _units;
        }
        //7:ランダム 味方（攻撃回数分、重複あり）
        else if (effectTarget == 7) {
            List<GameBattleUnit> _units = !this.isRevive
                ? BaseGameBattle.UnitManager.GetRandUnitForAlives(!battleUnit.IsEnemy, atkCount, battleUnit, false)
                : BaseGameBattle.UnitManager.GetRandUnitForDeads(!battleUnit.IsEnemy, atkCount, battleUnit, false);
            return _units;
        }
        //10:ランダム 敵2体
        else if (effectTarget == 10) {
            // Picks up to 2 distinct units (isOnce defaults to true), fewer if the side is
            // smaller, then repeats the set per attack: one candidate and atkCount 2 give [a, a].
            List<GameBattleUnit> _units = !this.isRevive
                ? BaseGameBattle.UnitManager.GetRandUnitForAlives(battleUnit.IsEnemy, 2, battleUnit)
                : BaseGameBattle.UnitManager.GetRandUnitForDeads(battleUnit.IsEnemy, 2, battleUnit);
            List<GameBattleUnit> _targetUnits = new List<GameBattleUnit>(atkCount);
            for (int i = 0; i < atkCount; i++) {
                _targetUnits.AddRange(_units);
            } 
            return _targetUnits;
        }
        //11:ランダム 敵3体
        else if (effectTarget == 11) {
            // Same pattern with up to 3 distinct opposing units.
            List<GameBattleUnit> _units = !this.isRevive 
                ? BaseGameBattle.UnitManager.GetRandUnitForAlives(battleUnit.IsEnemy, 3, battleUnit)
                : BaseGameBattle.UnitManager.GetRandUnitForDeads(battleUnit.IsEnemy, 3, battleUnit);
            List<GameBattleUnit> _targetUnits = new List<GameBattleUnit>(atkCount);
            for (int i = 0; i < atkCount; i++) {
                _targetUnits.AddRange(_units);
            }
            return _targetUnits;
        }
        //12:ランダム 敵4体
        else if (effectTarget == 12) {
            // Same pattern with up to 4 distinct opposing units.
            List<GameBattleUnit> _units = !this.isRevive 
                ? BaseGameBattle.UnitManager.GetRandUnitForAlives(battleUnit.IsEnemy, 4, battleUnit)
                : BaseGameBattle.UnitManager.GetRandUnitForDeads(battleUnit.IsEnemy, 4, battleUnit);
            List<GameBattleUnit> _targetUnits = new List<GameBattleUnit>(atkCount);
            for (int i = 0; i < atkCount; i++) {
                _targetUnits.AddRange(_units);
            }
            return _targetUnits;
        }
        //13:ランダム 味方2体
        else if (effectTarget == 13) {
            // Codes 13 to 15 negate IsEnemy, drawing 2, 3 or 4 distinct units from the actor's own
            // side.
            List<GameBattleUnit> _units = !this.isRevive 
                ? BaseGameBattle.UnitManager.GetRandUnitForAlives(!battleUnit.IsEnemy, 2, battleUnit)
                : BaseGameBattle.UnitManager.GetRandUnitForDeads(!battleUnit.IsEnemy, 2, battleUnit);
            List<GameBattleUnit> _targetUnits = new List<GameBattleUnit>(atkCount);
            for (int i = 0; i < atkCount; i++) {
                _targetUnits.AddRange(_units);
            }
            return _targetUnits;
        }
        //14:ランダム 味方3体
        else if (effectTarget == 14) {
            List<GameBattleUnit> _units =  !this.isRevive
                ? BaseGameBattle.UnitManager.GetRandUnitForAlives(!battleUnit.IsEnemy, 3, battleUnit)
                : BaseGameBattle.UnitManager.GetRandUnitForDeads(!battleUnit.IsEnemy, 3, battleUnit);
            List<GameBattleUnit> _targetUnits = new List<GameBattleUnit>(atkCount);
            for (int i = 0; i < atkCount; i++) {
                _targetUnits.AddRange(_units);
            }
            return _targetUnits;
        }
        //15:ランダム 味方4体
        else if (effectTarget == 15) {
            List<GameBattleUnit> _units = !this.isRevive 
                ? BaseGameBattle.UnitManager.GetRandUnitForAlives(!battleUnit.IsEnemy, 4, battleUnit)
                : BaseGameBattle.UnitManager.GetRandUnitForDeads(!battleUnit.IsEnemy, 4, battleUnit);
            List<GameBattleUnit> _targetUnits = new List<GameBattleUnit>(atkCount);
            for (int i = 0; i < atkCount; i++) {
                _targetUnits.AddRange(_units);
            }
            return _targetUnits;
        }
        // Codes not handled above, such as 0, 8 and 9, yield an empty list.
        return new List<GameBattleUnit>();
    }
    /// <summary>
    /// 使用した時の行動処理
    /// </summary>
    public bool UsedAction( List<GameBattleUnit> targets, GameBattleUnit usedUnit)
    {  
        if (action == 2) {
            bool _isNoEffect = false;
            // A skill whose target list CustomList.IsEmpty reports as empty has no effect: it
            // returns false and spends no MP.
            if (!_isNoEffect && CustomList.IsEmpty(targets)) {
                _isNoEffect = true;
            }
            if (_isNoEffect) {
                return false;
            }
            // Cost and skill id come from gameSkill, which falls back to a fresh model when the
            // unit does not list the skill.
            usedUnit.ExecuteConsumeMp(gameSkill.consume, gameSkill.MasterSkillId);
        } else if (action == 3) {
            // An item use is recorded by command id whatever the targets; action 1 and items both
            // return true.
            BaseGameBattle.ItemManger.AddUseItem(this.command);
        }        
        return true;
    }
}
