/*
 * Holds the per-dungeon reward options from one JSON record: an S-clear reward, a first-clear
 * reward and a list of treasure rewards, which MasterDungeonModel exposes through its reward
 * properties.
 */
using System.Collections.Generic;

public class MasterDungeonOptionModel : BaseModel
{
	#region Private変数

	private int 	_masterDungeonId;			// マスタダンジョンID
	private GameRewardModel _sClearReward;
	private GameRewardModel _firsrClearReward;
	private List<GameRewardModel> _treasureRewardData;
	#endregion Private変数

	#region コンストラクタ

	public MasterDungeonOptionModel( object jsonString )
	{
		SetData( jsonString );
	}

	public MasterDungeonOptionModel ()
	{
	}

	/// <summary>
	/// データのセット
	/// </summary>
	public override void SetData( object jsonString )
	{
		JsonObject json = new JsonObject( jsonString );

		_masterDungeonId      = json.GetInt( "master_dungeon_id" );
        // Both single rewards are built from type, id and value fields with 0 as the fourth
        // argument; the treasure list comes from parsing the treasure_reward string.
        _sClearReward  = new GameRewardModel( json.GetInt( "s_clear_reward_type" ), json.GetInt( "s_clear_reward_id" ), json.GetInt( "s_clear_reward_value" ), 0 );
        _firsrClearReward  = new GameRewardModel( json.GetInt( "clear_reward_type" ), json.GetInt( "clear_reward_id" ), json.GetInt( "clear_reward_value" ), 0 );
        _treasureRewardData = GameRewardModel.TraceRewardData2RewardList( json.GetString( "treasure_reward" ) );
	}

	#endregion コンストラクタ

	#region プロパティ

	public int masterDungeonId { get { return _masterDungeonId; } }

    public GameRewardModel sClearGameReward { get { return _sClearReward; } }
    public GameRewardModel firstClearGameReward { get { return _firsrClearReward; } }

	public List<GameRewardModel> treasureGameRewards {
		get {
			// Never returns null: a missing list is replaced by an empty one, which is created
			// once and kept.
			if (this._treasureRewardData == null) {
				this._treasureRewardData = new List<GameRewardModel> ();
			}
			return this._treasureRewardData;
		}
	}

	#endregion プロパティ
}
