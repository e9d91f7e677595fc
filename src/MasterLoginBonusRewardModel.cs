/// <summary>
/// ログインボーナスデータマスターデータモデルクラス
/// </summary>
public class MasterLoginBonusRewardModel : BaseModel
{
	//----------------------------
	#region フィールド

	private int _masterLoginBonusId;                                   // 親のログインボーナスID
	/// <summary>
	/// Day index within the parent campaign, read from day_count; MasterLoginBonusModel.RewardList
	/// sorts its rewards by this value.
	/// </summary>
	private int _no;												   // 報酬日
	private GameRewardModel _reward;								   // 報酬
	#endregion


	//----------------------------
	#region コンストラクタ
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MasterLoginBonusRewardModel(object jsonString)
	{
		this.SetData(jsonString);
	}

	public MasterLoginBonusRewardModel()
	{ }
	#endregion

	//----------------------------
	#region 基本メソッド
	/// <summary>
	/// レスポンスデータをモデルにセット
	/// </summary>
	public override void SetData(object jsonString)
	{
		JsonObject data = new JsonObject(jsonString);
		// Parent link: MasterLoginBonusModel collects its rewards by comparing this value with its
		// own id.
		this._masterLoginBonusId = data.GetInt("master_login_bonus_id");
		this._no = data.GetInt("day_count");
		int rewardType = data.GetInt("reward_type");
		int rewardId = data.GetInt("reward_id");
		int rewardCount = data.GetInt("reward_value");
		// Reward type, id and amount are packed into one GameRewardModel, and the fourth argument
		// is 0 for every row built here.
		this._reward = new GameRewardModel(rewardType, rewardId, rewardCount, 0);
	}

	#endregion

	//----------------------------
	#region パロメータ

	/// <summary>
	/// 親のID
	/// </summary>
	public int masterLoginBonusId
	{
		get { return _masterLoginBonusId; }
	}

	/// <summary>
	/// 報酬日
	/// </summary>
	public int no
	{
		get { return _no; }
	}

	/// <summary>
	/// 報酬情報
	/// </summary>
	public GameRewardModel reward
	{
		get { return _reward; }
	}

	#endregion
}
