/*
 * A lazily created singleton that looks up unit voices, either in an assigned ScriptableObject
 * list or in the inherited list of parsed MasterUnitVoice records. It plays a voice for a single
 * unit or for a random party member.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterUnitVoiceModels : BaseModels<MasterUnitVoice>
{
	public static MasterUnitVoiceModels Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MasterUnitVoiceModels();
			}
			return instance;
		}
	}
	protected static MasterUnitVoiceModels instance = null;

	protected MasterUnitVoiceModels() { }

	public MasterUnitVoiceModel _list;
	
    /// <summary>
    /// テストキー
    /// </summary>
	public MasterUnitVoiceModelData FindKey(int id)
	{
		// Without an assigned asset this returns null instead of searching.
		if (_list == null)return null;

		return _list.UnitVoiceList.Find(x => x.masterUnitId == id);
	}

	// <summary>
	// テストキー
	// </summary>
	public MasterUnitVoice FindId(int id)
	{
		return list.Find(x => x.masterUnitId == id);
	}

	// <summary>
	// 音声再生
	// </summary>
	public bool PlayVoice(int masterUnitId, int voiceId)
	{
		MasterUnitVoice data = list.Find(x => x.masterUnitId == masterUnitId);
		if (data != null)
		{
			var s = data.GetData(voiceId);
			if (CustomString.IsNullOrEmpty(s)) return false;

			SoundManager.Instance.PlayUnitBattleVoice(s);
			return true;
		}

		return false;
	}

	// <summary>
	// パーティ音声再生
	// </summary>
	public void PlayVoice(UserPartyModel userParty,int voiceId)
	{
		var isPlay = false;
		var ids = new List<int>();
		if (userParty != null)
		{
			// Slots 1 through 4 are gathered, skipping empty ones, then shuffled so a random
			// member speaks. The first unit that has a non-empty voice wins. If none succeeds,
			// unit id 0 is tried as a fallback.
			for (int i = 1; i < 5; i++)
			{
				var unit = userParty.GetMemeber(i);
				if (unit == null) continue;
				ids.Add(unit.masterUnitId );
			}
			CustomList.Shuffle(ids);
			foreach (var masterUnitId in ids)
			{
				isPlay = PlayVoice(masterUnitId, voiceId);
				if (isPlay) return;
			}
		}

		if (!isPlay)
		{
			PlayVoice(0, voiceId);
		}
	}
}
