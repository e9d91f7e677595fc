using System.Collections.Generic;

public class MasterChallengeDungeonRewardModels : BaseModels<MasterChallengeDungeonRewardModel>
{
	#region Singleton

	protected MasterChallengeDungeonRewardModels ()
	{
	}

	/// <summary>
	/// 外部からのアクセス先
	/// </summary>
	public static MasterChallengeDungeonRewardModels Instance {
		get
		{
			if (instance == null)
			{
				instance = new MasterChallengeDungeonRewardModels ();
			}
			return instance;
		}
	}
	/// <summary>
	/// 内部アクセス用
	/// </summary>
	protected static MasterChallengeDungeonRewardModels instance = null;

	#endregion

	/// <summary>
	/// dungeonIdの全期待値と最大値のinfoを取得する
	/// </summary>
	/// <returns>The datas.</returns>
	/// <param name="dungeonId">Dungeon identifier.</param>
	public List<MasterChallengeDungeonRewardModel> GetDatas(int dungeonId)
	{
		return FindAll(x => x.masterDungeonId == dungeonId);
	}

	/// <summary>
	/// dungeonId,typeの全期待値と最大値のinfoを取得する
	/// </summary>
	/// <returns>The datas.</returns>
	/// <param name="dungeonId">Dungeon identifier.</param>
	/// <param name="type">Type.</param>
	public List<MasterChallengeDungeonRewardModel> GetDatas(int dungeonId,int type)
	{
		return FindAll(x => x.masterDungeonId == dungeonId && x.type == type);
	}

	/// <summary>
	/// dungeonId,typeの最大値と最小値の範囲に存在する期待値を取得する
	/// </summary>
	/// <returns>The datas.</returns>
	/// <param name="dungeonId">Dungeon identifier.</param>
	/// <param name="type">Type.</param>
	/// <param name="pre">Pre.</param>
	/// <param name="now">Now.</param>
	public List<MasterChallengeDungeonRewardModel> GetDatas(int dungeonId,int type,int pre,int now)
	{
		// Half-open range (pre, now]: with pre 100 and now 300, values 150 and 300 match but 100
		// does not. Passing each call's now as the next pre never returns a threshold twice. Empty
		// when now <= pre.
		return FindAll(x => x.masterDungeonId == dungeonId 
			&& x.type == type 
			&& x.value > pre 
			&& x.value <= now);
	}

	/// <summary>
	/// 期待値が最大値より大きい最初のinfoを取得する
	/// </summary>
	/// <returns>The next data.</returns>
	/// <param name="dungeonId">Dungeon identifier.</param>
	/// <param name="type">Type.</param>
	/// <param name="max">Max.</param>
	public MasterChallengeDungeonRewardModel GetNextData(int dungeonId,int type,int max)
	{
		// Strictly above max, so a threshold equal to max is skipped. This is the nearest one only
		// if the table keeps values ascending.
		return Find(x => x.masterDungeonId == dungeonId 
			&& x.type == type 
			&& x.value > max);
	}
}
