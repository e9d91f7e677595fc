/*
 * Holds one arena reward tier read from JSON: a type, a threshold value, an event id and rewards
 * decoded from an embedded JSON array string. The threshold drives two helpers. IsOk tests a score
 * exactly or against a range. FindNextReward fetches tiers of the same type and event from
 * MasterArenaRewardModels and picks the one just above this tier.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterArenaRewardModel : BaseModel
{
	string _name = string.Empty;
	int _type;
	int _value;
	int _masterArenaEventId;
	List<GameRewardModel> _rewardList = new List<GameRewardModel>();

	public MasterArenaRewardModel(object jsonString)
	{
		SetData(jsonString);
	}

	public MasterArenaRewardModel() {}

	public override void SetData(object jsonString)
	{
		JsonObject jso = new JsonObject(jsonString);
		
		_name = jso.GetString("name");
		_type = jso.GetInt("type");
		_value = jso.GetInt("value");
		_masterArenaEventId = jso.GetInt("master_arena_event_id");
		string rewardListJson = jso.GetString("reward_list_json");
		// The embedded array arrives as a string; when it is null or empty no rewards are added
		// and IsReward stays false.
		if (!CustomString.IsNullOrEmpty(rewardListJson)) {
			JsonObject jsoReward = new JsonObject(rewardListJson);
			List<object> jsoRewardlist = jsoReward.GetList();
			_rewardList.Capacity = jsoRewardlist.Count;
			foreach (object jsonObj in jsoRewardlist) {
				GameRewardModel reward = new GameRewardModel(new JsonObject(jsonObj));
				this._rewardList.Add(reward);
			}
		}
	}

	public string name {
		get {
			return this._name;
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

	public List<GameRewardModel> rewardList {
		get {
			return this._rewardList;
		}
	}
	
	public int masterArenaEventId {
		get {
			return this._masterArenaEventId;
		}
	}
	
	public MasterArenaEventModel MasterArenaEvent {
		get {
			return MasterArenaEventModels.Instance.Find(x=>x.id == this._masterArenaEventId);
		}
	}

	public bool IsReward {
		get {
			return !CustomList.IsEmpty(this.rewardList);
		}
	}

	public bool IsOk(int num) {
		return this.value == num;
	}

	/// <summary>
	/// True when prev &lt; value &lt;= next; with prev 10 and next 20, values 15 and 20 match but
	/// 10 does not.
	/// </summary>
	public bool IsOk(int prev, int next) {
		return ((prev < this.value) && !(next < this.value));
	}

	public MasterArenaRewardModel FindNextReward {
		get {
			List<MasterArenaRewardModel> list = MasterArenaRewardModels.Instance.FindRewardList(this.type, this.masterArenaEventId);
			list.Sort((x, y) => { 
				return y.value - x.value;
			});
			foreach(var data in list) {
				// Passing this value and value + 1 accepts only a tier exactly one higher, so a
				// tier at 3 finds the tier at 4.
				if(data.IsOk(this.value, this.value+1) ) {
					return data;
				}
			}
			return null;
		}
	}

	public class RewardType
	{
		/// <summary>
		/// ギルド全体報酬
		/// </summary>
		public const int GUILD = 1;
		/// <summary>
		/// ギルドランキング報酬
		/// </summary>
		public const int GUILD_RANKNG = 2;
		/// <summary>
		/// ギルドイベント達成報酬
		/// </summary>
		public const int GUILD_EVENT = 3;
		/// <summary>
		/// 個人報酬
		/// </summary>
		public const int INDIVIDUAL = 11;
		/// <summary>
		/// 個人ランキング報酬
		/// </summary>
		public const int INDIVIDUAL_RANKING = 12;
		/// <summary>
		/// 個人イベント達成報酬
		/// </summary>
		public const int INDIVIDUAL_EVENT = 13;	
	}
}
