using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local time scales of the battle's clocks, by key: the battle itself and its answer gauge run
/// at their own scale (1 normal, 0 stopped) over the unscaled clock.
/// </summary>
public static class GameBattleTimes
{
	public const string BattleKey = "Battle";
	public const string BattleGaugeKey = "BattleGauge";

	static readonly Dictionary<string, float> scales = new Dictionary<string, float>();

	public static void SetLocalTimeScale(string key, float scale)
	{
		scales[key] = scale;
	}

	/// <summary>The unscaled frame time at this clock's scale (1 when never set).</summary>
	public static float GetLoaclUnscaledDeltaTime(string key)
	{
		float scale;
		if (!scales.TryGetValue(key, out scale))
		{
			scale = 1f;
		}
		return Time.unscaledDeltaTime * scale;
	}
}
