/*
 * Singleton over arena rank master models. FindStartArena returns the start rank of the event that
 * MasterArenaEventModels reports as open, or null when none is open.
 */
using UniRx;
using UnityEngine;

public class MasterArenaRankModels : BaseModels<MasterArenaRankModel>
{
	#region SingletonMethodsAndFields
	/// <summary>Singleton Pattern</summary>
	protected static MasterArenaRankModels instance = null;
	protected MasterArenaRankModels () { }
	
	/// <summary>Singleton Pattern</summary>
	public static MasterArenaRankModels Instance {
		get {
			if ( instance == null ) {
				instance = new MasterArenaRankModels();
			}
			return instance;
		}
	}
	#endregion

	/// <summary>
	/// Finds the start arena.
	/// </summary>
	/// <returns>The start arena.</returns>
	public MasterArenaRankModel FindStartArena()
	{
		// FindOpen returns the first open event in priority order.
		MasterArenaEventModel    evt    = MasterArenaEventModels.Instance.FindOpen();
		if( evt != null )
		{
			return evt.GetStartArenaRank();
		}

		return null;
	}
}
