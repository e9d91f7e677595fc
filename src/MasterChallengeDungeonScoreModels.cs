/*
 * Gives a single shared, lazily built store of MasterChallengeDungeonScoreModel records and a
 * lookup that filters them by dungeon id.
 */
using System.Collections.Generic;

public class MasterChallengeDungeonScoreModels : BaseModels<MasterChallengeDungeonScoreModel>
{
	#region Singleton

	protected MasterChallengeDungeonScoreModels ()
	{
	}

	/// <summary>
	/// 外部からのアクセス先
	/// </summary>
	public static MasterChallengeDungeonScoreModels Instance {
		get
		{
			if (instance == null)
			{
				instance = new MasterChallengeDungeonScoreModels ();
			}
			return instance;
		}
	}
	/// <summary>
	/// 内部アクセス用
	/// </summary>
	protected static MasterChallengeDungeonScoreModels instance = null;

	#endregion

	/// <summary>
	/// Collects every record whose masterDungeonId equals dungeonId, so dungeonId 3 yields only
	/// rows with masterDungeonId 3, in the order FindAll gives them.
	/// </summary>
	public List<MasterChallengeDungeonScoreModel> GetDungeonScores(int dungeonId)
	{
		var scores = FindAll (x => x.masterDungeonId == dungeonId);

		return scores;
	}
}
