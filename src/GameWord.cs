/*
 * Turns numeric ids from game data into localized display text. Static tables map weekday indexes,
 * challenge score ids and effect status ids to localization keys, and each lookup hands the key to
 * Localization.Get, returning an empty string when an id has no entry. GetElementId runs the other
 * way, matching localized element names back to ids. GetEffectStatusDetail combines an effect's
 * localized name with a colored text part chosen by its type and by the range its id falls in.
 */
using System.Collections.Generic;

public class GameWord
{
	/// <summary>
	/// Indexed 0 to 6 with Sunday first, the same numbering as System.DayOfWeek.
	/// </summary>
	private static readonly
		string[] weekName =
		{
			"SUNDAY",
			"MONDAY",
			"TUESDAY",
			"WEDNESDAY",
			"THURSDAY",
			"FRIDAY",
			"SATURDAY"
		};
	private static readonly
		Dictionary<int, string>
		challengeName = new Dictionary<int, string>()
		{
			{1, "ChallengeDungeonScore_Damge" },
			{2, "ChallengeDungeonScore_WeakDamge" },
			{5, "ChallengeDungeonScore_SpeedClear" },
			{8, "ChallengeDungeonScore_NoContinue" },
			{9, "ChallengeDungeonScore_TurnkillNum" },
			{10, "ChallengeDungeonScore_MaxDamage" },
			{11, "ChallengeDungeonScore_AnswerSpeed" },
			{12, "ChallengeDungeonScore_RightRate" },
			{13, "ChallengeDungeonScore_DifficultQuestion" }
		};
	/// <summary>
	/// Holds only ids 5, 9, 10, 11, 12 and 13, so ids 1, 2 and 8 map to nothing here even though
	/// challengeName has them.
	/// </summary>
	private static readonly
		Dictionary<int, string>
		challengeNameEx = new Dictionary<int, string>()
		{
			{ 5, "ChallengeDungeonScore_Ext_SpeedClear" },
			{ 9, "ChallengeDungeonScore_Ext_TurnkillNum" },
			{ 10, "ChallengeDungeonScore_Ext_MaxDamage" },
			{ 11, "ChallengeDungeonScore_Ext_AnswerSpeed" },
			{ 12, "ChallengeDungeonScore_Ext_RightRate" },
			{ 13, "ChallengeDungeonScore_Ext_DifficultQuestion" }
		};

