/*
 * Holds one reward row of a package for a given day, parsed from JSON, with its private fields
 * marked so that Unity's serializer can store them. RewardList gathers every reward that shares
 * this row's package and day.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスターデータ_パッケージ報酬モデル
/// </summary>
[Serializable]
public class MasterPackageRewardModel : BaseModel
{
	[UnityEngine.SerializeField]
	private int _masterPackageId;
	[UnityEngine.SerializeField]
	private int _dayNumber;
	[UnityEngine.SerializeField]
	private GameRewardModel _reward;

	public MasterPackageRewardModel(object jsonString)
	{
		SetData(jsonString);
	}

	public MasterPackageRewardModel()
    { }

	public override void SetData(object jsonString)
	{
		JsonObject data = new JsonObject(jsonString);
		this._masterPackageId = data.GetInt("master_package_id");
		this._dayNumber = data.GetInt("day_number");
		// Type, id and amount form one GameRewardModel with 0 as the fourth argument, as in the
		// other reward rows.
		this._reward = new GameRewardModel(data.GetInt("reward_type"), 
			data.GetInt("reward_id"), data.GetInt("reward_value"), 0);
	}

	#region パロメータ
	/// <summary>
	/// マスターパッケージのId
	/// 1:〜
	/// </summary>
	public int masterPackageId
	{
		get { return _masterPackageId; }
	}

	/// <summary>
	/// 期間
	/// </summary>
	public int dayNumber
	{
		get { return _dayNumber; }
	}

	/// <summary>
	/// 報酬情報
	/// </summary>
	public GameRewardModel reward
	{
		get { return _reward; }
	}
	#endregion

	/// <summary>
	/// 同じパッケージ・同じ日の報酬リスト
	/// </summary>
    public List<GameRewardModel> RewardList
    {
        get
        {
            // The result includes this row itself. A new list is built on each read, in the order
            // FindAll returns, whereas MasterPackageModel.GetRewardList keeps only the first row
            // per day.
            var list = MasterPackageRewardModels.Instance.FindAll(x => x.dayNumber == this.dayNumber && x.masterPackageId == masterPackageId);
            var rewardList = new List<GameRewardModel>();

            foreach (var data in list)
            {
                rewardList.Add(data.reward);
            }
            return rewardList;
        }
    }
}
