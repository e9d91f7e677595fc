/// <summary>
/// GameBattleEvent.actionId: what a battle event does when BattleEventProcess plays it. The
/// numbers are those GameBattleEvent's Event... factories set.
/// </summary>
public enum eEventType
{
	NONE = 0,
	WAIT_UPDATE = 1,				// EventWaitForClick
	WAIT_TIME = 2,					// EventWait
	PLAY_EFFECT = 3,				// EventPlayEffect
	UPDATE_CURRENT_UNIT = 4,		// EventUpdateRightNowUnit
	PLAY_SE = 5,					// EventPlaySE
	UPDATE_CURRENT_UNIT_DEAD = 6,	// EventUpdateRightNowUnitDead
	UNIT_BLINK = 7,					// EventUpdateUnitDamageBlink
	UNIT_SHAKE = 8,					// EventUpdateUnitDamageShake
	RESET_DAMAGE_DEPTH = 9,
	PLAY_DAMAGE = 11,				// EventPlayDamageEffect
	REMOVE_PLAY_ST_EFFECT = 12,		// EventRemovePlayUnitStEffect
	PLAY_ST_EFFECT = 13,			// EventPlayUnitStEffect
	PLAY_MESSAGE = 14,				// EventPlayStEffect
	PLAY_ALL_SHAKE = 20,			// EventPlayAllShakeEffect
	DAMAGE_EVENT = 25,				// EventActionForDamage
	HEAL_EVENT = 26,				// EventActionForHeal
	HEAL_MP_EVENT = 27,				// EventActionForHealMp
	REVIVE_EVENT = 28,				// EventActionForRevive
	DEAD_EVENT = 29,				// EventActionForDead
	EXCUTE_EFFECT_EVENT = 30,		// EventActionForExcuteEffect
	PLAY_EVENT_END = 31,			// EventEnd
	UPDATE_CURRENT_UNIT_MP = 32,	// EventUpdateRightNowUnitMp
	GUTS_EVENT = 33,				// EventActionForGuts
	HEAL_GUTS_EVENT = 34,			// EventActionForHealGuts
	PLAY_EVENT_START = 35,			// EventStart
	WAIT_TIME_REALTIME = 36,		// EventWaitRealTime
	PLAY_VOICE = 37,				// EventPlayVoice
	EXCUTE_EFFECT_ONCE_EVENT = 38,	// EventActionForExcuteEffectOnce
	PLAY_DELAY_TURN = 39,			// EventActionPlayDelayTurn
}