	/// <summary>
	/// Keys must stay unique, because the collection initializer calls Add and a duplicate would
	/// throw when the type initializes; the entry order does not matter.
	/// </summary>
	private static readonly
		Dictionary<int, string>
		effectStatusName = new Dictionary<int, string>()
		{
			{ 8, "Effect_NotSkill" },
			{ 10, "Effect_Poison" },
			{ 11, "Effect_Sleep" },
			{ 12, "Effect_Mist" },
			{ 14, "Effect_Death" },
			{ 15, "Effect_Undead" },
			{ 19, "Effect_AutoHpHeal" },
			{ 20, "Effect_AutoMpHeal" },
			{ 21, "Effect_Guts" },
			{ 24, "Effect_NotAction" },
			{ 65, "Effect_PassiveAtkType1" },
			{ 66, "Effect_PassiveAtkType2" },
			{ 67, "Effect_PassiveAtkType3" },
			{ 70, "Effect_PassiveAtkType6" },
			{ 100, "Effect_PassiveDefEle2" },
			{ 101, "Effect_PassiveDefEle3" },
			{ 102, "Effect_PassiveDefEle4" },
			{ 103, "Effect_PassiveDefEle5" },
			{ 104, "Effect_PassiveDefEle6" },
			{ 112, "Effect_PassiveDefType1" },
			{ 113, "Effect_PassiveDefType2" },
			{ 114, "Effect_PassiveDefType3" },
			{ 135, "Effect_BuffBattleBlock" },
			{ 136, "Effect_BuffBattleAttack" },
			{ 137, "Effect_BuffBattleMAttack" },
			{ 138, "Effect_BuffBattleBreathA" },
			{ 139, "Effect_BuffBattleDefence" },
			{ 140, "Effect_BuffBattleMDefence" },
			{ 146, "Effect_BuffAttack" },
			{ 147, "Effect_BuffDefence" },
			{ 148, "Effect_BuffMAttack" },
			{ 149, "Effect_BuffMDefence" },
			{ 152, "Effect_BuffBattleAvoid" },
			{ 153, "Effect_BuffBattleCritical" },
			{ 154, "Effect_BuffBattleBreathG" },
			{ 194, "Effect_PassiveHpRate" },
			{ 195, "Effect_PassiveMpRate" },
			{ 196, "Effect_PassiveAtkRate" },
			{ 197, "Effect_PassiveDefRate" },
			{ 199, "Effect_PassiveMatRate" },
			{ 200, "Effect_PassiveMdfRate" },
			{ 201, "Effect_PassiveHp" },
			{ 202, "Effect_PassiveMp" },
			{ 203, "Effect_PassiveAtk" },
			{ 204, "Effect_PassiveDef" },
			{ 206, "Effect_PassiveMat" },
			{ 207, "Effect_PassiveMdf" },
			{ 208, "Effect_PassiveHit" },
			{ 209, "Effect_PassiveAvoid" },
			{ 210, "Effect_PassiveCritical" },
			{ 211, "Effect_PassiveStartAddMp" },
			{ 213, "Effect_PassiveAutoHpHeal" },
			{ 215, "Effect_PassiveAutoHpVal" },
			{ 216, "Effect_PassiveAutoMpVal" },
			{ 217, "Effect_PassiveStartBuff" },
			{ 218, "Effect_PassiveAnswerSkillTimeAdd" },
			{ 219, "Effect_PassiveBlock" },
			{ 220, "Effect_PassivePanelAtkAdd" },
			{ 221, "Effect_PassivePanelDefAdd" },
			{ 222, "Effect_PassivePanelSpAdd" },
			{ 223, "Effect_PassivePanelHpAdd" },
			{ 230, "Effect_PassiveHpUpAtkType1" },
			{ 231, "Effect_PassiveHpUpAtkType2" },
			{ 232, "Effect_PassiveHpDownAtkType1" },
			{ 233, "Effect_PassiveHpDownAtkType2" },
			{ 234, "Effect_PassiveHpUpDefType1" },
			{ 235, "Effect_PassiveHpUpDefType2" },
			{ 236, "Effect_PassiveHpDownDefType1" },
			{ 237, "Effect_PassiveHpDownDefType2" },
			{ 301, "Effect_PassiveResistBuffBattleBlock" },
			{ 302, "Effect_PassiveResistBuffBattleAttack" },
			{ 303, "Effect_PassiveResistBuffBattleMAttack" },
			{ 305, "Effect_PassiveResistBuffBattleDefence" },
			{ 306, "Effect_PassiveResistBuffBattleMDefence" },
			{ 307, "Effect_PassiveResistBuffAttack" },
			{ 308, "Effect_PassiveResistBuffDefence" },
			{ 309, "Effect_PassiveResistBuffMAttack" },
			{ 310, "Effect_PassiveResistBuffMDefence" },
			{ 312, "Effect_PassiveResistBuffBattleAvoid" },
			{ 313, "Effect_PassiveResistBuffBattleCritical" },
			{ 241, "Effect_PassivePanelEleemnt2DamageRate" },
			{ 242, "Effect_PassivePanelEleemnt3DamageRate" },
			{ 243, "Effect_PassivePanelEleemnt4DamageRate" },
			{ 244, "Effect_PassivePanelEleemnt5DamageRate" },
			{ 245, "Effect_PassivePanelEleemnt6DamageRate" }
		};

	public static string NowWeekName(int num)
	{
		// Any num outside 0 to 6 throws IndexOutOfRangeException.
		string nameKey = weekName[num];
		return Localization.Get(nameKey, true);
	}

	/// <summary>
	/// Each element's localized name is compared with key in turn and the first match wins, so key
	/// must be the already-localized text and not a localization key.
	/// </summary>
	public static int GetElementId(string key)
	{
		if(Localization.Get("ELEMENT_FIRE", true) == key)
		{
			return 2;
		}
		else if(Localization.Get("ELEMENT_WATER", true) == key)
		{
			return 3;
		}
		else if(Localization.Get("ELEMENT_WIND", true) == key)
		{
			return 4;
		}
		else if(Localization.Get("ELEMENT_LIGTH", true) == key)
		{
			return 5;
		}
		else if(Localization.Get("ELEMENT_DARK", true) == key)
		{
			return 6;
		}
		// No match, including a null key, gives 0.
		return 0;
	}

	public static string GetChallengeName(int value)
	{
		string nameKey = string.Empty;
		// An unmapped value gives an empty string rather than a raw key.
		if(challengeName.TryGetValue(value, out nameKey))
		{
			return Localization.Get(nameKey, true);
		}
		return string.Empty;
	}

	public static string GetChallengeNameEx(int value)
	{
		string nameKey = string.Empty;
		if(challengeNameEx.TryGetValue(value, out nameKey))
		{
			return Localization.Get(nameKey, true);
		}
		return string.Empty;
	}

