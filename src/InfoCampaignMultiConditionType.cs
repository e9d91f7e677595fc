/*
 * Condition codes for multi campaigns. The comments map most of them to the world_id of the same
 * number, except All, which maps to world_id 0.
 */
using UnityEngine;

public static class InfoCampaignMultiConditionType {
	public const int All = 10; // world_id 0
	public const int TargetWorld = 11; // world_id 11
	public const int NormalWorld = 14; // world_id 14
	public const int SpecialWorld = 15; // world_id 15
	public const int TowerWorld = 16; // world_id 16
	public const int LongWorld = 17; // world_id 17
	public const int MultiWolrd = 18; // world_id 18
	/// <summary>
	/// No world_id mapping is given from here on.
	/// </summary>
	public const int NormalExWorld = 19;
	public const int ArenaEventId = 30;
}
