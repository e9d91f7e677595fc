/*
 * Singleton over arena reward master models, with lookups filtered by reward type, optionally by
 * arena event id, and by the model's IsOk check on one value or a prev/next pair. The
 * FindRewardList overloads return every match as a list, while FindReward returns only the first
 * match in list order.
 */
using System.Collections.Generic;


using UniRx;
using UnityEngine;

public class MasterArenaRewardModels : BaseModels<MasterArenaRewardModel>
{
	#region SingletonMethodsAndFields
	/// <summary>Singleton Pattern</summary>
	protected static MasterArenaRewardModels instance = null;
	protected MasterArenaRewardModels () { }
	
	/// <summary>Singleton Pattern</summary>
	public static MasterArenaRewardModels Instance {
		get {
			if ( instance == null ) {
				instance = new MasterArenaRewardModels();
			}
			return instance;
		}
	}
	#endregion

	public List<MasterArenaRewardModel>    FindRewardList(int type)
	{
		return FindAll(x => { return (x.type == type); });
	}

	public List<MasterArenaRewardModel>    FindRewardList(int type, int eventId)
	{
		return FindAll(x => { return (x.type == type && x.masterArenaEventId == eventId); });
	}

	public List<MasterArenaRewardModel>    FindRewardList(int type, int eventId, int prev, int next)
	{
		// Each model applies its own IsOk(prev, next) test, so only rewards whose range check
		// accepts the pair are kept.
		return FindAll(x => { return (x.type == type && x.masterArenaEventId == eventId && x.IsOk(prev,next)); });
	}

	public MasterArenaRewardModel    FindReward(int type, int eventId, int value)
	{
		return Find(x => { return (x.type == type && x.masterArenaEventId == eventId && x.IsOk(value)); });
	}

	public MasterArenaRewardModel    FindReward(int type, int eventId, int prev, int next)
	{
		return Find(x => { return (x.type == type && x.masterArenaEventId == eventId && x.IsOk(prev,next)); });
	}
}
