/*
 * Holds one challenge-dungeon reward record read from JSON: a dungeon id, a condition type and
 * value, and a GameRewardModel built from flat reward columns. MasterDungeon resolves the dungeon
 * id through MasterDungeonModels lazily.
 */
using UnityEngine;

public class MasterChallengeDungeonRewardModel : BaseModel
{
	int _masterDungeonId;
	int _type;
	int _value;

	MasterDungeonModel _masterDungeon;

	GameRewardModel _reward;

	public MasterChallengeDungeonRewardModel(object jsonString)
	{
		SetData(jsonString);
	}

	public MasterChallengeDungeonRewardModel() {}

	public override void SetData(object jsonString)
	{
		JsonObject jso = new JsonObject(jsonString);

		_masterDungeonId = jso.GetInt("master_dungeon_id");
		_type = jso.GetInt("type");
		_value = jso.GetInt("value");
		// The reward's type, id and value come from separate reward_* keys rather than a nested
		// object, and its extra field is fixed at 0.
		_reward = new GameRewardModel(
			jso.GetInt("reward_type"),		/*type*/
			jso.GetInt("reward_id"),		/*id*/
			jso.GetInt("reward_value"),		/*value*/
			0);								/*extra*/
	}


	public int masterDungeonId {
		get {
			return this._masterDungeonId;
		}
	}

	public int type {
		get {
			return this._type;
		}
	}

	public int value {
		get {
			return this._value;
		}
	}

	public MasterDungeonModel MasterDungeon {
		get {
			// Only a non-null lookup is cached; if none is found, the lookup repeats on each
			// access.
			if(this._masterDungeon == null) {
				this._masterDungeon = MasterDungeonModels.Instance.FindId(masterDungeonId);
			}
			return this._masterDungeon;
		}
	}
	
	public GameRewardModel Reward {
		get {
			return this._reward;
		}
	}

	/// <summary>
	/// フェイズ別の条件タイプ
	/// </summary>
	public class ConditonType
	{
		/// <summary>
		///  フェイズ
		/// </summary>
		public const int Phase = 1;
		
		/// <summary>
		/// スコア
		/// </summary>
		public const int Score = 2;
	}
}
