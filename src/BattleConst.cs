/// <summary>
/// Battle constants for the units' state: sides, elements, the effect kinds and ids of
/// MasterEffectStatusModel (type and effect), and the keys of a unit's command.
/// </summary>
public static class BattleConst
{
	/// <summary>GameBattleUnit.unitType; GameBattleUnitManager reads 1 as the party, 2 as the helpers.</summary>
	public enum TargetType
	{
		PLAYER = 1,
		/// <summary>The helper, fighting on the party's side.</summary>
		FRIEND = 2,
		ENEMY = 3,
	}

	/// <summary>
	/// Elements in the game's numbers (GameDefines.ElementType; MasterEffectStatusModel.PassiveTarget
	/// calls 4 wind): the battle's three-way cycle fire, earth, air is fire, water, wind, and its
	/// water/darkness pair is light/dark.
	/// </summary>
	public enum ElementType
	{
		NON = GameDefines.ElementType.Normal,
		FIRE = GameDefines.ElementType.Fire,
		EARTH = GameDefines.ElementType.Water,
		AIR = GameDefines.ElementType.Wood,
		WATER = GameDefines.ElementType.Light,
		DARKNESS = GameDefines.ElementType.Dark,
	}

	/// <summary>MasterEffectStatusModel.type: 1 a rate on a value, 2 a state granted.</summary>
	public enum EffectType
	{
		CALC = MasterEffectStatusModel.EffectType.EffectRateRatio,
		SPECIAL = MasterEffectStatusModel.EffectType.Grant,
	}

	/// <summary>MasterEffectStatusModel.effect ids, as GameWord names them.</summary>
	public enum Effect
	{
		STAY_HEISOKU = 8,			// Effect_NotSkill
		STAY_NEMURI = 11,			// Effect_Sleep
		UNDEAD = 15,				// Effect_Undead: heals hurt
		HEAL_GUTS = 21,				// Effect_Guts
		STAY_TIMID = 24,			// Effect_NotAction
		BASE_ATTACK_RATE_UP1 = 65,	// Effect_PassiveAtkType1
		BASE_ATTACK_RATE_UP2 = 66,	// Effect_PassiveAtkType2
		ATTACK_RATE_UP3 = 67,		// Effect_PassiveAtkType3
		BASE_DEFENCE_RATE_UP1 = 112,	// Effect_PassiveDefType1
		BASE_DEFENCE_RATE_UP2 = 113,	// Effect_PassiveDefType2
		DEFENCE_RATE_UP3 = 114,		// Effect_PassiveDefType3
		BLOCK_UP_VALUE = 135,		// Effect_BuffBattleBlock
		ATTACK_UP = 146,			// Effect_BuffAttack
		DEFENCE_UP = 147,			// Effect_BuffDefence
		MAGIC_ATTACK_UP = 148,		// Effect_BuffMAttack
		MAGIC_DEFFENCE_UP = 149,	// Effect_BuffMDefence
		SPEED_UP = 150,
		AVOID_UP_VALUE = 152,		// Effect_BuffBattleAvoid
		CRITICAL_UP_VALUE = 153,	// Effect_BuffBattleCritical
		ENEMY_START_SP_UP = 211,	// Effect_PassiveStartAddMp
		FORCE_FIRST_EFFECT = 217,	// Effect_PassiveStartBuff
		PANEL_ATK_ADD = 220,		// Effect_PassivePanelAtkAdd
		PANEL_DEF_ADD = 221,		// Effect_PassivePanelDefAdd
		PANEL_SP_ADD = 222,			// Effect_PassivePanelSpAdd
		PANEL_HP_ADD = 223,			// Effect_PassivePanelHpAdd
	}

	/// <summary>Keys of one command (GameBattleUnit.commands[i]): BattleCommandProcess reads the action, target and action id at 1, 2 and 3.</summary>
	public enum UnitCommand
	{
		COMMAND_IN_ACTION = 1,
		COMMAND_IN_TARGET = 2,
		COMMAND_IN_ACTION_ID = 3,
		COMMAND_IN_PRIORITY = 4,
	}

	/// <summary>Index into GameBattleUnit.commands.</summary>
	public enum Command
	{
		COMMAND = 0,
	}
}
