/*
 * Turns one co-op event record into typed fields and exposes them read-only. SetData runs from the
 * JSON constructor, or later on an instance made with the empty one. It converts percent integers
 * to multipliers and date strings to unix time. Derived members are computed on demand: enemy
 * models are resolved through MasterEnemyModels, rate lists are parsed from comma strings, and the
 * open, challenge and show checks are handed to XDate and WarningCondintionAction. The enemy and
 * rate lists are cached on first call, and SetData does not clear them, so a later SetData leaves
 * them as first built.
 */
using System;
using System.Collections.Generic;

public class CoopMasterEventModel : BaseModel, IQuizQuestionData
{
	int _id;
	int _maxEntry;
	string _troops = string.Empty;
	string _title = string.Empty;
	
	/// <summary>
	/// SetData fills these from the reward-data strings; until then they are null, and the public
	/// getters below swap null for an empty list.
	/// </summary>
	List<GameRewardModel> _mvpRewardList;
	List<GameRewardModel> _hostRewardList;
	List<GameRewardModel> _damageRewardList;
	
	int _bgm;
	int _bg;
	int _cp;
	int _retryCp;
	int _time;
	
	int _conditionId;
	int _conditionType;
	int _conditionShowType;
	
	int _priority;
	/// <summary>
	/// The fallbacks 10 and 200 passed to GetInt in SetData give the same 0.1 and 2.0 after
	/// division by 100.
	/// </summary>
	float _upRate = 0.1f;
	float _upRateMax = 2.0f;
	
	int _startDateUnixTime;
	int _endDateUnixTime;
	int _anserTime;
	int _anserSkillTime;
	
	/// <summary>
	/// Raw comma-separated strings, kept only until ElementRateData or PanelSkillRateData parses
	/// them and empties them.
	/// </summary>
	string _elementRateData;
	string _panelSkillRateData;
	int _safeWrongCount;
	
	/// <summary>
	/// Built on the first call of their methods and reused afterwards.
	/// </summary>
	List<MasterEnemyModel> _troopsEnemyList;
	List<int> elementRateList;
	List<int> panelSkillRateList;
	
	public CoopMasterEventModel(object jsonString)
	{
		SetData(jsonString);
	}

	public CoopMasterEventModel()
	{
	}
	
	public override void SetData(object jsonString) 
	{
		JsonObject jo = new JsonObject(jsonString);
		
		_id = jo.GetInt("id");
		// The troop id is read as an int and kept as its decimal string, so 42 becomes "42", which
		// TroopsEnemyIdList later splits on '_'.
		this._troops = jo.GetInt("master_enemy_troop_id").ToString();
		this._title = jo.GetString("title");
		this._maxEntry = jo.GetInt("max_entries");
		
		this._mvpRewardList = GameRewardModel.TraceRewardData2RewardList(jo.GetString("mvp_reward_data"));
		this._hostRewardList = GameRewardModel.TraceRewardData2RewardList(jo.GetString("host_reward_data"));
		this._damageRewardList = GameRewardModel.TraceRewardData2RewardList(jo.GetString("damage_reward_data"));
		
		_bgm = jo.GetInt("bgm");
		_bg = jo.GetInt("bg");
		_cp = jo.GetInt("cp");
		_retryCp = jo.GetInt("retry_cp");
		_time = jo.GetInt("time");
		_conditionId = jo.GetInt("condition_id");
		_conditionType = jo.GetInt("condition_type");
		_conditionShowType = jo.GetInt("condition_show_type");
		_priority = jo.GetInt("priority");
		// The values arrive as percent integers, and dividing by 100f turns them into multipliers:
		// 25 gives 0.25, 150 gives 1.5.
		_upRate = jo.GetInt("up_rate", 10) / 100f;
		_upRateMax = jo.GetInt("up_rate_max", 200) / 100f;
		
		// Keeping unix-time integers lets IsOpen and TimeLeftText compare them directly with the
		// current time.
		_startDateUnixTime = XDate.GetUnixTime(jo.GetString("start_date"));
		_endDateUnixTime = XDate.GetUnixTime(jo.GetString("end_date"));
		_anserTime =  jo.GetInt("anser_time");
		_anserSkillTime = jo.GetInt("anser_skill_time");
		_elementRateData = jo.GetString("element_rate_data");
		_panelSkillRateData = jo.GetString("panel_skill_rate_data");
		_safeWrongCount = jo.GetInt("safe_wrong_count");
	}
	
	public override int id {
		get {
			return _id;
		}
	}
	
	public string troops {
		get {
			return _troops;
		}
	}
	
	public string title {
		get {
			return _title;
		}
	}
	
	public int maxEntries {
		get {
			return _maxEntry;
		}
	}
	
	public int time {
		get {
			return _time;
		}
	}

	public int cp {
		get {
			return _cp;
		}	
	}
	
	public int retryCp {
		get {
			return _retryCp;
		}	
	}
	
	public int bg {
		get {
			return _bg;
		}
	}
	
	public int bgm {
		get {
			return _bgm;
		}
	}
	
	public int conditionType {
		get {
			return this._conditionType;
		}
	}
	
	public int conditionId {
		get {
			return this._conditionId;
		}
	}
	
	public int conditionShowType {
		get {
			return this._conditionShowType;
		}
	}
	
	public int priority {
		get {
			return this._priority;
		}
	}
	
	public float upRate {
		get {
			return this._upRate;
		}
	}
	
	public float upRateMax {
		get {
			return this._upRateMax;
		}
	}
	
	public int startDateUnixTime {
		get {
			return this._startDateUnixTime;
		}
	}
	
	public int endDateUnixTime {
		get {
			return this._endDateUnixTime;
		}
	}
	