	public static string GetEffectStatusName(int value)
	{
		string key = string.Empty;
		if(effectStatusName.TryGetValue(value, out key))
		{
			return Localization.Get(key, true);
		}
		return string.Empty;
	}

	/// <summary>
	/// The suffix is appended only when a name exists, so an unmapped id gives an empty string
	/// instead of a bare tailStr.
	/// </summary>
	public static string GetEffectStatusName(int value, string tailStr)
	{
		var content = GetEffectStatusName(value);
		if(CustomString.IsNullOrEmpty(content)) return string.Empty;
		return content + tailStr;
	}

	public static string GetEffectStatusDetail2(MasterEffectStatusModel es)
	{
		// Ids 201 to 207 get no detail at all; every other id goes through the full builder.
		if (es.effect >= 201 && es.effect <= 207) return string.Empty;
		return GetEffectStatusDetail(es);
	}

	public static string GetEffectStatusDetail(MasterEffectStatusModel es)
	{
		// An unmapped effect leaves this empty, so the result starts straight with the colored
		// part.
		string effectText = GetEffectStatusName(es.effect);
		string content = string.Empty;
		// Starts as a buff, and only Grant or a negative value turns it into a debuff; HpRecovery
		// always stays a buff.
		bool isBuff = true;
		if(es.type == MasterEffectStatusModel.EffectType.Grant)
		{
			isBuff = false;
			content += Localization.Get("GRANT", true);
		}
		else if(es.type == MasterEffectStatusModel.EffectType.HpRecovery)
		{
			content += Localization.Get("RECOVERY", true);
		}
		else if(es.type == MasterEffectStatusModel.EffectType.EffectRateRatio)
		{
			// Signed percent, for example 15 gives "+15%" and -20 gives "-20%", and the negative
			// case is colored as a debuff.
			content += CustomString.Formats("{0}%", es.value.ToString("+#;-#;"));
			if (es.value < 0) isBuff = false;
		}
		else
		{
			// The id ranges checked below do not overlap, so at most one block adds text.
			if ((es.effect >= 7) && (es.effect <= 28))
			{
				// With hit at 100 or more, value picks "UNAVAILABLE" (100 or more) or "RESIST"; a
				// lower hit gives "TOLERANCE", whatever value is. For example, hit 100 and value
				// 50 gives "RESIST".
				string txtUnavailableOrResist = es.value >= 100 ? Localization.Get("UNAVAILABLE", true) : Localization.Get("RESIST", true);
				content += es.hit >= 100 ? txtUnavailableOrResist : Localization.Get("TOLERANCE", true);
			}
			// These ranges, plus id 219, show their value as a signed percent, as in the
			// EffectRateRatio branch.
			if (((es.effect >= 100) && (es.effect <= 118)) ||
				((es.effect >= 60) && (es.effect <= 70)) ||
				((es.effect >= 194) && (es.effect <= 210)) ||
				((es.effect >= 301) && (es.effect <= 314)) ||
				((es.effect >= 241) && (es.effect <= 245)) || (es.effect == 219)
				)
			{
				content += CustomString.Formats("{0}%", es.value.ToString("+#;-#;"));
				if (es.value < 0) isBuff = false;
			}
			// Only the sign matters here: zero or above reads as an increase, below zero as a
			// decrease and a debuff.
			if((es.effect >= 156) && (es.effect <= 167)) 
			{
				if(es.value >= 0)
				{
					content += Localization.Get("INCREASE", true);
				}
				else
				{
					content += Localization.Get("DECREASE", true);
					isBuff = false;
				}
			}
			if((es.effect >= 213) && (es.effect <= 216))
			{
				if(es.value >= 0)
				{
					content += CustomString.Formats("{0}{1}", es.value, Localization.Get("RECOVERY", true));
				}
				else
				{
					// The value is negated so the shown number is positive, for example -30 shows
					// "30" followed by the damage word.
					content += CustomString.Formats("{0}{1}", es.value * -1, Localization.Get("DAMAGE", true));
					isBuff = false;
				}
			}
		}

		// The name stays uncolored; the rest is wrapped in hex color markup, 00FF00 for buffs and
		// ff0000 for debuffs, and closed by "[-]".
		content = effectText + (isBuff ?"[00FF00]" + content : "[ff0000]" + content);
		content += "[-]";
		return content;
	}

	public static string GetAttackTypeName(int type)
	{
		// Only 1 and 2 have names; any other type gives an empty string.
		switch(type)
		{
			case 1:
				return Localization.Get("ATTACK_TYPE", true);
			case 2:
				return Localization.Get("MAGIC_TYPE", true);
		}
		return string.Empty;
	}
}
