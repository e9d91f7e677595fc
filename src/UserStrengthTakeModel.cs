/*
 * Describes a daily time window in which stamina can be claimed. Every property reads directly
 * from the underlying jsonObject. GenTargetDateTime turns start and end strings of the form "H",
 * "H:M" or "H:M:S" into times on a given date. NowCanTake and TodayHasTake then test whether the
 * current time or the last claim time falls in the half-open range from start to end.
 */
using UnityEngine;

/// <summary>
/// スタミナ受け取りモデル.
/// </summary>
public class UserStrengthTakeModel : BaseJsonModel
{
	public UserStrengthTakeModel(object jsonString) : base()
	{
		SetData(jsonString);
	}

	public UserStrengthTakeModel() : base()
	{
	}
	
	//---------------------------
	// プロパティ
	//---------------------------
	public override int id {
		get {
			return jsonObject.GetInt("id");
		}
	}

    public string name
    {
        get
        {
            return jsonObject.GetString("name");
        }
    }

    public int type
    {
        get
        {
            return jsonObject.GetInt("type");
        }
    }

    public int num
    {
        get
        {
            return jsonObject.GetInt("num");
        }
    }

    public string start_time
    {
        get 
        {
            return jsonObject.GetString("start_time");
        }
    }

    public string end_time
    {
        get
        {
            return jsonObject.GetString("end_time");
        }
    }

    private System.DateTime GenTargetDateTime(System.DateTime targetDate, string forTime)
    {
        // Starts at midnight of the given date and adds each part in turn. For example, "12:30"
        // gives 12:30:00 of that day. Each part must parse as an integer.
        var result = targetDate.Date;
        var splits = forTime.Split(':');
        result = result.AddHours(int.Parse(splits[0]));
        if (splits.Length > 1)
        {
            result = result.AddMinutes(int.Parse(splits[1]));
            if (splits.Length > 2)
            {
                result = result.AddSeconds(int.Parse(splits[2]));
            }
        }
        return result;
    }

    public System.DateTime GetDayStartTime(System.DateTime theDate)
    {
        return this.GenTargetDateTime(theDate, this.start_time);
    }

    public bool NowCanTake()
    {
        var now = XDate.NowDate;

        var fromDate = this.GenTargetDateTime(now, this.start_time);
        var toDate = this.GenTargetDateTime(now, this.end_time);

        // End is exclusive. Both bounds fall on today's date, so end must be later than start or
        // the window is empty.
        return now >= fromDate && now < toDate;
    }

    public bool TodayHasTake(string lastTakeTime)
    {
        // A null or blank last-claim time means nothing has been claimed.
        if (lastTakeTime == null || lastTakeTime.Trim().Length == 0)
        {
            return false;
        }

        var now = XDate.NowDate;

        var fromDate = this.GenTargetDateTime(now, this.start_time);
        var toDate = this.GenTargetDateTime(now, this.end_time);

        var lastTime = XDate.GetDate(lastTakeTime);

        // Only a claim that falls inside today's window counts. A claim made in yesterday's window
        // does not.
        return lastTime >= fromDate && lastTime < toDate;
    }
}
