/*
 * Holds one challenge-dungeon score rule read from JSON: dungeon id, score type, value and
 * condition value. Display names are fetched from GameWord by score type on each read. The dungeon
 * is looked up lazily and cached once found.
 */
using UnityEngine;

public class MasterChallengeDungeonScoreModel : BaseModel
{
	int _masterDungeonId;
	int _type;
	int _value;
	int _conditionValue;

	MasterDungeonModel _masterDungeon;

	public MasterChallengeDungeonScoreModel(object jsonString)
	{
		SetData(jsonString);
	}

	public MasterChallengeDungeonScoreModel() {}

	public override void SetData(object jsonString)
	{
		JsonObject jso = new JsonObject(jsonString);
		
		_masterDungeonId = jso.GetInt("master_dungeon_id");
		_type = jso.GetInt("type");
		_value = jso.GetInt("value");
		_conditionValue = jso.GetInt("condition_value");
	}

	public int masterDungeonId {
		get {
			return this._masterDungeonId;
		}
	}
	
	/// <summary>
	/// Recomputed from type by GameWord on each access; nothing is stored.
	/// </summary>
	public string name {
		get {
			return GameWord.GetChallengeName(type);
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
	
	public int conditionValue {
		get {
			return this._conditionValue;
		}
	}
	
	public string nameEx{
		get{
			return GameWord.GetChallengeNameEx(type);
		}
	}

	/// <summary>
	/// Private, unlike MasterDungeon on the reward model; a null lookup result is not cached and is
	/// retried on the next read.
	/// </summary>
	MasterDungeonModel MasterDungeon {
		get {
			if(this._masterDungeon == null) {
				this._masterDungeon = MasterDungeonModels.Instance.FindId(masterDungeonId);
			}
			return this._masterDungeon;
		}
	}
	
	/// <summary>
	///  スコアーの種類
	/// </summary>
	public class ScoreType
	{
		/// <summary>
		/// Values are not contiguous (3, 4, 6 and 7 are absent), so arrays or loops indexed by
		/// score type would not line up.
		/// </summary>
		public const int Damage = 1;										/// 通常ダメージ
		public const int WeakDamage = 2;									/// 弱点ダメージ
		public const int SpeedClear = 5;									/// スピードクリア
		public const int NoContinue = 8;									/// ダンジョン中のコンティニュー回数
		public const int TurnKillNum = 9;									/// 残りターン撃破数
		public const int MaxDamage = 10;									/// 最大単発ダメージ
		public const int AnswerSpeed = 11;									/// クイズペイン用：回答スピード	
		public const int RightRate = 12;									/// クイズペイン用：正解率
		public const int DifficultQuestion = 13;							/// クイズペイン用：難問正解数
	}
}
