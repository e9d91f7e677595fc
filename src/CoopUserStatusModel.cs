/*
 * Tracks a player's co-op CP and total entry count, with a daily reset at hour 5. SetJson stores
 * the values and the last CP update time, and SetCoopNowCp updates only CP and that time.
 * CalcCoopNowCp and AllEntryCount then ask IsNextDay whether a 5:00 reset has passed since the
 * update, and if so report full CP or zero entries.
 */
using System;

public class CoopUserStatusModel : BaseModel
{
	readonly int RECOVERY_CP_HOUR_TIME = 5;
	
	/// <summary>
	/// Stays false until SetJson loads data; while false, CalcCoopNowCp reports max CP.
	/// </summary>
	bool _state = false;
	int _nowCp;
	int _cpHealCount;
	int _allEntryCount;
	DateTime? _cpLastDate;
	
	public CoopUserStatusModel()
	{}
	
	public CoopUserStatusModel(object jsonString)
	{
		SetData(jsonString);
	}
	
	public override void SetData(object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);
		this.SetJson(json);
	}
	
	public void SetJson(JsonObject json)
	{
		if (json == null) {
			return;
		}
		_nowCp = json.GetInt("now_cp");
		_cpHealCount = json.GetInt("cp_heal_count");
		_cpLastDate = XDate.GetDate(json.GetString("cp_lastdate"));
		_allEntryCount = json.GetInt("all_entry_count");
		_state = true;
	}
	
	int coopNowCp {
		get {
			return _nowCp;
		}
	}
	
	public void SetCoopNowCp(int nowCp, string updateTime)
	{
		_nowCp = nowCp;
		_cpLastDate = XDate.GetDate(updateTime);
	}
	
	public int cpHealCount {
		get {
			return this._cpHealCount;
		}
	}
	
	public int AllEntryCount {
		get {
			int allEntry = _allEntryCount;
			// After a reset since the last update the count reads as 0, while the stored value is
			// left unchanged.
			if (allEntry > 0 && IsNextDay()) {
				return 0;
			}
			return allEntry;
		}
	}
	
	public DateTime coopCpLastDateTime {
		get {
			if (_cpLastDate == null) {
				// With no stored date the current time is used, which makes IsNextDay return
				// false.
				return XDate.NowDate;
			}
			return _cpLastDate.Value;
		}
	}
	
	/// <summary>
	/// 共闘戦に必要なCP
	/// </summary>
	/// <value>The now cp.</value>
	public int CalcCoopNowCp
	{
		get {
			int maxCp = MasterDefineModel.GetCoopMaxCp();
			if (!_state) {
				return maxCp;
			}
			int cp = coopNowCp;
			// Only CP below max is raised to max; CP at or above max is returned as stored.
			if (cp < maxCp) {
				if (IsNextDay()) {
					return maxCp;
				}
			}
			return cp;
		}
	}
	
	/// <summary>
	/// Traced examples, with the update time compared to now. Updated today 03:00, now 06:00: the
	/// first branch sees today's 05:00 passed and returns true. Updated yesterday 04:00: the second
	/// branch returns true because that is before yesterday's 05:00. Updated yesterday 10:00: true
	/// only once today's 05:00 has passed.
	/// </summary>
	private bool IsNextDay()
	{
		DateTime lastDate = coopCpLastDateTime;
		
		DateTime date = lastDate.Date;
		DateTime nowDate = XDate.NowDate;
		DateTime today = nowDate.Date;
		DateTime recoveryTime = today.AddHours(RECOVERY_CP_HOUR_TIME);
		
		// todayUpdate
		if (date == today && lastDate < recoveryTime) {
			if (recoveryTime < nowDate) {
				return true;
			} 
		} else {
			DateTime lastRecoveryTime = date.AddHours(RECOVERY_CP_HOUR_TIME);
			if (lastDate < lastRecoveryTime) {
				return true;
			}
			
			DateTime nextRecoveryTime = date.AddDays(1).AddHours(RECOVERY_CP_HOUR_TIME);
			if (nextRecoveryTime < nowDate) {
				return true;
			}
		}
		
		return false;
	}
}
