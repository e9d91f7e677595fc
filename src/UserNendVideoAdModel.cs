/*
 * Holds when the user last watched a video ad and derives from it when the next ad may be watched.
 * NextWatchTime is the last watch time plus the configured wait in seconds; it is computed on
 * first read and cached until SetJson loads new data.
 */
using System;
using UnityEngine;

public class UserNendVideoAdModel : BaseModel
{
	private DateTime _lastWatchTime;

	private DateTime? _nextWatchTime;

	private int _userId = -1;

	public override void SetData(object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);
		this.SetJson(json);
	}

	public void SetJson(JsonObject json)
	{
		if (json == null)
		{
			return;
		}
		this._userId = json.GetInt("user_id");
		this._lastWatchTime = XDate.GetDate(json.GetString("last_watch_date"));
		// Clearing the cache makes NextWatchTime recompute from the new last watch time.
		this._nextWatchTime = default(DateTime?);
	}

	public int userId
	{
		get
		{
			return this._userId;
		}
	}

	public DateTime lastWatchTime
	{
		get
		{
			return this._lastWatchTime;
		}
	}

	public DateTime NextWatchTime
	{
		get
		{
			DateTime? nextWatchTime = this._nextWatchTime;
			if (!nextWatchTime.HasValue)
			{
				this._nextWatchTime = new DateTime?(this.lastWatchTime.AddSeconds((double)MasterDefineModel.GetVideoAdWaitTime()));
			}
			DateTime? nextWatchTime2 = this._nextWatchTime;
			return nextWatchTime2.Value;
		}
	}

	public bool IsRecieveOk()
	{
		return this.NextWatchTime < XDate.NowDate;
	}

	public string DifTimeToString()
	{
		// Only the Hours, Minutes and Seconds parts of the remaining span are formatted, so a wait
		// of a day or more drops the days.
		TimeSpan timeSpan = this.NextWatchTime - XDate.NowDate;
		return CustomString.Formats(Localization.Get("Warninig_AdVideoRewardDetail_Time", true), new object[]
		{
			timeSpan.Hours,
			timeSpan.Minutes,
			timeSpan.Seconds
		});
	}
}
