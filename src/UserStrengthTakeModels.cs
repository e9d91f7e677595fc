/*
 * Keeps the user's strength-take entries sorted by start and then end time, along with a per-id
 * record of when each was last taken. SetLastTake and UpdateTakeTime fill that record,
 * HasNowCanTake checks each entry against it, and SetNotification schedules local notifications
 * for the first three entries.
 */
using UnityEngine;
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;

public class UserStrengthTakeModels : BaseModels<UserStrengthTakeModel>
{
	protected static UserStrengthTakeModels instance = null;
	/// <summary>
	/// Maps an entry id to its last take time as a string; ids with no record read back as an empty
	/// string.
	/// </summary>
	private Dictionary<int, string> lastTakeDict = new Dictionary<int, string>();

	protected UserStrengthTakeModels ()
	{}

	public static UserStrengthTakeModels Instance
	{
		get 
		{
			if (instance == null) 
			{
				instance = new UserStrengthTakeModels();
			}
			return instance;
		}
	}

	protected override void ModelSetEnd()
	{
		// Orders by start_time, breaking ties by end_time, both ascending.
		list.Sort(delegate(UserStrengthTakeModel x, UserStrengthTakeModel y)
		{
			return 
				x.start_time.CompareTo (y.start_time) < 0 ? -1 :
					x.start_time.CompareTo (y.start_time) > 0 ? 1 :
					x.end_time.CompareTo (y.end_time) < 0 ? -1 :
					x.end_time.CompareTo (y.end_time) > 0 ? 1 :
					0
			;
		});
	}

	public int Count
	{
		get
		{
			return list.Count;
		}
	}

	public UserStrengthTakeModel Get(int pos)
	{
		// A position at or past the end returns null instead of throwing.
		if (pos < list.Count) 
		{
			return list.GetAt (pos);
		}
		return null;
	}


	public void SetLastTake(object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);
		if (json == null) return;
		List<object> list = json.GetList ();
		if (list == null) return;

		int listCount = list.Count;
		for (int i = 0; i < listCount; i ++) 
		{
			JsonObject one = new JsonObject (list [i]);
			int id = one.GetInt ("id");
			string user_daily = one.GetString ("user_daily");
			// If an id appears more than once in the input, the last value read is kept.
			lastTakeDict.AddOrReplase (id, user_daily);
		}
	}

	public string GetLastTakeTime(int id)
	{
		return lastTakeDict.GetValueOrDefault (id, string.Empty);
	}

	public void UpdateTakeTime(int id, DateTime takeTime)
	{
		// Converted to a string in XDate.DATE_BASE_FORMAT, since the record holds strings.
		UpdateTakeTime (id, takeTime.ToString (XDate.DATE_BASE_FORMAT));
	}

	public void UpdateTakeTime(int id, string takeTime)
	{
		lastTakeDict.AddOrReplase (id, takeTime);
	}

	public bool HasNowCanTake()
	{
		if (list != null && list.Count > 0) 
		{
			foreach (UserStrengthTakeModel item in list) 
			{
				if (item.NowCanTake ()) 
				{
					string last = GetLastTakeTime (item.id);
					// Returns true at the first entry that is open now and has not been taken
					// today according to its recorded time.
					if (!item.TodayHasTake (last))
						return true;
				}
			}
		}
		return false;
	}

	public void SetNotification()
	{
		DateTime now = XDate.NowDate;
		DateTime tomorrow = now.AddDays (1);

		int cnt = 0;
		foreach (UserStrengthTakeModel item in list) 
		{
			cnt ++;
			int noticeid = 0;
			// Only the first three entries in sorted order get notification ids 4, 5 and 6; later
			// entries are skipped.
			if (cnt == 1) noticeid = 4;
			else if (cnt == 2) noticeid = 5;
			else if (cnt == 3) noticeid = 6;
			if (noticeid > 0) 
			{
				// Cancels any notification under this id before setting the new one.
				SingletonMonoBehaviour<GameManager>.Instance.CancelLocalNotification (noticeid);
				DateTime time = item.GetDayStartTime (now);
				// If today's start has passed, tomorrow's start is used instead; for example, an
				// 08:00 start checked at 09:00 moves to 08:00 the next day.
				if (time <= now) 
				{
					time = item.GetDayStartTime (tomorrow);
				}

				// The delay is the difference between the Unix times of the chosen start and now.
				int interval = XDate.GetUnixTime (time) - XDate.GetUnixTime (now);

				string msg = string.Empty;
				if (item.type == 1) msg = Localization.Get ("NewActivitys_StrengthTakeWin_Notification1", true);
				else if (item.type == 2) msg = Localization.Get ("NewActivitys_StrengthTakeWin_Notification2", true);
				else if (item.type == 3) msg = Localization.Get ("NewActivitys_StrengthTakeWin_Notification3", true);

				SingletonMonoBehaviour<GameManager>.Instance.SetLocalNotification ( noticeid, CustomString.Formats (msg, item.num), interval );
			}
		}
	}

}
