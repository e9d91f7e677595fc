/*
 * Checks whether a requirement, given as a type code plus a value, is still unmet and, if so,
 * shows a close-only fit warning describing it. Create uses IsCondition as its gate and builds the
 * message with ConditionDetail from master data and localized templates. IsShow largely reports
 * the opposite, met side of the same tests, but treats CHARACTER_LEVEL differently.
 * WarningCondition holds the integer codes both switches match on.
 */
using UnityEngine;

public class WarningCondintionAction : CommonWindowAction
{
	/// <summary>
	/// Returns null when the requirement is already met. Otherwise the window's only button closes
	/// it, and depth is passed straight through.
	/// </summary>
	public static GameObject Create(int depth, int type, int value)
	{
		if (!IsCondition(type, value))
		{
			// 条件を達成している
			return null;
		}
		string detail = ConditionDetail(type, value);
		GameObject obj = WarningAction.CreateFitSingle(Localization.Get("CONFIRMATION"), detail, Localization.Get("CLOSE"), () => { }, depth);
		return obj;
	}

	/// <summary>
	/// Unknown types, unmatched records and the WEEK exceptions all fall through to an empty
	/// string.
	/// </summary>
	private static string ConditionDetail(int type, int value)
	{
		switch (type)
		{
		case WarningCondition.WORLD:
			// value is a dungeon id, and the message names both its world and the dungeon.
			MasterDungeonModel dungeon = MasterDungeonModels.Instance.FindId(value);
			if (null == dungeon)
			{
				return string.Empty;
			}
			return CustomString.Formats(Localization.Get("WarningCondition_DungeonClearDetail"), dungeon.MasterWorld.name, dungeon.name);

		case WarningCondition.PARENTAL:
			MasterWorldModel worldParental = MasterWorldModels.Instance.FindId(value);
			if (null == worldParental)
			{
				break;
			}
			return CustomString.Formats(Localization.Get("WarningCondition_WorldClearDetail"), worldParental.name);

		case WarningCondition.WEEK:
			// -1 and the current weekday produce no message, matching the cases where IsCondition
			// returns false.
			if (value == -1)
			{
				break;
			}
			if (value == XDate.NowWeek)
			{
				break;
			}
			return CustomString.Formats(Localization.Get("WarningCondition_WeekDetail"), GameWord.NowWeekName(value));

		case WarningCondition.TRUST_CHECK:
			break;

		case WarningCondition.CHARACTER_RARE:
		case WarningCondition.CHARACTER_LEVEL:
			// Both types share one template that receives value as a number.
			return CustomString.Formats(Localization.Get("WarningCondition_PlayerRankDetail"), value);

		case WarningCondition.CLEAR_COOP_BOSS:
			// value is matched against the coop event id. A missing event gives an empty message.
			CoopMasterEventModel coopBoss = CoopMasterEventModels.Instance.Find(x => x.id == value);
			if (null == coopBoss)
			{
				break;
			}
			return CustomString.Formats(Localization.Get("WarningCondition_CoopClearDetail"), coopBoss.title);

		case WarningCondition.CORP_BOSS_MVP:
			CoopMasterEventModel coopMvp = CoopMasterEventModels.Instance.Find(x => x.id == value);
			if (null == coopMvp)
			{
				break;
			}
			return CustomString.Formats(Localization.Get("WarningCondition_CoopMvpDetail"), coopMvp.title);

		default:
			break;
		}
		return string.Empty;
	}

	public static bool IsCondition(int type, int value)
	{
		bool isShow = false;
		switch (type)
		{
		case WarningCondition.WORLD:
			// Ids below 1 skip the lookup, so the warning is never shown for them.
			if (value >= 1)
			{
				MasterDungeonModel dungeon = MasterDungeonModels.Instance.FindId(value);
				if (null != dungeon)
				{
					if (!dungeon.IsClear)
					{
						isShow = true;
					}
				}
			}
			break;

		case WarningCondition.PARENTAL:
			if (value >= 1)
			{
				MasterWorldModel world = MasterWorldModels.Instance.FindId(value);
				if (null != world)
				{
					if (!world.IsClear)
					{
						isShow = true;
					}
				}
			}
			break;

		case WarningCondition.WEEK:
			if (value == -1)
			{
				break;
			}
			if (value == XDate.NowWeek)
			{
				break;
			}
			isShow = true;
			break;

		case WarningCondition.CHARACTER_RARE:
		case WarningCondition.CHARACTER_LEVEL:
			// Both types compare the user's level against value. For example, level 10 with value
			// 15 shows the warning, and level 15 does not.
			if (UserModel.myUser.level < value)
			{
				isShow = true;
			}
			break;

		case WarningCondition.CLEAR_COOP_BOSS:
			if (value >= 1)
			{
				// Shown while the user has not cleared the coop event with id value.
				isShow = !CoopUserEventModels.Instance.IsClear(value);
			}
			break;

		case WarningCondition.CORP_BOSS_MVP:
			if (value >= 1)
			{
				isShow = !CoopUserEventModels.Instance.IsMvpClear(value);
			}
			break;

		case WarningCondition.TRUST_CHECK:
			break;
		}
		return isShow;
	}

	/// <summary>
	/// For id-based types, a value below 1 or a missing record makes both this and IsCondition
	/// false.
	/// </summary>
	public static bool IsShow(int type, int value)
	{
		bool isShow = false;
		switch (type)
		{
		case WarningCondition.WORLD:
			if (value >= 1)
			{
				MasterDungeonModel dungeon = MasterDungeonModels.Instance.FindId(value);
				if (null != dungeon)
				{
					if (dungeon.IsClear)
					{
						isShow = true;
					}
				}
			}
			break;

		case WarningCondition.PARENTAL:
			if (value >= 1)
			{
				MasterWorldModel world = MasterWorldModels.Instance.FindId(value);
				if (null != world)
				{
					if (world.IsClear)
					{
						isShow = true;
					}
				}
			}
			break;

		case WarningCondition.WEEK:
			// For WEEK, -1 or the current weekday counts as met. This is the exact opposite of
			// IsCondition.
			if (value == -1)
			{
				isShow = true;
			}
			else
			{
				if (value == XDate.NowWeek)
				{
					isShow = true;
				}
			}
			break;

		case WarningCondition.CHARACTER_RARE:
			if (UserModel.myUser.level >= value)
			{
				isShow = true;
			}
			break;

		case WarningCondition.CHARACTER_LEVEL:
			// CHARACTER_LEVEL is always true here, while IsCondition still compares the level.
			// TRUST_CHECK is also always true.
			isShow = true;
			break;

		case WarningCondition.CLEAR_COOP_BOSS:
			if (value >= 1)
			{
				isShow = CoopUserEventModels.Instance.IsClear(value);
			}
			break;

		case WarningCondition.CORP_BOSS_MVP:
			if (value >= 1)
			{
				isShow = CoopUserEventModels.Instance.IsMvpClear(value);
			}
			break;

		case WarningCondition.TRUST_CHECK:
			isShow = true;
			break;
		}
		return isShow;
	}
}

public static class WarningCondition
{
	public const int WORLD = 2;
	public const int PARENTAL = 3;
	public const int WEEK = 5;
	public const int TRUST_CHECK = 8;
	public const int CHARACTER_RARE = 21;
	public const int CHARACTER_LEVEL = 22;

	// コオプイベント系条件
	public const int CLEAR_COOP_BOSS = 41;
	public const int CORP_BOSS_MVP = 42;
}
