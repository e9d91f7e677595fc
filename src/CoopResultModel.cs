/*
 * Builds the outcome of a co-op battle from a server JSON object. Both constructors first run
 * SetData, which sorts coop_reward entries into damage, challenge and MVP lists, reads
 * coop_result_info and builds the participant list. The first constructor then takes room and
 * enemy details from the event, enemy list and user action passed in. The second rebuilds them
 * from a history record. CoopMasterEvent falls back to a lookup by the parsed coop_master_event_id
 * when no event was supplied.
 */
using System.Collections.Generic;

public class CoopResultModel
{
	public CoopResultModel(JsonObject jsonObj, CoopMasterEventModel coop = null,  List<GameBattleUnit> enemyList = null, CoopUserActionModel coopUserAct = null, int num = 0) {
		SetData(jsonObj);
		_coopMasterEvent = coop;
		EnemyList = enemyList;
		BattleUserNum = num;
		
		// A non-empty participant list from the JSON replaces the num argument as the battle user
		// count.
		if (!CustomList.IsEmpty(CoopUserInfoList)) {
			BattleUserNum = CoopUserInfoList.Count;
		}
		
		if (coopUserAct != null) {
			EndTime = coopUserAct.endDateTime;
			HelpMode = coopUserAct.helpMode;
			RoomId = coopUserAct.roomId;
			RoomKey = coopUserAct.roomKey;
		}
	}
	
	public  CoopResultModel(JsonObject jsonObj, CoopHistoryModel history)
	{
		SetData(jsonObj);
		CoopHistory = history;
		if (CoopHistory != null) {	
			// For a history, one enemy unit is rebuilt from the event's first troop enemy and
			// given the recorded max and current hp. The unit manager is reset after the list is
			// built.
			GameBattleUnit unit = new GameBattleUnit(CoopHistory.Coop.TroopsEnemy(), 1, 1, true);
			unit.hp = history.maxHp;
			unit.nowHp = history.nowHp;
			
			List<GameBattleUnit> unitList = new List<GameBattleUnit>();
			unitList.Add(unit);
			EnemyList = unitList;
			BaseGameBattle.UnitManager.Reset();
			EndTime = CoopHistory.endDateUnixTime;
			HelpMode = CoopHistory.helpMode;
			_coopMasterEvent = CoopHistory.Coop;
			RoomId = CoopHistory.id;
			RoomKey = CoopHistory.roomKey;
			BattleUserNum = CoopHistory.entryCount;
		}
	}

	public int EndTime { 
		get; 
		set; 
	}

	/// <summary>
	/// Both come from coop_result_info and stay 0 when that object is absent.
	/// </summary>
	int coopMasterEventId;
	int time;
	
	List<GameDamageRewardModel> _damageRewardList;
	List<GameRewardModel> _challengeRewardList;
	List<GameRewardModel> _mvpRewardList;
	List<CoopUserInfoModel> _coopUserInfoList;
	CoopMasterEventModel _coopMasterEvent;
	
	/// <summary>
	/// リトライ時の敵のデータ
	/// </summary>
	/// <value>
	/// The enemy list.
	/// </value>
	public List<GameBattleUnit> EnemyList {
		get; 
		set;
	}
	
	public int HelpMode { 
		get; 
		set; 
	}
	
	public CoopHistoryModel CoopHistory {
		get; 
		set;
	}
	
	public int RoomId {
		get; 
		set;
	}
	
	public string RoomKey {
		get; 
		set;
	}
	
	public int BattleUserNum { 
		get; 
		set;
	}

	private void SetData(JsonObject json) 
	{
		this.SetReward(json);
		this.SetInfo(json);
		this.SetUserInfo(json);
	}
	
	private void SetInfo(JsonObject json) 
	{
		object jsonInfo = json.GetObject("coop_result_info");
		if (jsonInfo != null) {
			JsonObject jo = new JsonObject(jsonInfo);
			this.coopMasterEventId = jo.GetInt("coop_master_event_id");
			this.time = jo.GetInt("time");
		}
	}
	
	public string TimeToString {
		get {
			return XDate.ConvertTime2TimeText2(this.time);
		}	
	}
	
	private void SetReward(JsonObject json) 
	{
		// The lists are created before parsing, so the getters return lists even when no entry
		// matches.
		this._damageRewardList = new List<GameDamageRewardModel>();
		this._challengeRewardList= new List<GameRewardModel>();
		this._mvpRewardList = new List<GameRewardModel>();
		
		JsonObject jo = new JsonObject(json.GetObject("coop_reward"));
		// Each entry becomes a GameDamageRewardModel and lands in one list by mode: 1 for
		// challenge, 2 for damage, 3 for MVP. Entries with any other mode are dropped.
		foreach(object o in jo.GetList()) {
			JsonObject cro = new JsonObject(o);
			
			GameDamageRewardModel model = new GameDamageRewardModel(
				  cro.GetInt("type")
				, cro.GetInt("id")
				, cro.GetInt("value")
				, 0
				, cro.GetInt("rank")); // 順位
			
			int mode = cro.GetInt("mode");
			if (mode == 2) {
				this._damageRewardList.Add(model);
			}
			else if(mode == 1) {
				this._challengeRewardList.Add(model);
			}
			else if (mode == 3) {
				this._mvpRewardList.Add(model);
			}
		}
	}
	
	public List<GameDamageRewardModel> DamageRewardList {
		get {
			return this._damageRewardList;	
		}
	}
	
	public List<GameRewardModel> ChallengeRewardList {
		get {
			return this._challengeRewardList;
		}
	}
	
	public List<GameRewardModel> MvpRewardList {
		get {
			return this._mvpRewardList;
		}
	}

	private void SetUserInfo(JsonObject json)
	{
		List<CoopUserInfoModel> list = new List<CoopUserInfoModel>();
		
		JsonObject coopUserInfo = new JsonObject(json.GetObject("coop_user_info"));
		if (coopUserInfo != null) {
			List<object> jsonList = coopUserInfo.GetList();
			for (int i = 0; i < jsonList.Count; i++ ) {
				list.Add(new CoopUserInfoModel(jsonList[i]));
			}
		}
		
		this._coopUserInfoList = list;
	}	
		
	public List<CoopUserInfoModel> CoopUserInfoList {
		get {
			return this._coopUserInfoList;
		}
	}
	
	/// <summary>
	/// 自分が主催か
	/// </summary>
	public bool IsHost {
		get {
			// Finds the current user's entry by user id; user mode 1 marks the host.
			CoopUserInfoModel model = this._coopUserInfoList.Find(x => x.userId == UserModel.myUser.userId);
			return model.userMode == 1;
		}
	}
	
	/// <summary>
	/// 自分がMVPか
	/// </summary>
	public bool IsMvp {
		get {
			// Finds the current user's entry by user id; damage rank 1 marks the MVP.
			CoopUserInfoModel model = this._coopUserInfoList.Find(x => x.userId == UserModel.myUser.userId);
			return model.damageRank == 1;
		}
	}
	
	public CoopMasterEventModel CoopMasterEvent {
		get {
			// The first match is cached. While nothing matches, the field stays null and the
			// lookup repeats on the next read.
			if (_coopMasterEvent == null) {
				_coopMasterEvent = CoopMasterEventModels.Instance.Find(x => x.id == this.coopMasterEventId);
			}
			return _coopMasterEvent;
		}
	}
}
