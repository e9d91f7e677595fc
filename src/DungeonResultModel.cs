/*
 * Wraps the JSON returned after a dungeon run and reads from it on demand. Clear flags and stone
 * and AP counts come straight from keys on every read. Reward lists are built from their arrays on
 * first call and cached. The dungeon is taken from the replace-user_dungeon list.
 */
using System.Collections.Generic;

public class DungeonResultModel
{

	JsonObject json;
	private List<GameRewardModel> _firstClearRewards;
	private List<GameRewardModel> _sClearRewards;
	private List<GameRewardModel> _treasureRewards;
	

	public DungeonResultModel(string data){
		
		json = new JsonObject(data);
	}

	/// <summary>
	/// Returns the master dungeon of the first entry in replace-user_dungeon, since the loop
	/// returns on its first element. Returns null when the key is missing or the list is empty.
	/// </summary>
	public MasterDungeonModel GetJsonToUserDungeon(){

		if (json.GetObject("replace-user_dungeon")==null)
			return null;

		JsonObject body = new JsonObject(json.GetObject("replace-user_dungeon"));
		if (body==null)
			return null;

		List<object> list = body.GetList();
		
		foreach( object data in list){
			UserDungeonModel savedData = new UserDungeonModel(data);
			MasterDungeonModel model = savedData.MasterDungeon;
			return model;
		}
		return null;
	}

	public bool ClearRankS { 
		get {
			return  json.GetBool("s_clear_flag");
		}
		}
	public bool ClearRankA {
		get {
			return  json.GetBool("a_clear_flag");
		}
	}
	public bool FirstClear {
		get {
			return  json.GetBool("first_clear_flag");
		}
	}

	public bool FirstClearS {
		get {
			return  json.GetBool("s_clear_reward_first");
		}
	}

	public int AddStoneNormal {
		get {
			return  json.GetInt("normal_add_stone");
		}
	}
	public int AddStoneFirstClear {
		get {
			return  json.GetInt("first_clear_stone");
		}
	}
	public int UseAp {
		get {
			return  json.GetInt("use_ap");
		}
	}
	/// <summary>
	/// Adds the normal and first-clear stones, so 5 and 10 give 15.
	/// </summary>
	public int AddTotalStone {
		get {
			return AddStoneNormal + AddStoneFirstClear;
		}
	}


	/// <summary>
	/// Builds the list once from first_clear_reward and caches it. GetSClearRewards and
	/// GetTreasureRewards do the same for s_clear_reward and treasure_reward.
	/// </summary>
	public List<GameRewardModel> GetFirstClearRewards()
	{
		
		if (this._firstClearRewards == null) {
			this._firstClearRewards = new List<GameRewardModel>();
			
			List<object> jsonList = json.GetList("first_clear_reward");
			foreach (object jsonObj in jsonList) {
				
				GameRewardModel model = new GameRewardModel(new JsonObject(jsonObj));					
				this._firstClearRewards.Add(model);
			}
		}
		
		return this._firstClearRewards;
	}

	public List<GameRewardModel> GetSClearRewards()
	{
		
		if (this._sClearRewards == null) {
			this._sClearRewards = new List<GameRewardModel>();
			
			List<object> jsonList = json.GetList("s_clear_reward");
			foreach (object jsonObj in jsonList) {
				
				GameRewardModel model = new GameRewardModel(new JsonObject(jsonObj));					
				this._sClearRewards.Add(model);
			}
			
		}
		
		return this._sClearRewards;
	}

	public List<GameRewardModel> GetTreasureRewards()
	{
		
		if (this._treasureRewards == null) {
			this._treasureRewards = new List<GameRewardModel>();
			
			List<object> jsonList = json.GetList("treasure_reward");
			foreach (object jsonObj in jsonList) {
				
				GameRewardModel model = new GameRewardModel(new JsonObject(jsonObj));					
				this._treasureRewards.Add(model);			}
			
		}
		
		return this._treasureRewards;
	}




}
