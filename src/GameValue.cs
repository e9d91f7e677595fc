/*
 * Holds game-wide constants and shared static state: the base screen size, selection limits,
 * effect and command ids, damage display flags, and small helpers for page counts, weighted random
 * picks and range ratios. The game key and the selected party are read through from
 * UserModel.myUser on every access rather than cached, so they always follow the current user. The
 * lists, the unit id and tempString are mutable statics shared by every caller that touches them.
 * GetDebuffResistEffectID ties the buff effect ids to their resist ids, and both GetRandomIndex
 * overloads use the same cumulative-weight walk.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameValue
{
    /// <summary>
    /// Reference screen size in pixels; the height is the larger value, so the base layout is
    /// portrait.
    /// </summary>
    public static readonly int baseHeight = 1136;
    public static readonly int baseWidth = 640;
    public static readonly int unitSelectMax = 10;
    public static readonly int unitSellMax = 30;

	/// <summary>
	/// Not stored here: each read goes through UserModel.myUser, so myUser must be set before this
	/// is used.
	/// </summary>
	public static string gameKey {
		get { return UserModel.myUser.gameKey; }
	}

    /// <summary>
    /// Shared list that is created once and never reassigned here, so callers add to and clear the
    /// same instance.
    /// </summary>
    public static List<GameRewardModel> gachaExtra = new List<GameRewardModel>();

    public static List<int> selectList = new List<int>();

    /// <summary>
    /// -1 means no unit is selected.
    /// </summary>
    public static int selectUserUnitId = -1;

    /// <summary>
    /// Reads wrap around the range 1..MaxParty, so a caller can step the stored value by plus or
    /// minus one and still land on a valid party.
    /// </summary>
    public static int selectParty {
        get {
            int num = UserModel.myUser.selectParty;
            // A stored 0 or negative value reads back as the last party.
            if (num < 1) {
                num = UserPartyModel.MaxParty;
            }
            // A value past the last party reads back as party 1.
            if (num > UserPartyModel.MaxParty) {
                num = 1;
            }
            return num;
        }
        set {
            // Stored as given without clamping; only the getter wraps it.
            UserModel.myUser.selectParty = value;
        }
    }

    public static string tempString = string.Empty;

    /// <summary>
    /// Number of pages needed for count items at limit per page. Example: count 25 and limit 10
    /// give 24 / 10 = 2, plus 1, so 3 pages; count 20 gives 2 pages; count 0 gives -1 / 10 = 0, so
    /// 1 page. A limit of 0 throws DivideByZeroException.
    /// </summary>
    public static int CalMaxPageCount(int count, int limit) {
        // Subtracting one keeps an exact multiple of limit from opening an extra empty page.
        count -= 1;
        // count / limit is integer division that truncates toward zero, so FloorToInt receives a
        // value that is already whole.
        return Mathf.FloorToInt(count / limit) + 1;
    }
    // エフェクトID
    public class EffectType
    {
        public const int StateBuff = 1;				// State・Buff
        public const int State = 3;					// State
        public const int StateRecover = 5;			// State回復
        public const int Revive = 6;					// 復活
        public const int ReboundDamage = 7;			// ダメージ反射
        public const int HpAbsorb = 10;				// ダメージ吸収
        public const int AddDamage = 11;				// 追加ダメージ
        public const int RateDamage = 13;			// ダメージ倍率
        public const int DelayTurn = 14;				// 行動遅延
        public const int Other = 99;					// その他

        public const int PanelElementChange = 101;		// パネル属性変更
        public const int QustionChange = 102;			// 出題変更
        public const int AnserSub = 103;				// 回答削除
        public const int PanelBoostChange = 104;		// パネル出現変更
    }

    public class CommandActId
    {
        /// <summary>
        /// -1 marks that no command has been chosen.
        /// </summary>
        public const int NONE = -1;
        public const int ATTACK = 1;
        public const int SKILL = 2;
        public const int ITEM = 3;
    }

    // ダメージ表示タイプ
    public const int DamageShowTypeCritical = 1;
    /// <summary>
    /// Together with Critical above, each of these is a distinct power of two, so several can be
    /// OR-ed into one int and tested with a bitwise AND. For example, a critical hit that is also
    /// weak is 1 | 2 = 3.
    /// </summary>
    public const int DamageShowTypeWeak = 2;
    public const int DamageShowTypeGuard = 4;
    public const int DamageShowTypeHeal = 8;
    public const int DamageShowTypeCharge = 16;
    public const int DamageShowTypeGuts = 32;
    public const int DamageShowTypeBlock = 64;
    public const int DamageShowTypeCoop = 128;

    /// <summary>
    /// An effect id, separate from the damage display flags even though both use 8.
    /// </summary>
    public const int effectNotSkill = 8;

    // 状態異常
    public const int effectPoison = 10;
    public const int effectSleep = 11;
    public const int effectMist = 12;
    public const int effectDeath = 14;
    public const int effectUndead = 15;
    public const int effectAutoHpHeal = 19;
    public const int effectAutoMpHeal = 20;
    public const int effectGuts = 21;

    public const int effectNotAction = 24;

    public const int effectPassiveAtkType1 = 65;
    public const int effectPassiveAtkType2 = 66;
    public const int effectPassiveAtkType3 = 67;
    public const int effectPassiveAtkType6 = 70;

    public const int effectPassiveDefEle2 = 100;
    public const int effectPassiveDefEle3 = 101;
    public const int effectPassiveDefEle4 = 102;
    public const int effectPassiveDefEle5 = 103;
    public const int effectPassiveDefEle6 = 104;

    public const int effectPassiveDefType1 = 112;
    public const int effectPassiveDefType2 = 113;
    public const int effectPassiveDefType3 = 114;

    // パッシブ：耐性更新
    public const int effectBuffBattleBlock = 135;
    /// <summary>
    /// Ids 135 to 140 and 146 to 154 below are the buffs that GetDebuffResistEffectID maps to
    /// resist ids.
    /// </summary>
    public const int effectBuffBattleAttack = 136;
    public const int effectBuffBattleMAttack = 137;
    public const int effectBuffBattleBreathA = 138;
    public const int effectBuffBattleDefence = 139;
    public const int effectBuffBattleMDefence = 140;

    public const int effectBuffAttack = 146;
    public const int effectBuffDefence = 147;
    public const int effectBuffMAttack = 148;
    public const int effectBuffMDefence = 149;
    public const int effectBuffBattleSpd = 150;
    public const int effectBuffBattleAvoid = 152;
    public const int effectBuffBattleCritical = 153;
    public const int effectBuffBattleBreathG = 154;

    // パッシブ：耐性追加
    public const int effectAddAttackType1E1 = 156;
    /// <summary>
    /// Two runs of six consecutive ids: 156 to 161 and 162 to 167.
    /// </summary>
    public const int effectAddAttackType1E2 = 157;
    public const int effectAddAttackType1E3 = 158;
    public const int effectAddAttackType1E4 = 159;
    public const int effectAddAttackType1E5 = 160;
    public const int effectAddAttackType1E6 = 161;
    public const int effectAddAttackType2E1 = 162;
    public const int effectAddAttackType2E2 = 163;
    public const int effectAddAttackType2E3 = 164;
    public const int effectAddAttackType2E4 = 165;
    public const int effectAddAttackType2E5 = 166;
    public const int effectAddAttackType2E6 = 167;

    public const int effectPassiveHpRate = 194;
    public const int effectPassiveMpRate = 195;
    public const int effectPassiveAtkRate = 196;
    public const int effectPassiveDefRate = 197;
    public const int effectPassiveSpdRate = 198;
    public const int effectPassiveMatRate = 199;
    public const int effectPassiveMdfRate = 200;
    public const int effectPassiveHp = 201;
    public const int effectPassiveMp = 202;
    public const int effectPassiveAtk = 203;
    public const int effectPassiveDef = 204;
    public const int effectPassiveSpd = 205;
    public const int effectPassiveMat = 206;
    public const int effectPassiveMdf = 207;
    public const int effectPassiveHit = 208;
    public const int effectPassiveAvoid = 209;
    public const int effectPassiveCritical = 210;
    public const int effectPassiveStartAddMp = 211;
    public const int effectPassiveAutoHpHeal = 213;
    public const int effectPassiveAutoHpVal = 215;
    public const int effectPassiveAutoMpVal = 216;
    public const int effectPassiveStartBuff = 217;
    public const int effectPassiveAnswerSkillTimeAdd = 218;
    public const int effectPassiveBlock = 219;

    public const int effectPassivePanelAtkAdd = 220;
    public const int effectPassivePanelDefAdd = 221;
    public const int effectPassivePanelSpAdd = 222;
    public const int effectPassivePanelHpAdd = 223;

    public const int effectPassiveHpUpAtkType1 = 230;
    public const int effectPassiveHpUpAtkType2 = 231;
    public const int effectPassiveHpDownAtkType1 = 232;
    public const int effectPassiveHpDownAtkType2 = 233;
    public const int effectPassiveHpUpDefType1 = 234;
    public const int effectPassiveHpUpDefType2 = 235;
    public const int effectPassiveHpDownDefType1 = 236;
    public const int effectPassiveHpDownDefType2 = 237;
    public const int effectPassivePanelEleemnt2DamageRate = 241;
    public const int effectPassivePanelEleemnt3DamageRate = 242;
    public const int effectPassivePanelEleemnt4DamageRate = 243;
    public const int effectPassivePanelEleemnt5DamageRate = 244;
    public const int effectPassivePanelEleemnt6DamageRate = 245;

    public const int effectRateDamage = 251;
    /// <summary>
    /// The combo rate is given as the two ends of a range, 260 and 269, rather than as single ids.
    /// </summary>
    public const int effectComboDamageRate = 260;
    public const int effectComboDamageRateMax = 269;
    public const int effectPanelElemnt2DamageRate = 270;
    public const int effectPanelElemnt3DamageRate = 271;
    public const int effectPanelElemnt4DamageRate = 272;
    public const int effectPanelElemnt5DamageRate = 273;
    public const int effectPlusElement1DamegeRate = 280;
    public const int effectPlusElement2DamegeRate = 281;
    public const int effectPlusElement3DamegeRate = 282;
    public const int effectPlusElement4DamegeRate = 283;
    public const int effectPlusElement5DamegeRate = 284;
    public const int effectPlusElement6DamegeRate = 285;
    public const int effectPlusAttackTypeDamegeRate = 286;
    public const int effectPlusMagicTypeDamegeRate = 287;
    public const int effectDelayTurn = 288;

    /// <summary>
    /// Resist ids 301 to 314, in the same order as the buff ids they answer.
    /// </summary>
    public const int effectPassiveResistBuffBattleBlock = 301;
    public const int effectPassiveResistBuffBattleAttack = 302;
    public const int effectPassiveResistBuffBattleMAttack = 303;
    public const int effectPassiveResistBuffBattleBreathA = 304;
    public const int effectPassiveResistBuffBattleDefence = 305;
    public const int effectPassiveResistBuffBattleMDefence = 306;
    public const int effectPassiveResistBuffAttack = 307;
    public const int effectPassiveResistBuffDefence = 308;
    public const int effectPassiveResistBuffMAttack = 309;
    public const int effectPassiveResistBuffMDefence = 310;
    public const int effectPassiveResistBuffBattleSpd = 311;
    public const int effectPassiveResistBuffBattleAvoid = 312;
    public const int effectPassiveResistBuffBattleCritical = 313;
    public const int effectPassiveResistBuffBattleBreathG = 314;

    /// <summary>
    /// Maps a buff effect id to the passive id that resists it. The case labels are the literal
    /// values of the effectBuff constants above. Example: 147 (effectBuffDefence) returns 308. Any
    /// id not listed returns -1, including 151, which none of the constants use.
    /// </summary>
    public static int GetDebuffResistEffectID(int effectId) {
        switch (effectId) {
        //BATTLE_PARAM_BLOCK
        case 135: return effectPassiveResistBuffBattleBlock;
        case 136: return effectPassiveResistBuffBattleAttack;
        case 137: return effectPassiveResistBuffBattleMAttack;
        case 138: return effectPassiveResistBuffBattleBreathA;
        case 139: return effectPassiveResistBuffBattleDefence;
        case 140: return effectPassiveResistBuffBattleMDefence;
        //PARAM
        case 146: return effectPassiveResistBuffAttack;
        case 147: return effectPassiveResistBuffDefence;
        case 148: return effectPassiveResistBuffMAttack;
        case 149: return effectPassiveResistBuffMDefence;
        //BATTLE_PARAM
        case 150: return effectPassiveResistBuffBattleSpd;
        case 152: return effectPassiveResistBuffBattleAvoid;
        case 153: return effectPassiveResistBuffBattleCritical;
        case 154: return effectPassiveResistBuffBattleBreathG;
        default: return -1;
        }
    }

    // エフェクト：パネル操作
    public const int effectElementChange = 1001;
    /// <summary>
    /// The panel operation ids fall between 1001 and 1032, which is the range IsEffectQuiz tests.
    /// </summary>
    public const int effectElementForceChange = 1002;
    public const int effectElementForceChangeNum = 1003;
    public const int effectQuestionChange = 1011;
    public const int effectQuestionChangeElement = 1012;
    public const int effectAnserSub = 1021;
    public const int effectPanelBoostChange = 1031;
    public const int effectPanelBoostChangeNum = 1032;

    public static bool IsEffectQuiz(int effectId) {
        // Both comparisons are strict, so 1001 (effectElementChange) itself gives false and only
        // 1002 through 1099 give true.
        return (effectId > effectElementChange) && (effectId < 1100);
    }

    //抽選


    // 乱数の取得（重みづけ）
    public static int GetRandomIndex(params int[] weightTable) {
        // 重みの総和を求める
        int sumOfWeight = 0;
        // Adds all the weights. Each weight is treated as a share of the total.
        foreach (int weight in weightTable) {
            sumOfWeight += weight;
        }

        // 乱数の取得
        int rInt = UnityEngine.Random.Range(1, sumOfWeight + 1);

        // rInt was drawn from 1 to the total inclusive, because the int overload of Random.Range
        // excludes its upper bound. retIndex stays -1 if no entry claims the draw.
        int retIndex = -1;
        // 重みを加味して抽選
        for (int i = 0; i < weightTable.Length; i++) {
            // Walks the entries, subtracting each weight that is too small. Example: weights {3,
            // 1, 6} total 10; a draw of 4 fails 3 >= 4, becomes 1, then 1 >= 1 picks index 1.
            // Because rInt never drops below 1, a zero weight is never chosen.
            if (weightTable[i] >= rInt) {
                retIndex = i;
                break;
            } else {
                // 乱数を初期化
                rInt -= weightTable[i];
            }
        }

        // An empty table, or one whose weights are all zero, returns -1.
        return retIndex;
    }

    /// <summary>
    /// Same algorithm as the params overload, for a List.
    /// </summary>
    public static int GetRandomIndex(List<int> weightTable) {
        // 重みの総和を求める
        int sumOfWeight = 0;
        foreach (int weight in weightTable) {
            sumOfWeight += weight;
        }

        // 乱数の取得
        int rInt = UnityEngine.Random.Range(1, sumOfWeight + 1);

        int retIndex = -1;
        // 重みを加味して抽選
        for (int i = 0; i < weightTable.Count; i++) {
            if (weightTable[i] >= rInt) {
                retIndex = i;
                break;
            } else {
                // 乱数を初期化
                rInt -= weightTable[i];
            }
        }

        return retIndex;
    }

    /// <summary>
    /// Position of now within min..max as a ratio. Example: now 75, min 50, max 150 gives 25 / 100
    /// = 0.25. The result is not clamped, so a value outside the range gives a number below 0 or
    /// above 1. When min equals max, the float division gives infinity or NaN instead of throwing.
    /// </summary>
    public static float CalcRate(int now, int min, int max) {
        now -= min;
        max -= min;

        return (float)now / max;
    }
}
