/*
 * Models one purchased package whose rewards are received daily over a window of whole days.
 * SetData loads the server record, and EndReceiveDateTime and MasterPackage are derived lazily and
 * cached. The date checks combine these values with XDate to decide whether the window is open,
 * whether today's reward is due, which day of the cycle comes next and whether a repeat purchase
 * is allowed near the end.
 */
using System;
using UnityEngine;

public class UserPackageModel : BaseModel
{
	private int _id;

	private int _status;

	private int _masterPackageId;

	private int _extensionCount;

	private int _receiveCount;

	private DateTime _startReceiveDateTime;

	private DateTime _lastReceiveDateTime;

	private DateTime? _endReceiveDateTime;

	private MasterPackageModel _masterPackage;

	public UserPackageModel(object jsonString)
	{
		this.SetData(jsonString);
	}

	public UserPackageModel()
	{
	}

	public override void SetData(object jsonString)
	{
		JsonObject jsonObject = new JsonObject(jsonString);
		this._id = jsonObject.GetInt("id");
		this._status = jsonObject.GetInt("status");
		this._masterPackageId = jsonObject.GetInt("master_package_id");
		// Stored plus one, so the value counts receive periods; no extension gives 1 period.
		this._extensionCount = jsonObject.GetInt("extension_count") + 1;
		this._receiveCount = jsonObject.GetInt("receive_count");
		// Truncated to midnight so the window starts at the beginning of the start day.
		this._startReceiveDateTime = XDate.GetDate(jsonObject.GetString("start_receive_date")).Date;
		this._lastReceiveDateTime = XDate.GetDate(jsonObject.GetString("last_receive_date"));
	}

	public override int id
	{
		get
		{
			return this._id;
		}
	}

	public override int status
	{
		get
		{
			return this._status;
		}
	}

	public int masterPackageId
	{
		get
		{
			return this._masterPackageId;
		}
	}

	public int receiveCount
	{
		get
		{
			return this._receiveCount;
		}
	}

	public DateTime startReceiveDateTime
	{
		get
		{
			return this._startReceiveDateTime;
		}
	}

	public DateTime lastReceiveDateTime
	{
		get
		{
			return this._lastReceiveDateTime;
		}
	}

	public DateTime EndReceiveDateTime
	{
		get
		{
			DateTime? endReceiveDateTime = this._endReceiveDateTime;
			if (!endReceiveDateTime.HasValue)
			{
				// The window ends at 23:59:59 of its last day: start plus (dayCount times periods
				// minus one) days, plus 86399 seconds. Example: dayCount 7 and extension_count 1
				// give 7 * 2 - 1 = 13 days added, covering 14 days. Without a master record the
				// window ends on the start day.
				DateTime date = this.startReceiveDateTime;
				int num = 0;
				if (this.MasterPackage != null)
				{
					num = this.MasterPackage.dayCount * this._extensionCount - 1;
				}
				date = date.AddDays((double)num);
				date = date.AddSeconds(86399.0);
				this._endReceiveDateTime = new DateTime?(date);
			}
			DateTime? endReceiveDateTime2 = this._endReceiveDateTime;
			return endReceiveDateTime2.Value;
		}
	}

	public MasterPackageModel MasterPackage
	{
		get
		{
			if (this._masterPackage == null)
			{
				this._masterPackage = MasterPackageModels.Instance.Find((MasterPackageModel x) => x.id == this.masterPackageId);
			}
			return this._masterPackage;
		}
	}

	public int CalcNextReceiveDay()
	{
		// Returns the 1-based day within the current cycle: days since start modulo dayCount, plus
		// one. If today's reward was already taken, the next day is tomorrow, so one more is added
		// and the result wraps by dayCount when XDate.IsChangeDay holds for the end time. Example:
		// dayCount 7 with 9 days elapsed gives 3, or 4 if already received. The result is -1
		// outside the window.
		if (!this.IsReceiveDate)
		{
			return -1;
		}
		TimeSpan timeSpan = XDate.NowDate.Date - this.startReceiveDateTime.Date;
		int num = timeSpan.Days % this.MasterPackage.dayCount;
		num++;
		if (!this.IsReceiveDaily())
		{
			num++;
			if (XDate.IsChangeDay(this.EndReceiveDateTime))
			{
				num %= this.MasterPackage.dayCount;
			}
		}
		return num;
	}

	public DateTime GetDateBuyAfterBuy()
	{
		DateTime endReceiveDateTime = this.EndReceiveDateTime;
		// Start of the repeat-purchase period, priorPurchaseTime seconds before the end of the
		// window.
		return endReceiveDateTime.AddSeconds((double)(-(double)this.MasterPackage.priorPurchaseTime));
	}

	public bool IsEnableBuyAfterBuy()
	{
		DateTime dateBuyAfterBuy = this.GetDateBuyAfterBuy();
		DateTime nowDate = XDate.NowDate;
		// Excludes that start time but includes the end time.
		return nowDate <= this.EndReceiveDateTime && nowDate > dateBuyAfterBuy;
	}

	public bool IsReceiveDate
	{
		get
		{
			return XDate.IsOpen(this.startReceiveDateTime, this.EndReceiveDateTime);
		}
	}

	public bool IsEnableBuy()
	{
		// Buyable only once the start is not in the future and the master package is open. Inside
		// the receive window a purchase is allowed only during the repeat-purchase period; outside
		// the window it is allowed at any time.
		return !XDate.IsFuture(this.startReceiveDateTime) && this.MasterPackage.IsOpen && ((!this.IsReceiveDate) ? (!this.IsReceiveDate) : this.IsEnableBuyAfterBuy());
	}

	public bool IsBuyd()
	{
		return XDate.IsFuture(this.startReceiveDateTime) || this.IsReceiveDate;
	}

	public bool IsReceiveDaily()
	{
		if (this.IsReceiveDate)
		{
			// Due when the window is open and the last receipt fell on an earlier calendar day
			// than today.
			DateTime date = this.lastReceiveDateTime.AddDays(1.0);
			DateTime nowDate = XDate.NowDate;
			if (date.Date <= nowDate.Date)
			{
				return true;
			}
		}
		return false;
	}
}