	/// <summary>
	/// The backing fields are ints; these getters widen them to float.
	/// </summary>
	public float anserTime {
		get {
			return this._anserTime;
		}
	}
	
	public float anserSkillTime {
		get {
			return this._anserSkillTime;
		} 
	}
	
	public int safeWrongCount {
		get {
			return this._safeWrongCount;
		}
	}
	
	public INGUIAtlas BgAtlas {
		get {
			string key = GameUIDefine.BgAtlasKey(this.bg);
			return GameCore.instance.CreateUIAtlas(key, false);
		}
	}
	
	/// <summary>
	/// This and IsShow both pass the event's condition type and id to WarningCondintionAction, and
	/// the answer comes entirely from that class.
	/// </summary>
	public bool IsChallenge {
		get {
			return WarningCondintionAction.IsCondition(this.conditionType, this.conditionId);
		}
	}
	
	public bool IsShow {
		get {
			return WarningCondintionAction.IsShow(this.conditionType, this.conditionId);
		}
	}
	
	/// <summary>
	/// Each reward getter swaps a null list for an empty one, so callers can iterate without a null
	/// check, even before SetData has run.
	/// </summary>
	public List<GameRewardModel> MvpRewardList {
		get {
			if (this._mvpRewardList == null) {
				this._mvpRewardList = new List<GameRewardModel>();		
			}
			return this._mvpRewardList;
		}
	}
	
	public List<GameRewardModel> HostRewardList {
		get {
			if (this._hostRewardList == null) {
				this._hostRewardList = new List<GameRewardModel>();		
			}
			return this._hostRewardList;
		}
	}
	
	public List<GameRewardModel> DamageRewardList {
		get {
			if (this._damageRewardList == null) {
				this._damageRewardList = new List<GameRewardModel>();		
			}
			return this._damageRewardList;
		}
	}
	
	string [] TroopsEnemyIdList () 
	{
		// Since troops is built from a single integer, the split normally yields one piece: "42"
		// gives ["42"].
		string [] array = this.troops.Split('_');
		return array;
	}
	
	/// <summary>
	/// Ids are resolved once and the result is cached. An id with no MasterEnemyModels match is
	/// skipped, so the list can be shorter than the id array, or empty.
	/// </summary>
	public List<MasterEnemyModel> TroopsEnemyList() 
	{
		if (this._troopsEnemyList == null) {
			this._troopsEnemyList = new List<MasterEnemyModel>();
			
			string [] array = this.TroopsEnemyIdList();
			
			foreach(string idStr in array) {
				MasterEnemyModel model = MasterEnemyModels.Instance.FindId(int.Parse(idStr));
				if (model != null) {
					this._troopsEnemyList.Add(model);
				}
			}
		}
		return this._troopsEnemyList;
	}
	
	/// <summary>
	/// Returns the first resolved enemy, or null when none resolved.
	/// </summary>
	public MasterEnemyModel TroopsEnemy()
	{
		List<MasterEnemyModel> list = this.TroopsEnemyList();
		if (CustomList.IsEmpty(list)) {
			return null;
		}
		return list[0];
	}
	
	public bool IsEnableRetry {
		get {
			return this.retryCp > 0;
		}
	}
	
	public bool IsOpen {
		get {
			return XDate.IsOpen(this.startDateUnixTime, this.endDateUnixTime);
		}
	}
	
	/// <summary>
	/// With no data the list is five entries of 100. Otherwise each comma piece becomes an int, so
	/// "120,80" gives [120, 80], and a piece that fails to parse is stored as 0 by TryParse. The
	/// raw string is then emptied, leaving the cached list as the only copy.
	/// </summary>
	public List<int> ElementRateData() {
		
		if (this.elementRateList == null) {
			this.elementRateList = new List<int>();
			if (CustomString.IsNullOrEmpty(this._elementRateData)) {
				this.elementRateList.Add(100);
				this.elementRateList.Add(100);
				this.elementRateList.Add(100);
				this.elementRateList.Add(100);
				this.elementRateList.Add(100);
			} else {
				string[] list = this._elementRateData.Split(',');
				int danageData = 100;
				foreach (string text in list) {
					danageData = 100;
					int.TryParse(text, out danageData);
					this.elementRateList.Add(danageData);
				}
				this._elementRateData = string.Empty;
			}
		}
		return this.elementRateList;
	}
	
	/// <summary>
	/// Parses the same way as ElementRateData, but its default is [0, 100, 100, 100, 100], with 0
	/// as the first entry.
	/// </summary>
	public List<int> PanelSkillRateData() {
		
		if (this.panelSkillRateList == null) {
			this.panelSkillRateList = new List<int>();
			if (CustomString.IsNullOrEmpty(this._panelSkillRateData)) {
				this.panelSkillRateList.Add(0);
				this.panelSkillRateList.Add(100);
				this.panelSkillRateList.Add(100);
				this.panelSkillRateList.Add(100);
				this.panelSkillRateList.Add(100);
			} else {
				string[] list = this._panelSkillRateData.Split(',');
				int danageData = 100;
				foreach (string text in list) {
					danageData = 100;
					int.TryParse(text, out danageData);
					this.panelSkillRateList.Add(danageData);
				}
				this._panelSkillRateData = string.Empty;
			}
		}
		return this.panelSkillRateList;
	}
	
	public string TimeLeftText
	{
		get {
			// Counts the seconds from now to the end. Above 15552000 no text is shown; otherwise
			// the localized format is filled with XDate's remaining-time text.
			int timeLeft = (this.endDateUnixTime - XDate.NowUnixTime);
			if (timeLeft > 15552000)
				return string.Empty;
			return CustomString.Formats(Localization.Get("ButtonEvent_Time"), 
				XDate.GetTimeLeftText(this.endDateUnixTime));
		}
	}
}
