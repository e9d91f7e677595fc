/*
 * Keeps the state of one battle participant and works out its derived battle values. Most integer
 * stats live in one dictionary under fixed integer keys, read and written through GetInt and
 * SetInt, next to skill ids, per-skill MP, equipment ids and a status-effect container. Each
 * constructor fills identity fields first and then computes base stats through GameCalc using the
 * passive and equipment effect lists. It then calls SetDatas, and usually Init, which sets current
 * HP and MP, applies forced starting effects and registers the unit with
 * BaseGameBattle.UnitManager. During battle, getters combine stored stats with effect and passive
 * values, the AI and command methods fill the command list, and GenerateJsonString, the JSON
 * constructor and the Unity serialization callbacks move the state in and out.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Randoms;
using Battle;

/// <summary>
/// バトルユニットのデータ管理
/// </summary>
[System.Serializable]
public class GameBattleUnit : ISerializationCallbackReceiver
{
    /// <summary>
    /// Backs almost every int property below under its fixed key; a key that was never set reads as
    /// the getter's default, usually -1. Unity does not serialize a Dictionary, so
    /// OnBeforeSerialize copies it into dataKeys and dataValues.
    /// </summary>
    Dictionary<int, int> dataInt = new Dictionary<int, int>();
    [SerializeField]
    List<int> equipItemList = new List<int>();
    /// <summary>
    /// Per-skill MP keyed by master skill id. The constructors add entries only for validDupSkills,
    /// starting at 0. ExecuteDamageMp changes every entry at once.
    /// </summary>
    Dictionary<int, int> skillMps = new Dictionary<int, int>();
    [SerializeField]
    List<int> skills = new List<int>();
    /// <summary>
    /// Cache of GetPassiveValue results, one entry per effect key, filled on the first lookup and
    /// returned unchanged after that.
    /// </summary>
    public Dictionary<int, int> passiveValues = new Dictionary<int, int>();
    [SerializeField]
    GameBattleUnitEffect buEffect = new GameBattleUnitEffect();
    BattleUnitButton _reference;
    int _unitBeforeExp;
    /// <summary>
    /// Pending battle commands, one dictionary per action, written by SetCommand and emptied by
    /// ResetCommand.
    /// </summary>
    List<Dictionary<int, int>> _commands = new List<Dictionary<int, int>>();
    int _preTurnHp;
    /// <summary>
    /// Built lazily from skills on first access; later edits to skills do not rebuild it.
    /// </summary>
    List<MasterSkillModel> battleSkills_ = null;
    List<GameSkillModel> battleGameSkills_ = null;
    /// <summary>
    /// Lazy caches of effect statuses filtered by targetBit and partyTargetBit. Whatever those
    /// values are on first access decides the contents for the life of the unit.
    /// </summary>
    List<MasterEffectStatusModel> passiveEffectStatusList = null;
    List<MasterEffectStatusModel> equipEffectStatusList = null;
    [SerializeField]
    Randoms.RandomBase randAct = new Randoms.Xorshift();
    [SerializeField]
    Randoms.RandomBase rand = new Randoms.Xorshift();
    /// <summary>
    /// Lazily resolved from masterUnitId by the masterUnit property.
    /// </summary>
    MasterUnitModel _masterUnit = null;
    GameBattleSystemManager.GameBattleData gameBattleData = null;
    [SerializeField]
    List<int> dataKeys;
    [SerializeField]
    List<int> dataValues;
    [SerializeField]
    List<int> mpKeys;
    [SerializeField]
    List<int> mpValues;

    /// <summary>
    /// Builds a player unit from a user-owned unit, optionally with extra passive skills and
    /// equipment item ids.
    /// </summary>
    public GameBattleUnit(UserUnitModel unit, int member, int pTargetBit, List<MasterSkillModel> passiveSkills = null, List<int> equipList = null) {
        if (passiveSkills == null) {
            passiveSkills = unit.PassiveSkillList;
        }
		else {
			// Copies the caller's list before adding the unit's own passives, so the list passed
			// in is not changed.
			passiveSkills = new List<MasterSkillModel> (passiveSkills);
			passiveSkills.AddRange (unit.PassiveSkillList);
		}
        passiveSkills = CustomList.RemoveDistinct(passiveSkills);
        //装備リスト追加
        if (!CustomList.IsEmpty(equipList))
        {
            equipItemList.AddRange(equipList);
        }
        // Each active skill gets a starting MP of 0. Dictionary.Add throws if validDupSkills holds
        // the same id twice.
        foreach(MasterSkillModel ms in unit.validDupSkills)
        {
            skills.Add(ms.id);
            skillMps.Add(ms.id, 0);
        }
        if (!CustomList.IsEmpty(passiveSkills))
        {
			foreach (MasterSkillModel pSkill in passiveSkills)
            {
				// Null passive entries are skipped here.
				if (pSkill == null)
				{
					continue;
				}

                skills.Add(pSkill.id);
            }
        }
        // Removes duplicates, since a passive skill may also be among the active skills.
        skills = CustomList.RemoveDistinct(skills);

        // The id comes from the number of units the manager holds now; this unit registers itself
        // later, in Init.
        id = BaseGameBattle.UnitManager.UnitCount + 1;
        unitLv = unit.lv;
        elementSub = unit.element;
        partyTargetBit = pTargetBit;

        unitType = (int)BattleConst.TargetType.PLAYER;
        unitImageId = unit.masterUnit.imageId;
        unitRoutine = -1;
        partyMember = member;

        masterId = unit.id;
        masterUnitId = unit.masterUnitId;
        attackWeaponType = -1;
        IsShowSp = true;
        IsShowTurn = false;
        actTurn = 1;

		// Stats are computed only after masterUnitId, partyTargetBit and equipItemList are set.
		// The effect-list getters filter on targetBit, which needs masterUnit for element and
		// attack type, and they cache their first result.
		hp                = GameCalc.FixedBattleHp               (unit, PassiveEffectStatusList, EquipEffectStatusList);
		mp                = GameCalc.FixedBattleMp               (unit, PassiveEffectStatusList, EquipEffectStatusList);
		atk               = GameCalc.FixedBattleAtk              (unit, PassiveEffectStatusList, EquipEffectStatusList);
		def               = GameCalc.FixedBattleDef              (unit, PassiveEffectStatusList, EquipEffectStatusList);
		// spd is fixed at 0, so battleSpd is 0 whatever speed effects apply, because 0 times any
		// rate floors to 0.
		spd               = 0;
		mat               = GameCalc.FixedBattleMat              (unit, PassiveEffectStatusList, EquipEffectStatusList);
		mdf               = GameCalc.FixedBattleMdf              (unit, PassiveEffectStatusList, EquipEffectStatusList);
		hit               = GameCalc.FixedBattleHit              (unit, PassiveEffectStatusList, EquipEffectStatusList);
		avoid             = GameCalc.FixedBattleAvoid            (unit, PassiveEffectStatusList, EquipEffectStatusList);
		critical          = GameCalc.FixedBattleCritical         (unit, PassiveEffectStatusList, EquipEffectStatusList);
		block             = GameCalc.FixedBattleBlock            (unit, PassiveEffectStatusList, EquipEffectStatusList);

        // SetDatas needs unitType to be set because it picks player or enemy battle data through
        // IsPlayer. Init then fills current HP and MP and registers the unit.
        SetDatas();
        Init();
    }

    /// <summary>
    /// Builds a unit from a game unit model, as an enemy or as a friendly unit depending on
    /// isEnemy. Both sides use the same stat path.
    /// </summary>
    public GameBattleUnit(GameUnitModel unit, int member, int pTargetBit, bool isEnemy, List<MasterSkillModel> passiveSkills = null, List<int> equipList = null) {
        if (passiveSkills == null) {
            passiveSkills = unit.PassiveSkillList;
        }
        else {
            passiveSkills = new List<MasterSkillModel>(passiveSkills);
            passiveSkills.AddRange(unit.PassiveSkillList);
        }
        passiveSkills = CustomList.RemoveDistinct(passiveSkills);
        //装備リスト追加
        if (!CustomList.IsEmpty(equipList))
        {
            equipItemList.AddRange(equipList);
        }
        foreach(MasterSkillModel ms in unit.validDupSkills)
        {
            skills.Add(ms.id);
            skillMps.Add(ms.id, 0);
        }
        // Each passive skill id is appended after the active ones.
        foreach (MasterSkillModel pSkill in passiveSkills)
        {
            skills.Add(pSkill.id);
        }

        id = BaseGameBattle.UnitManager.UnitCount + 1;
        unitLv = unit.lv;
        this.elementSub = unit.element;
        this.partyTargetBit = pTargetBit;

        // FRIEND still counts as a player side in IsPlayer, so such units take
        // PlayerGameBattleData in SetDatas.
        unitType = isEnemy ? (int)BattleConst.TargetType.ENEMY : (int)BattleConst.TargetType.FRIEND;
        unitImageId = unit.masterUnit.imageId;
        unitRoutine = -1;
        partyMember = member;

        masterId = unit.id;
        userId = unit.userId;
        deadTurn = 0;
        masterUnitId = unit.masterUnitId;
        attackWeaponType = -1;
        actTurn = 1;


		hp                = GameCalc.FixedBattleHp               (unit, PassiveEffectStatusList, EquipEffectStatusList);
		mp                = GameCalc.FixedBattleMp               (unit, PassiveEffectStatusList, EquipEffectStatusList);
		atk               = GameCalc.FixedBattleAtk              (unit, PassiveEffectStatusList, EquipEffectStatusList);
		def               = GameCalc.FixedBattleDef              (unit, PassiveEffectStatusList, EquipEffectStatusList);
		spd               = 0;
		mat               = GameCalc.FixedBattleMat              (unit, PassiveEffectStatusList, EquipEffectStatusList);
		mdf               = GameCalc.FixedBattleMdf              (unit, PassiveEffectStatusList, EquipEffectStatusList);
		hit               = GameCalc.FixedBattleHit              (unit, PassiveEffectStatusList, EquipEffectStatusList);
		avoid             = GameCalc.FixedBattleAvoid            (unit, PassiveEffectStatusList, EquipEffectStatusList);
		critical          = GameCalc.FixedBattleCritical         (unit, PassiveEffectStatusList, EquipEffectStatusList);
		block             = GameCalc.FixedBattleBlock            (unit, PassiveEffectStatusList, EquipEffectStatusList);

        IsShowSp = true;
        IsShowTurn = false;
        // With the rank-battle adjustment on, hp, atk and mat are scaled by the rate, while def
        // and mdf use the rate capped at 1. For example, with rate 1.5, hp 1000 becomes 1500 but
        // def 200 stays 200; with rate 0.8, def 200 becomes 160. The int casts truncate.
        if (isEnemy) {
            if (BaseGameBattle.IsRankBattleEnemyUnitAdjust()) {
                float rate = BaseGameBattle.GetEnemyUnitStatusRate();
                hp = (int)(hp * rate);
                atk = (int)(atk * rate);
                mat = (int)(mat * rate);
                if (rate >= 1f) {
                    rate = 1f;
                }
                def = (int)(def * rate);
                mdf = (int)(mdf * rate);
            }
        }

        SetDatas();
        Init();
    }

    /// <summary>
    /// Builds an enemy from master enemy data, with drops and without equipment. With isInit false,
    /// the unit is seeded but not initialized or registered.
    /// </summary>
    public GameBattleUnit(MasterEnemyModel unit, int member, int pTargetBit, bool isInit = true) {
        List<MasterSkillModel> passiveSkills = unit.PassiveSkillList;
        foreach (MasterSkillModel ms in unit.validDupSkills)
        {
            skills.Add(ms.id);
            skillMps.Add(ms.id, 0);
        }
        foreach (MasterSkillModel pSkill in passiveSkills)
        {
            skills.Add(pSkill.id);
        }
        skills = CustomList.RemoveDistinct(skills);

        id = BaseGameBattle.UnitManager.UnitCount + 1;
        unitLv = unit.lv;
        elementSub = unit.element;
        partyTargetBit = pTargetBit;

        unitType = (int)BattleConst.TargetType.ENEMY;
        unitImageId = unit.masterUnit.imageId;
        // unitRoutine holds the master enemy id here, whereas the other constructors store -1.
        this.unitRoutine = unit.id;
        partyMember = member;

        masterId = unit.id;
        // Gold is scaled by the user's payment-bonus money rate and truncated; for example, 150
        // gold at rate 1.2 gives 180.
        dropGold = GameBattleDrops.GetDropMoney(member);
        dropGold = (int)(dropGold * UserModel.myUser.GetNowPaymentBonus.GetBattleMoneyRate);
        // A missing drop item or drop unit is stored as -1.
        dropItem = GameBattleDrops.GetDropItem(member) != null ? GameBattleDrops.GetDropItem(member).id : -1;
        dropUnit = GameBattleDrops.GetDropUnit(member) != null ? GameBattleDrops.GetDropUnit(member).id : -1;
        masterUnitId = unit.masterUnitId;
        deadTurn = 0;
        attackWeaponType = -1;
        IsShowSp = false;
        IsShowTurn = true;
        actTurn = 1;

        hp     = GameCalc.FixedBattleHp   (unit, PassiveEffectStatusList, EquipEffectStatusList);
        mp     = GameCalc.FixedBattleMp   (unit, PassiveEffectStatusList, EquipEffectStatusList);
        atk    = GameCalc.FixedBattleAtk  (unit, PassiveEffectStatusList, EquipEffectStatusList);
        def    = GameCalc.FixedBattleDef  (unit, PassiveEffectStatusList, EquipEffectStatusList);
        spd    = 0;
        mat    = GameCalc.FixedBattleMat  (unit, PassiveEffectStatusList, EquipEffectStatusList);
        mdf    = GameCalc.FixedBattleMdf  (unit, PassiveEffectStatusList, EquipEffectStatusList);
        hit    = GameCalc.FixedBattleHit  (unit, PassiveEffectStatusList, EquipEffectStatusList);
        avoid  = GameCalc.FixedBattleAvoid(unit, PassiveEffectStatusList, EquipEffectStatusList);
        critical  = GameCalc.FixedBattleCritical(unit, PassiveEffectStatusList, EquipEffectStatusList);
        block  = GameCalc.FixedBattleBlock(unit, PassiveEffectStatusList, EquipEffectStatusList);

        SetDatas();
        // Skipping Init leaves nowHp unset, so it reads -1 and IsDead is true until something sets
        // HP.
        if (!isInit)
        {
            return;
        }
        Init();
    }

    /// <summary>
    /// Restores a unit from GenerateJsonString output. Keys "1" (data ints) and "4" (skill ids) are
    /// required and throw KeyNotFoundException if absent; "5", "6", "3" and "7" are optional.
    /// </summary>
    public GameBattleUnit(string jsonString)
    {
        Dictionary<string, object> dic = JsonObject.JsonDecode(jsonString) as Dictionary<string, object>;
        Dictionary<string, object> listDic = dic["1"] as Dictionary<string, object>;
        var skillsObj = dic["4"] as List<object>;

        dataInt = new Dictionary<int, int>();
        skills = new List<int>();

        foreach(var pair in listDic)
        {
            int key = int.Parse(pair.Key);
            // Values go through ToString and int.Parse, so each must print as a plain integer.
            int value = int.Parse(pair.Value.ToString());
            dataInt.Add(key, value);
        }

        foreach(object obj in skillsObj)
        {
            skills.Add(int.Parse(obj.ToString()));
        }

        object mpObject = null;
        if (dic.TryGetValue("5", out mpObject)) {
            // skillMps starts empty from its field initializer, so only the stored entries end up
            // in it.
            skillMps.Clear();
            Dictionary<string, object> mpDic = mpObject as Dictionary<string, object>;
            foreach (var pair in mpDic) {
                int key = int.Parse(pair.Key);
                int value = int.Parse(pair.Value.ToString());
                skillMps.Add(key, value);
            }
        }

        object equipListObject = null;
        if (dic.TryGetValue("6", out equipListObject))
        {
            equipItemList = new List<int>();
            var equipListObj = equipListObject as List<object>;
            foreach(object obj in equipListObj)
            {
                // Equipment ids use Convert.ToInt32, which accepts any numeric type the decoder
                // produced.
                equipItemList.Add(Convert.ToInt32(obj));
            }
        }

        // Effects are cleared first. Then key "3", a list of int dictionaries, goes to SetOldData,
        // and after that key "7", a JSON string, goes to SetJson.
        buEffect.AllClear();
        object effectObject = null;
        if (dic.TryGetValue("3", out effectObject)) {
            var effectLObj = effectObject as List<object>;
            var listList = new List<Dictionary<int, int>>();
            foreach (var obj in effectLObj) {
                var lastObj = obj as Dictionary<string, object>;
                var lastDic = new Dictionary<int, int>();
                foreach (var pair in lastObj) {
                    int key = int.Parse(pair.Key);
                    int value = int.Parse(pair.Value.ToString());
                    lastDic.Add(key, value);
                }
                listList.Add(lastDic);
            }
            if (!CustomList.IsEmpty(listList)) {
                buEffect.SetOldData(listList);
            }
        }

        object buEffectObject = null;
        if (dic.TryGetValue("7", out buEffectObject)) {
            string jsonString2 = buEffectObject as string;
            buEffect.SetJson(jsonString2);
        }

        // SetDatas reuses the seeds stored under data keys 48 and 49, so the generators restart
        // from the saved seeds. The unit registers directly without Init, so the restored HP, MP
        // and effects are kept rather than reset.
        SetDatas();
        BaseGameBattle.UnitManager.Add(this);
    }

	/// <summary>
	/// Leaves every field at its initializer; dataInt stays empty, so every int property reads its
	/// default.
	/// </summary>
	public GameBattleUnit()
	{
	}

    public BattleUnitButton reference { get { return _reference; } set { _reference = value; } }
    public int unitBeforeExp { get { return _unitBeforeExp; } set { _unitBeforeExp = value; } }
    public GameObject gameObject { get { return reference == null ? null : reference.gameObject; } }
    public string DisplayName
    {
        get
        {
            if (masterUnit != null)
            {
                return masterUnit.name;
            }
            return string.Empty;
        }
    }
    /// <summary>
    /// Read live from masterUnit, falling back to NON. The element stored under key 23 at
    /// construction is kept separately.
    /// </summary>
    public int element { get { return masterUnit == null ? (int)BattleConst.ElementType.NON : masterUnit.element; } }

    /// <summary>
    /// The key numbers are part of the saved format, because dataInt is written out under JSON key
    /// 1 and through Unity serialization. Renumbering a key makes restored units read defaults.
    /// </summary>
    public int id { get { return GetInt(1); } set { SetInt(1, value); } }
    public int unitLv { get { return GetInt(10); } set { SetInt(10, value); } }
    public int hp { get { return GetInt(11); } set { SetInt(11, value); } }
    public int mp { get { return GetInt(12); } set { SetInt(12, value); } }
    public int atk { get { return GetInt(13); } set { SetInt(13, value); } }
    public int def { get { return GetInt(14); } set { SetInt(14, value); } }
    /// <summary>
    /// spd and waitTurn default to 0 when unset; the other int getters default to -1.
    /// </summary>
    int spd { get { return GetInt(15, 0); } set { SetInt(15, value); } }
    public int mat { get { return GetInt(16); } set { SetInt(16, value); } }
    public int mdf { get { return GetInt(17); } set { SetInt(17, value); } }
    int attackWeaponType { get { return GetInt(18); } set { SetInt(18, value); } }
    public int unitType { get { return GetInt(19); } set { SetInt(19, value); } }
    int unitImageId { get { return GetInt(20); } set { SetInt(20, value); } }
    public int unitRoutine { get { return GetInt(21); } set { SetInt(21, value); } }
    public int partyMember { get { return GetInt(22); } set { SetInt(22, value); } }
    int elementSub { get { return GetInt(23); } set { SetInt(23, value); } }//ステータス計算用
    public int nowHp { get { return GetInt(24); } set { SetInt(24, value); } }
    public int nowMp { get { return GetInt(25); } set { SetInt(25, value); } }
    public int hit { get { return GetInt(26); } set { SetInt(26, value); } }
    public int avoid { get { return GetInt(27); } set { SetInt(27, value); } }
    public int critical { get { return GetInt(28); } set { SetInt(28, value); } }
    public int masterId { get { return GetInt(29); } set { SetInt(29, value); } }
    public int block { get { return GetInt(30); } set { SetInt(30, value); } }
    public int reviveCount { get { return GetInt(32); } set { SetInt(32, value); } }
    public int dropItem { get { return GetInt(33); } set { SetInt(33, value); } }
    public int dropUnit { get { return GetInt(34); } set { SetInt(34, value); } }
    public int dropGold { get { return GetInt(35); } set { SetInt(35, value); } }
    public int actTurn { get { return GetInt(40); } set { SetInt(40, value); } }//行動回数（デフォルト：１）＊連続行動の場合１以上
    public int userId { get { return GetInt(41); } set { SetInt(41, value); } }
    public int deadTurn { get { return GetInt(42); } set { SetInt(42, value); } }//死んだターン
    public int masterUnitId { get { return GetInt(43); } set { SetInt(43, value); } }

    public int deadNum { get { return GetInt(44); } set { SetInt(44, value); } }
    public int waitTurn { get { return GetInt(45, 0); } set { SetInt(45, value); } }
    /// <summary>
    /// Stored as 1 or 0; any positive stored value reads true.
    /// </summary>
    public bool isGetDrop { get { return GetInt(46) > 0; } set { SetInt(46, value ? 1 : 0); } }
    public int damageRateNum { get { return GetInt(47); } set { SetInt(47, value); } }//ダメージ倍率　100が等倍
    int randomSeed { get { return GetInt(48); } set { SetInt(48, value); } }
    /// <summary>
    /// The -1 default means unseeded, and SetDatas draws a new seed when it sees a negative value.
    /// </summary>
    int randomActionSeed { get { return GetInt(49, -1); } set { SetInt(49, value); } }

    /// <summary>
    /// A negative stored rate, including the unset -1, is replaced with 100 and written back before
    /// conversion; for example, 150 gives 1.5f and an unset value gives 1.0f.
    /// </summary>
    public float CalcDamageRateNum { 
        get { 
            int dRateNum = this.damageRateNum;
            if (dRateNum < 0) {
                dRateNum = 100;
                this.damageRateNum = dRateNum;
            }
            return dRateNum * 0.01f;
        }
    }//ダメージ倍率換算

   public bool IsShowSp { get { return GetInt(50) > 0; } set { SetInt(50, value ? 1 : 0); } }

   public bool IsShowTurn { get { return GetInt(51) > 0; } set { SetInt(51, value ? 1 : 0); } }

   public int partyTargetBit { get { return GetInt(52); } set { SetInt(52, value); } }

    public void SetInt(int key, int value) { dataInt[key] = value; }
    /// <summary>
    /// TryGetValue overwrites ret even on a miss, so the explicit return of def is what supplies
    /// the fallback.
    /// </summary>
    public int GetInt(int key, int def = -1) {
        int ret = def;
        if (dataInt.TryGetValue(key, out ret)) {
            return ret;
        }
        return def;
    }

    /// <summary>
    /// Snapshot of HP that SetDatas takes, used by PreTurnDamageRate.
    /// </summary>
    public int preTurnHp { get { return _preTurnHp; } set { _preTurnHp = value; } }

    /// <summary>
    /// An unset nowHp reads -1, so a unit whose HP was never set counts as dead.
    /// </summary>
    public bool IsDead { get { return nowHp < 1; } }
    public bool IsAlive { get { return !IsDead; } }

    /// <summary>
    /// 行動不能判定
    /// </summary>
    public bool IsAction
    {
        get
        {
            // Either of the STAY_NEMURI or STAY_HEISOKU special effects blocks action even for a
            // living unit.
            if (CheckEffect((int)BattleConst.EffectType.SPECIAL, (int)BattleConst.Effect.STAY_NEMURI))
            {
                return false;
            }
            if (CheckEffect((int)BattleConst.EffectType.SPECIAL, (int)BattleConst.Effect.STAY_HEISOKU))
            {
                return false;
            }
            return IsAlive;
        }
    }

    /// <summary>
    /// 属性を対象bitに変換
    /// </summary>
    /// <value>The element bit.</value>
    int elementBit { get { return MasterEffectStatusModel.PassiveTarget.ToElementBit(element); } }
    /// <summary>
    /// 攻撃方法を対象bitに変換
    /// </summary>
    /// <value>The attack type bit.</value>
    int attackTypeBit { get { return MasterEffectStatusModel.PassiveTarget.ToAttackTypeBit(AttackType); } }
    /// <summary>
    /// アビリティ用対象bit
    /// </summary>
    /// <value>The target bit.</value>
    public int targetBit { get { return CustomInt.OnBit(elementBit, attackTypeBit); } }
    
    /// <summary>
    /// スキル行動可能判定
    /// </summary>
    /// <value><c>true</c> if this instance is skill action; otherwise, <c>false</c>.</value>
    public bool IsSkillAction
    {
        get
        {
			// Only STAY_TIMID is checked here and life is not, so callers test IsAction first, as
			// EnemySpSkillAI does.
			if(CheckEffect((int)BattleConst.EffectType.SPECIAL,(int)BattleConst.Effect.STAY_TIMID))
			{
				return false;
			}
            
			return true;
        }
    }

    /// <summary>
    /// プレイヤーユニット判定
    /// </summary>
    /// <value><c>true</c> if this instance is player; otherwise, <c>false</c>.</value>
    public bool IsPlayer
    {
        get
        {
            // FRIEND units count as players as well as PLAYER units.
            return unitType == (int)BattleConst.TargetType.PLAYER || unitType == (int)BattleConst.TargetType.FRIEND;
        }
    }

    /// <summary>
    /// エネミーユニット判定
    /// </summary>
    /// <value><c>true</c> if this instance is enemy; otherwise, <c>false</c>.</value>
    public bool IsEnemy
    {
        get { return unitType == (int)BattleConst.TargetType.ENEMY; }
    }

    /// <summary>
    /// ユニットの残りHPのレート
    /// </summary>
    /// <value>The hp rate.</value>
    public float HpRate { get { return (float)nowHp / hp; } }

    /// <summary>
    /// Percent of max HP lost, floored; for example, nowHp 300 of hp 1200 gives 100 - 25 = 75. Like
    /// HpRate, it uses float division, so hp 0 yields infinity or NaN rather than an exception.
    /// </summary>
    public int DamageRate
    {
        get
        {
            return Mathf.FloorToInt(100 - ((float)nowHp / hp) * 100);
        }
    }

    public int PreTurnDamageRate
    {
        get
        {
            return Mathf.FloorToInt(100 - ((float)preTurnHp / hp) * 100);
        }
    }

    /// <summary>
    /// Types 6 and 14 share attack6Rate, and 7 and 13 share attack7Rate, which is a flat 1. Any
    /// other type gets a neutral 1.0.
    /// </summary>
    public float AttackRate(int type)
    {
        switch (type)
        {
            case 1: return attack1Rate;
            case 2: return attack2Rate;
            case 3: return attack3Rate;
            case 6:
            case 14:
                return attack6Rate;
            case 7:
            case 13: return attack7Rate;
            default: return 1.0f;
        }
    }

    /// <summary>
    /// 通常攻撃の威力倍率
    /// </summary>
    /// <value>The attack1 rate.</value>
    float attack1Rate
    {
        get
        {
            // The result is additive on top of 1; for example, passive 65 worth 20, an effect rate
            // of 0.1 and no HP-conditioned passives give 1.0 + 0.2 + 0.1 = 1.3. The last two terms
            // depend on the current HpRate.
            return 1.0f + GetPassiveValue(65) / 100.0f + GetEffectValueForRate((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.BASE_ATTACK_RATE_UP1) + CalcPassiveValueRate(232, HpRate) + CalcPassiveValueRate(230, HpRate);
        }
    }

    /// <summary>
    /// スキル攻撃の威力倍率
    /// </summary>
    /// <value>The attack2 rate.</value>
    float attack2Rate
    {
        get
        {
            return 1.0f + GetPassiveValue(66) / 100.0f + GetEffectValueForRate((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.BASE_ATTACK_RATE_UP2) + CalcPassiveValueRate(233, HpRate) + CalcPassiveValueRate(231, HpRate);
        }
    }

    /// <summary>
    /// EXスキル攻撃の威力倍率
    /// </summary>
    /// <value>The attack3 rate.</value>
    float attack3Rate
    {
        get
        {
            // Only the flat passive and the effect add to this one; it has no HP-conditioned
            // terms.
            return 1.0f + GetPassiveValue(67) / 100.0f + GetEffectValueForRate((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.ATTACK_RATE_UP3);
        }
    }

    /// <summary>
    /// SPスキル攻撃の威力倍率
    /// </summary>
    /// <value>The attack6 rate.</value>
    float attack6Rate
    {
        get
        {
            return 1.0f + GetPassiveValue(70) / 100.0f;
        }
    }
    /// <summary>
    /// QSスキル攻撃の威力倍率
    /// </summary>
    /// <value>The attack Q rate.</value>
    float attack7Rate
    {
        get
        {
            return 1.0f;
        }
    }

    /// <summary>
    /// 被ダメージ威力倍率
    /// </summary>
    /// <param name="type">Type.</param>
    public float DeffenceRate(int type)
    {
        // Returns a bonus to be added, so an unknown type yields 0, unlike AttackRate, which
        // yields 1.
        switch (type)
        {
            case 1: return defence1Rate;
            case 2: return defence2Rate;
            case 3: return defence3Rate;
            default: return 0;
        }
    }

    /// <summary>
    /// 通常攻撃の被ダメージ威力倍率
    /// </summary>
    /// <value>The defence1 rate.</value>
    float defence1Rate
    {
        get
        {
            // For example, passive 112 worth 15 with no effects or HP-conditioned passives gives
            // 0.15.
            return (GetPassiveValue(112) / 100.0f) + GetEffectValueForRate((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.BASE_DEFENCE_RATE_UP1) + CalcPassiveValueRate(236, HpRate) + CalcPassiveValueRate(234, HpRate);
        }
    }

    /// <summary>
    /// スキル攻撃の被ダメージ威力倍率
    /// </summary>
    /// <value>The defence2 rate.</value>
    float defence2Rate
    {
        get
        {
            return (GetPassiveValue(113) / 100.0f) + GetEffectValueForRate((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.BASE_DEFENCE_RATE_UP2) + CalcPassiveValueRate(237, HpRate) + CalcPassiveValueRate(235, HpRate);
        }
    }

    /// <summary>
    /// EXスキル攻撃の被ダメージ威力倍率
    /// </summary>
    /// <value>The defence3 rate.</value>
    float defence3Rate
    {
        get
        {
            return (GetPassiveValue(114) / 100.0f) + GetEffectValueForRate((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.DEFENCE_RATE_UP3);
        }
    }

    public int battleAtk
    {
        get
        {
			// The stat is scaled by 1 plus the effect rate and then floored; for example, atk 500
			// with a 0.2 rate gives 600. The other battle stats below follow the same pattern.
			return Mathf.FloorToInt(atk * (1 + GetEffectValueForRate((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.ATTACK_UP)));
        }
    }

    public int battleDef
    {
        get
        {
			return Mathf.FloorToInt(def * (1 + GetEffectValueForRate((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.DEFENCE_UP)));
        }
    }

    public int battleSpd
    {
        get
        {
			return Mathf.FloorToInt(spd * (1 + GetEffectValueForRate((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.SPEED_UP)));
        }
    }

    public int battleMat
    {
        get
        {
			return Mathf.FloorToInt(mat * (1 + GetEffectValueForRate((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.MAGIC_ATTACK_UP)));
        }
    }

    public int battleMdf
    {
        get
        {
			return Mathf.FloorToInt(mdf * (1 + GetEffectValueForRate((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.MAGIC_DEFFENCE_UP)));
        }
    }

    public int battleHit
    {
        get
        {
			// Hit is a percentage based on 100 plus flat additions.
			return 100 + battleHitAdd;
        }
    }

	public int battleHitAdd
	{
		get
		{
			// The flat bonus comes from the SPECIAL effect value under key 12.
			return hit + GetEffectValue((int)BattleConst.EffectType.SPECIAL, 12);
		}
	}

    public int battleAvoid
    {
        get
        {
			return avoid + GetEffectValue((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.AVOID_UP_VALUE);
        }
    }

    public int battleCritical {
        get {
            // The base critical and base block values come from the battle config and are read on
            // each access.
            int bc = MasterDefineModel.GetBattleConfigData().BaseCritical;
			return bc + battleCriticalAdd;
        }
    }

	public int battleCriticalAdd {
		get {
			return critical + GetEffectValue((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.CRITICAL_UP_VALUE);
		}
	}

    public int battleBlock {
        get {
            int bb = MasterDefineModel.GetBattleConfigData().BaseBlock;
			return bb + block + GetEffectValue((int)BattleConst.EffectType.CALC, (int)BattleConst.Effect.BLOCK_UP_VALUE);
        }
    }

    /// <summary>
    /// 指定したスキルの現在MP(スキルのMP削減UPを考慮する)
    /// </summary>
    /// <returns>The now mp.</returns>
    /// <param name="skillId">Skill identifier.</param>
    public int SkillNowMp(int skillId)
    {
        // An unknown skill id yields 0, because TryGetValue leaves the out value at its default.
        int nowSkillMp = 0;
        skillMps.TryGetValue(skillId, out nowSkillMp);
        return nowSkillMp;
    }

    /// <summary>
    /// Rebuilt on every access; ids with no master skill are dropped silently.
    /// </summary>
    List<MasterSkillModel> AllSkills {
        get {
            List<MasterSkillModel> ret = new List<MasterSkillModel>();
            foreach (int skillId in this.skills) {
                MasterSkillModel skill = MasterSkillModels.Instance.FindId(skillId);
				if (skill != null) {
                    ret.Add(skill);
                }
            }
            return ret;
        }
    }

    /// <summary>
    /// 戦闘で発動できるスキル(使用回数無限、待機処理会場判定あり)
    /// </summary>
    /// <value>The battle skills.</value>
    public List<MasterSkillModel> BattleSkills {
        get {
            if (battleSkills_ == null) {
                // Keeps only skills flagged IsBattle; the order follows the skills list.
                battleSkills_ = AllSkills.FindAll((MasterSkillModel x) => { return x.IsBattle; });
            }
            return battleSkills_;
        }
    }
    public List<GameSkillModel> BattleGameSkills {
        get {
            if (battleGameSkills_ == null)
            {
                battleGameSkills_ = new List<GameSkillModel>();
                foreach(MasterSkillModel skill in BattleSkills)
                {
                    // Each GameSkillModel is given its index in this list, which matches the num
                    // argument of GetBattleSkill.
                    GameSkillModel gameSkill = new GameSkillModel(skill.id, this, battleGameSkills_.Count);
                    battleGameSkills_.Add(gameSkill);
                }
            }
            return battleGameSkills_;
        }
    }
    public GameSkillModel GetBattleSkill(int num) {
        // An out-of-range index is caught, logged and turned into null.
        try {
            return BattleGameSkills[num];
        }
        catch {
            Debug.Log("スキル取得失敗");
            return null;
        }
    }

    public List<MasterEffectStatusModel> PassiveEffectStatusList
    {
        get
        {
            if (passiveEffectStatusList == null)
            {
            	passiveEffectStatusList = new List<MasterEffectStatusModel>();
                foreach (MasterSkillModel skill in PassiveSkills)
                {
					// Passive skills without an EquipEffect add nothing.
					if (skill.EquipEffect == null)
					{
						continue;
					}

                    passiveEffectStatusList.AddRange(skill.EquipEffect.EffectStatusList);
                }
                passiveEffectStatusList = CustomList.RemoveDistinct(passiveEffectStatusList);
                // Keeps only statuses whose target bits match this unit's element and attack type
                // and its party target bit.
                passiveEffectStatusList = passiveEffectStatusList.FindAll((MasterEffectStatusModel x) => { return x.CheckTargetBit(this.targetBit, this.partyTargetBit); });
            }
            return passiveEffectStatusList;
        }
    }

    public List<MasterEffectStatusModel> EquipEffectStatusList
    {
        get
        {
            if (equipEffectStatusList == null)
            {
                List<MasterItemModel> equipList = new List<MasterItemModel>();
                foreach (int equipId in equipItemList)
                {
                    // Each equipped id is resolved and handed to GameCalc together with the unit's
                    // element and target bits.
                    MasterItemModel equipItem = MasterItemModel.FindId(equipId);
                    equipList.Add(equipItem);
                }
                equipEffectStatusList = GameCalc.EquipEffectStatusList(this.element, this.targetBit, equipList, this.partyTargetBit);
            }
            return equipEffectStatusList;
        }
    }

    List<MasterSkillModel> PassiveSkills {
        get {
            // Recomputed on each call from AllSkills.
            return AllSkills.FindAll((MasterSkillModel x) => { return x.isPassive; });
        }
    }

    /// <summary>
    /// For one effect key, takes the largest positive value among the passive statuses and the
    /// largest among the equipment statuses, then adds them. For example, passives 10 and 30 with
    /// equipment 5 give 35. Values of 0 or less never count, and the result, even 0, is cached in
    /// passiveValues.
    /// </summary>
    public int GetPassiveValue(int effect)
    {
        int value = 0;
        if (passiveValues.TryGetValue(effect, out value))
        {
            return value;
        }

        int psvalue = 0;
        int bigvalue = 0;
        foreach(MasterEffectStatusModel estatus in PassiveEffectStatusList)
        {
            if (estatus.effect == effect)
            {
                bigvalue = estatus.value;
                if (bigvalue > psvalue)
                {
                    psvalue = bigvalue;
                }
            }
        }

        int equalue = 0;
        foreach(MasterEffectStatusModel estatus in EquipEffectStatusList)
        {
            if(estatus.effect == effect)
            {
                bigvalue = estatus.value;
                if(bigvalue > equalue)
                {
                    equalue = bigvalue;
                }
            }
        }
        value = psvalue + equalue;
        passiveValues.Add(effect, value);
        return value;
    }

    /// <summary>
    /// Same max-per-source sum as GetPassiveValue, but only statuses whose IsCondition accepts the
    /// rate count. It is not cached because the rate, usually HpRate, changes during battle.
    /// </summary>
    public int CalcPassiveValue(int effect, float rate)
    {
        int value = 0;
        int psvalue = 0;
        int bigvalue = 0;
        foreach (MasterEffectStatusModel estatus in PassiveEffectStatusList)
        {
            if (estatus.effect == effect && estatus.IsCondition(rate))
            {
                bigvalue = estatus.value;
                if (bigvalue > psvalue)
                {
                    psvalue = bigvalue;
                }
            }
        }
        int equalue = 0;
        foreach (MasterEffectStatusModel estatus in EquipEffectStatusList)
        {
            if (estatus.effect == effect && estatus.IsCondition(rate))
            {
                bigvalue = estatus.value;
                if (bigvalue > equalue)
                {
                    equalue = bigvalue;
                }
            }
        }
        value = psvalue + equalue;
        return value;
    }

    public float CalcPassiveValueRate(int effect, float rate)
    {
        int value = CalcPassiveValue(effect, rate);
        // For example, 25 becomes 0.25.
        return value / 100.0f;
    }

    /// <summary>
    /// Returns every positive value from both sources, with no max taken and duplicates kept.
    /// </summary>
    public List<int> GetPassiveValues(int effect)
    {
        List<int> valueList = new List<int>();
        foreach(MasterEffectStatusModel estatus in PassiveEffectStatusList)
        {
            if (estatus.effect == effect && estatus.value > 0)
            {
                valueList.Add(estatus.value);
            }
        }
        foreach (MasterEffectStatusModel estatus in EquipEffectStatusList)
        {
            if (estatus.effect == effect && estatus.value > 0)
            {
                valueList.Add(estatus.value);
            }
        }
        return valueList;
    }

    public GameBattleUnitEffect UnitEffect { get { return buEffect; } }

    public int GetEffectValue(int _type, int _effect)
    {
        return buEffect.GetValue(_type, _effect);
	}

    public float GetEffectValueForRate(int type, int effect)
    {
        return buEffect.GetValueRate(type, effect);
    }

    public void RemoveEffect(GameBattleEffectModel effect)
    {
        buEffect.EffectList.Remove(effect);
    }

    public bool CheckEffect(int _type, int _effect)
    {
        return buEffect.CheckEffect(_type, _effect);
    }

    public void SetShowEffect(List<GameBattleEvent> eventList = null)
    {
        // With no event list there is nowhere to queue the display, so nothing is done.
        if (eventList == null)
        {
            return;
        }
        string name = buEffect.ShowEffectName();
        eventList.Add(GameBattleEvent.EventPlayStEffect(this, name));
    }

    public void AddEffect(MasterEffectStatusModel masterEffectStatus, bool show = true)
    {
        buEffect.Add(masterEffectStatus, show);
    }

    // 単純にユニットのHPを設定する
    public void SetHp(int value)
    {
        // Sets HP directly, with no clamping, damage reporting, guts check or revive count.
        nowHp = value;
    }
    
    public void ExecuteDamageHp(int value, GameBattleUnit attacker = null, bool isSend = true)
    {
        // Dead units take no damage and no healing through this path.
        if (IsDead) { return; }

        // A negative value heals, and the clamp below caps the result at max HP.
        this.nowHp -= value;

        if (nowHp < 0) { nowHp = 0; }
        if (nowHp > hp) { nowHp = hp; }

        // The raw value is reported, not the amount actually lost; for example, 80 damage to a
        // unit with 50 HP sets nowHp to 0 and still reports 80. Only damage to enemies goes to the
        // coop manager, and only when isSend is true.
        if (IsEnemy)
        {
            BaseGameBattle.SetDamage(value);
            if (isSend)
            {
                GameBattle.CoopManager.SetBattleDamage(id, value);
            }
        }
        else
        {
            BaseGameBattle.SetDamageForEnemy(value);
        }

        // A killing blow first looks for a HEAL_GUTS effect. If it has a master status, the unit
        // revives with max HP times ValueRate, truncated; for example, 1000 times 0.3 gives 300.
        // The effect is then used up and an event is queued.
        if (nowHp <= 0 && value > 0)
        {
            GameBattleEffectModel effect = buEffect.GetEffect((int)BattleConst.EffectType.SPECIAL, (int)BattleConst.Effect.HEAL_GUTS);
            if (effect != null)
            {
                MasterEffectStatusModel status = effect.MasterEffectStatus;
                if (status != null)
                {
                    float heal = hp * status.ValueRate;
                    Debug.Log("ガッツ！");
                    ExecuteRevive((int)heal);
                    buEffect.EffectList.Remove(effect);
                    GameBattleEvent.AddActionForHealGuts(this, (int)heal);
                }
            }
            else
            {
                // deadNum is -1 until the first death sets it, so each enemy adds to TurnKillNum
                // only once.
                if (IsEnemy && deadNum <= -1)
                {
                    GameBattle.ChallengeManager.TurnKillNum++;
                    Debug.Log("turnKillNum:" + GameBattle.ChallengeManager.TurnKillNum);
                }
                // Records the death order as the dead-unit count plus the current turn.
                deadNum = (BaseGameBattle.UnitManager.GetUnitByDead().Count) + BaseGameBattle.turn;
            }
        }
    }

    public void ExecuteDamageMp(int value)
    {
        if (IsDead) { return; }
        
        // Iterates over a copy of the keys, because assigning into skillMps while enumerating its
        // Keys throws.
        List<int> keys = new List<int>(skillMps.Keys);
        foreach(int key in keys)
        {
            // A negative value raises MP. For example, with consume 50, skill MP 40 and value -30,
            // the result of 70 is clamped to 50. Skills not found among BattleGameSkills are not
            // clamped at all.
            int skillMp = skillMps[key] - value;
            GameSkillModel skill = BattleGameSkills.Find(x => x.MasterSkillId == key);
            if (skill != null)
            {
                if (skillMp < 0) { skillMp = 0; }
                if (skillMp > skill.consume) { skillMp = skill.consume; }
            }
            skillMps[key] = skillMp;
        }
		
        // The unit MP pool is clamped to between 0 and mp.
        this.nowMp -= value;
        if (nowMp < 0) { nowMp = 0; }
        if (nowMp > mp) { nowMp = mp; }
    }

    /// <summary>
    /// スキル使用によって消費したMPを設定する
    /// </summary>
    /// <param name="value">Value.</param>
    public void ExecuteConsumeMp(int value, int skillId)
    {
        if (IsDead)
        {
            return;
        }

        // ExecuteDamageMp takes value once from nowMp and from each skill's MP.
        ExecuteDamageMp(value);
    }

    public void ExecuteRevive(int value)
    {
        // Only dead units revive; a value of 0 or less still restores 1 HP and counts as a revive.
        if (IsAlive) { return; }
        if (value <= 0){ value = 1; }

        this.nowHp += value;
        reviveCount ++;

        if (nowHp < 0) { nowHp = 0; }
        if (nowHp > hp) { nowHp = hp; }
    }

    public List<Dictionary<int, int>> commands { get { return _commands; } set { _commands = value; } }

    /// <summary>
    /// SPスキルAI
    /// </summary>
    /// <returns>SPスキル</returns>
    public GameSkillModel EnemySpSkillAI()
    {
        // Commands are cleared first, so a unit that cannot act or cannot use skills ends up with
        // no command.
        ResetCommand();

        if (!IsAction)
        {
            return null;
        }

        if (!IsSkillAction)
        {
            return null;
        }

        List<GameBattleUnit> targets = IsEnemy ? BaseGameBattle.GetUnitByAlivePlayers() : BaseGameBattle.GetUnitByAliveEnemies();

        // Sorts ascending by current HP, so the default target is the weakest living opponent, or
        // -1 if none is alive.
        targets.Sort((x, y) => x.nowHp - y.nowHp);
        int targetId = targets.Count == 0 ? -1 : targets[0].id;

        GameBattleUnitAITacticsSPSkill AI = new GameBattleUnitAITacticsSPSkill(this, true);
        BaseGameBattleAITactics.AICommand aiCommand = AI.TacticsCommands(targets, targetId, actTurn);
        SetCommandAI(aiCommand);
        // Returns the skill that the SP tactics chose, alongside the commands set through
        // SetCommandAI.
        return AI.SettingGameSkill;
    }

    /// <summary>
    /// AI行動
    /// </summary>
    public void EnemyAI()
    {
        // Same targeting as EnemySpSkillAI, but uses the general enemy tactics and does not check
        // IsSkillAction.
        ResetCommand();

        if (!IsAction)
        {
            return;
        }

        List<GameBattleUnit> targets = IsEnemy ? BaseGameBattle.GetUnitByAlivePlayers() : BaseGameBattle.GetUnitByAliveEnemies();

        targets.Sort((x, y) => x.nowHp - y.nowHp);
        int targetId = targets.Count == 0 ? -1 : targets[0].id;

        GameBattleUnitAITacticsEnemy AI = new GameBattleUnitAITacticsEnemy(this);
        BaseGameBattleAITactics.AICommand aiCommand = AI.TacticsCommands(targets, targetId, actTurn);
        SetCommandAI(aiCommand);
    }

    public void PlayerSkillAI(bool isAnserSkill)
    {
        ResetCommand();

        if (!IsAction)
        {
            return;
        }

        List<GameBattleUnit> targets = IsEnemy ? BaseGameBattle.GetUnitByAlivePlayers() : BaseGameBattle.GetUnitByAliveEnemies();

        targets.Sort((x, y) => x.nowHp - y.nowHp);
        int targetId = targets.Count == 0 ? -1 : targets[0].id;
        // A UI-selected enemy slot, matched on partyMember, overrides the lowest-HP default when
        // that enemy is still alive.
        if (IsPlayer && BattleUIAction.Instance.selectTargetEnemy > 0)
        {
            GameBattleUnit target = targets.Find((x) => { return x.partyMember == BattleUIAction.Instance.selectTargetEnemy && x.IsEnemy; });
            if (target != null) {
                targetId = target.id;
            }
        }

        BaseGameBattleAITactics AI = null;
        // isAnserSkill picks GameBattleUnitAITacticsAnserSkill; otherwise the unit is limited to
        // the attack-only tactics.
        if (isAnserSkill)
        {
            AI = new GameBattleUnitAITacticsAnserSkill(this);
        }
        else
        {
            AI = new GameBattleUnitAITacticsAttackOnly(this);
        }
        BaseGameBattleAITactics.AICommand aiCommand = AI.TacticsCommands(targets, targetId, actTurn);
        SetCommandAI(aiCommand);
    }

    /// <summary>
    /// Queues a single skill command. Skills without master data are ignored and leave existing
    /// commands untouched.
    /// </summary>
    public void SetCommandSkill(GameSkillModel gameSkill)
    {
        MasterSkillModel muSkill = gameSkill.masterSkill;
        if (muSkill != null) {
            int skillId = muSkill.id;
            int targetId = -1;
            // Only a player with a UI selection gets a target id; otherwise -1 is passed and
            // target choice is left to later code.
            if (IsPlayer && BattleUIAction.Instance.selectTargetEnemy > 0) {
                List<GameBattleUnit> targets = IsEnemy ? BaseGameBattle.GetUnitByAlivePlayers() : BaseGameBattle.GetUnitByAliveEnemies();
                targets.Sort((x, y) => x.nowHp - y.nowHp);
                targetId = targets.Count == 0 ? -1 : targets[0].id;
                GameBattleUnit gbUnit = targets.Find((x) => { return x.partyMember == BattleUIAction.Instance.selectTargetEnemy && x.IsEnemy; });
                if (gbUnit != null) {
                    targetId = gbUnit.id;
                }
            }
            ResetCommand();
            SetCommandForAuto(BattleUIAction.SelectAction.SKILL, targetId, skillId);
        }
    }

    public void SetCommandAI(BaseGameBattleAITactics.AICommand aiCommand)
    {
        if (aiCommand == null)
        {
            return;
        }

        int targetId = aiCommand.targetId;
        List<int> actList = new List<int>();
        // A list of act ids takes precedence; otherwise a single actId is used only if it is above
        // -4.
        if (!CustomList.IsEmpty(aiCommand.actIdList)) {
            actList.AddRange(aiCommand.actIdList);
        }
        else if (aiCommand.actId > -4) {
            actList.Add(aiCommand.actId);
        }
        // The list is copied before the reset, and each act id then becomes its own command in
        // order.
        ResetCommand();

        foreach(int skillId in actList)
        {
            int action = BattleUIAction.SelectAction.ATTACK;
            // -1 and any id of 0 or below stay ATTACK; only positive ids become SKILL commands.
            if (skillId == -1)
            {
                action = BattleUIAction.SelectAction.ATTACK;
            }
            else if (skillId > 0)
            {
                action = BattleUIAction.SelectAction.SKILL;
            }
            SetCommandForAuto(action, targetId, skillId);
        }
    }

    /// <summary>
    /// コマンド入力クリア
    /// </summary>
    public void ResetCommand()
    {
        commands.Clear();
    }

    /// <summary>
    /// コマンド入力判定
    /// </summary>
    /// <returns><c>true</c>, if command was sete, <c>false</c> otherwise.</returns>
    public bool IsSetCommand()
    {
        return !CustomList.IsEmpty(commands);
    }

    /// <summary>
    /// コマンド入力
    /// </summary>
    /// <param name="action">Action.</param>
    /// <param name="target">Target.</param>
    /// <param name="commandId">Command identifier.</param>
    public void SetCommand(int action, int target, int commandId)
    {
        Dictionary<int, int> commandData = new Dictionary<int, int>();
        commandData[(int)BattleConst.UnitCommand.COMMAND_IN_ACTION] = action;
        commandData[(int)BattleConst.UnitCommand.COMMAND_IN_TARGET] = target;
        commandData[(int)BattleConst.UnitCommand.COMMAND_IN_ACTION_ID] = commandId;
        // Every command starts at priority 10, and only skill commands are raised or lowered
        // below; plain attacks stay at 10.
        commandData[(int)BattleConst.UnitCommand.COMMAND_IN_PRIORITY] = 10;

        if (action == BattleUIAction.SelectAction.SKILL)
        {
            MasterSkillModel masterSkill = MasterSkillModels.Instance.FindId(commandData[(int)BattleConst.UnitCommand.COMMAND_IN_ACTION_ID]);
            if (masterSkill != null)
            {
                bool isTargetAll = masterSkill.BattleEffect.IsTargetAll();
                //攻撃
                if (masterSkill.isAttack)
                {
                    if (isTargetAll)
                    {
                        commandData[(int)BattleConst.UnitCommand.COMMAND_IN_PRIORITY] += 1;         //[10] → [11] 全体対象
                    }
                }
                //支援
                else if (masterSkill.isOther)
                {
                    commandData[(int)BattleConst.UnitCommand.COMMAND_IN_PRIORITY] = 20;                     //[10] → [20] 支援
                    if (isTargetAll)
                    {
                        commandData[(int)BattleConst.UnitCommand.COMMAND_IN_PRIORITY] += 1;         //[20] → [21] 支援	全体対象
                    }
                }
                //回復
                else if (masterSkill.isHeal)
                {
                    // Heals drop to 0, or 1 when they target everyone.
                    commandData[(int)BattleConst.UnitCommand.COMMAND_IN_PRIORITY] = 0;
                    if (isTargetAll)
                    {
                        commandData[(int)BattleConst.UnitCommand.COMMAND_IN_PRIORITY] += 1;         //[0]　→　[1] 
                    }
                }
            }
        }
        commands.Add(commandData);
    }

    public int GetCommandPriority()
    {
        if (IsSetCommand())
        {
            // Reads the priority from the entry at index BattleConst.Command.COMMAND; with no
            // commands, it returns -100.
            return commands[(int)BattleConst.Command.COMMAND][(int)BattleConst.UnitCommand.COMMAND_IN_PRIORITY];
        }
        return -100;
    }

    /// <summary>
    /// AIコマンド入力
    /// </summary>
    /// <param name="action">Action.</param>
    /// <param name="target">Target.</param>
    /// <param name="commandId">Command identifier.</param>
    protected void SetCommandForAuto(int action, int target, int commandId)
    {   
        SetCommand(action, target, commandId);
    }

    public INGUIAtlas uiAtlas{
        // These UI getters need masterUnit to resolve and throw if it does not.
        get{ return masterUnit.unitAtlas; }
    }
   
    public string uiUnitSpriteKey{
        get{ return masterUnit.unitSpriteKey; }
    }
    
    public INGUIAtlas uiAtlasFull{
        get{ return masterUnit.unitFullAtlas; }
    }
   
    public string uiUnitFullSpriteKey{
        get{ return masterUnit.unitFullSpriteKey; }
    }
    

    /// <summary>
    /// ユニット初期化処理
    /// </summary>
    public void Init()
    {
        // HP is set to full before any MP work, because ExecuteDamageMp does nothing for a dead
        // unit.
        nowHp = hp;
        damageRateNum = BaseGameBattle.GetDamageRateNum();

        // The FORCE_FIRST_EFFECT passive values are used as effect-status ids and expanded through
        // GetEffects.
        List<int> forceFirstEffecList = GetPassiveValues((int)BattleConst.Effect.FORCE_FIRST_EFFECT);
        if (!CustomList.IsEmpty(forceFirstEffecList))
        {
            forceFirstEffecList = CustomList.RemoveDistinct(forceFirstEffecList);

            List<MasterEffectStatusModel> iniEffectStatusList = new List<MasterEffectStatusModel>();
            foreach (int effectStatusId in forceFirstEffecList)
            {
                iniEffectStatusList.AddRange(MasterEffectStatusModels.Instance.GetEffects(effectStatusId));
            }
            if (iniEffectStatusList.Count > 1)
            {
                // Sorts by descending absolute value so the strongest statuses apply first.
                iniEffectStatusList.Sort((x, y) => (Mathf.Abs(y.value) - Mathf.Abs(x.value)));
            }

            // Runs two passes over the same statuses: the unit-status pass for all of them, then
            // ExcuteEffect for all of them. The second pass relies on the first being done.
            foreach (MasterEffectStatusModel estatus in iniEffectStatusList)
            {
                GameBattleEffect.ExcuteEffectUnitStatus(this, this, estatus, 0);
            }

            foreach (MasterEffectStatusModel estatus in iniEffectStatusList)
            {
                GameBattleEffect.ExcuteEffect(this, this, estatus, 0);
            }

            buEffect.ShowEffectName();
        }
        
        //戦闘開始時ＳＰ上昇
        InitStartAddMp();

        // SetDatas runs again after registration so preTurnHp takes the full HP instead of the -1
        // it captured in the constructor.
        BaseGameBattle.UnitManager.Add(this);
        SetDatas();
    }

    void InitStartAddMp()
    {
        int value = 0;
        //戦闘開始時に敵ＳＰ上昇
        value += GetPassiveValue((int)BattleConst.Effect.ENEMY_START_SP_UP);

        // Starting at full MP sets nowMp to mp and uses 999999, so every known skill MP clamps to
        // its consume cost.
        if (GameManager.Instance.IsBattleStartSpMax)
        {
            nowMp = mp;
            value = 999999;
        }
        // Adds MP as negative damage. Since nowMp is still unset at -1, a value of 0 turns it into
        // -1, which clamps to 0.
        ExecuteDamageMp(-value);
    }

    public string GenerateJsonString()
    {
        // The integer keys 1, 4, 5, 6 and 7 correspond to the string keys read by the JSON
        // constructor; that constructor's optional key 3 is not written here.
        return JsonObject.JsonEncode(new Dictionary<int, object>()
            {
                { 1, dataInt },
                { 4, skills },
                { 5, skillMps },
                { 6, equipItemList },
                { 7, buEffect.ToJson },
            });
    }

    public void SetDatas()
    {
        preTurnHp = this.nowHp;
        // A negative seed means not yet seeded; UnityEngine.Random.Range excludes the upper bound,
        // so seeds fall between 0 and Int32.MaxValue - 1.
        if (randomSeed < 0)
        {
            randomSeed = UnityEngine.Random.Range(0, Int32.MaxValue);
        }
        if (randomActionSeed < 0)
        {
            randomActionSeed = UnityEngine.Random.Range(0, Int32.MaxValue);
        }
        // Rebuilds both generators even when seeds already exist, so every call restarts their
        // sequences from the stored seeds.
        SetRandomSeed(randomSeed, randomActionSeed);

        if (IsPlayer)
        {
            GameBattleData = GameBattle.SystemManager.PlayerGameBattleData;
        }
        else
        {
            GameBattleData = GameBattle.SystemManager.EnemyGameBattleData;
        }
    }

    public MasterUnitModel masterUnit
    {
        get
        {
            // A failed lookup is not cached and is retried on the next access.
            if (_masterUnit == null)
            {
                _masterUnit = MasterUnitModels.Instance.FindId(this.masterUnitId);
            }
            return _masterUnit;
        }
    }

    public int AttackAnimationId
    {
        get
        {
            if (masterUnit != null)
            {
                return masterUnit.attackAnimationId;
            }
            // -1 is returned when no master unit is found.
            return -1;
        }
    }

    public Randoms.RandomBase random
    {
        get
        {
            return rand;
        }
    }

    public Randoms.RandomBase randomAct
    {
        get { return randAct; }
    }
    public void SetRandomSeed(int seed, int seedAct) {
        // Storing the seeds in dataInt makes them part of saved state, so a restored unit can
        // recreate the same generators.
        randomSeed = seed;
        randomActionSeed = seedAct;
        rand = new Randoms.Xorshift(seed);
        randAct = new Randoms.Xorshift(seedAct);
    }

    public int MyWeakElement1(int val = 1)
    {
        // Elements outside the five handled here return val unchanged, 1 by default.
        int elemId = val;
		if (element == (int)BattleConst.ElementType.FIRE)
		{
            elemId = (int)BattleConst.ElementType.EARTH; //火⇒地
		}
		else if (element == (int)BattleConst.ElementType.EARTH)
		{
            elemId = (int)BattleConst.ElementType.AIR; //地⇒風			
		}
		else if (element == (int)BattleConst.ElementType.AIR)
		{
            elemId = (int)BattleConst.ElementType.FIRE; //風⇒火
		}
		else if (element == (int)BattleConst.ElementType.WATER)
		{
            elemId = (int)BattleConst.ElementType.DARKNESS; //水⇒闇
		}
		else if (element == (int)BattleConst.ElementType.DARKNESS)
		{
            elemId = (int)BattleConst.ElementType.WATER; //闇⇒水
		}
        return elemId;
    }

    public int MyWeakElement2(int val)
    {
        // Here WATER and DARKNESS map to themselves, and unhandled elements again return val.
        int elemId = val;
        if (element == (int)BattleConst.ElementType.FIRE)
        {
            elemId = (int)BattleConst.ElementType.AIR; //火⇒風
        }
        else if (element == (int)BattleConst.ElementType.EARTH)
        {
            elemId = (int)BattleConst.ElementType.FIRE; //地⇒火			
        }
        else if (element == (int)BattleConst.ElementType.AIR)
        {
            elemId = (int)BattleConst.ElementType.EARTH; //風⇒地
        }
        else if (element == (int)BattleConst.ElementType.WATER)
        {
            elemId = (int)BattleConst.ElementType.WATER; //水⇒水
        }
        else if (element == (int)BattleConst.ElementType.DARKNESS)
        {
            elemId = (int)BattleConst.ElementType.DARKNESS; //闇⇒闇
        }
        return elemId;
    }

    /// <summary>
    /// 該当属性チェック
    /// </summary>
    /// <returns></returns>
    public bool IsSameElement(List<int> elements)
    {
        // A null or empty list matches nothing.
        if (CustomList.IsEmpty(elements))
        {
            return false;
        }
        int count = elements.Count;
        for (int i = 0; i < count; i++)
        {
            if (elements[i] == element)
            {
                return true;
            }
        }
        return false;
    }

    

    public int AttackType
    {
        get
        {
            // Needs masterUnit to resolve; targetBit, and through it both effect-list caches,
            // depend on it.
            return masterUnit.AttackType;
        }
    }

    public GameBattleSystemManager.GameBattleData GameBattleData
    {
        get
        {
            return gameBattleData;
        }

        set
        {
            gameBattleData = value;
        }
    }

    public void OnBeforeSerialize()
    {
        // Dictionary Keys and Values enumerate in matching order, so the index positions pair up
        // again on load.
        dataKeys = new List<int>(dataInt.Keys);
        dataValues = new List<int>(dataInt.Values);
        mpKeys = new List<int>(skillMps.Keys);
        mpValues = new List<int>(skillMps.Values);
    }

    public void OnAfterDeserialize()
    {
        // Only as many pairs as the shorter list holds are restored, and a repeated key makes Add
        // throw.
        int c = Math.Min(dataKeys.Count, dataValues.Count);
        dataInt = new Dictionary<int, int>(c);
        for (int i = 0; i != c; i++)
        {
            dataInt.Add(dataKeys[i], dataValues[i]);
        }
        dataKeys = null;
        dataValues = null;

        int mc = Math.Min(mpKeys.Count, mpValues.Count);
        skillMps = new Dictionary<int, int>(mc);
        for (int i = 0; i != mc; i++)
        {
            skillMps.Add(mpKeys[i], mpValues[i]);
        }
        mpKeys = null;
        mpValues = null;

        // Rebuilds the random generators from the restored seeds and reattaches the side's battle
        // data.
        SetDatas();
    }
}
