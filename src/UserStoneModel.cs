/*
 * Holds the user's purchase count for one stone product. On read, the count becomes zero when the
 * master entry's period (yearly, monthly or daily) has rolled over since the last purchase date.
 * The master entry is found by masterStoneId on every access and is not cached.
 */
using UnityEngine;
using System;

/// <summary>
/// ユーザーストーンモデル.
/// </summary>
public class UserStoneModel : BaseModel 
{
	private int _id;
	private int _status;
	private int _count;
	private int _masterStoneId;
	private DateTime _lastPurchaseDate;
   
	public UserStoneModel(object jsonString) : base()
	{
		SetData(jsonString);
	}

	public UserStoneModel() : base()
	{
	}
	
	/// <summary>
	/// 初期化..
	/// </summary>
	public override void SetData(object jsonString)
	{
		// Unlike the status models, there is no null check here. Every field is assigned straight
		// from the JSON.
		var json = new JsonObject(jsonString);
		this._id			   = json.GetInt("id");
		this._status 		   = json.GetInt("status");
		this._count 		   = json.GetInt("count");
		this._masterStoneId	   = json.GetInt("master_stone_id");
        _lastPurchaseDate = XDate.GetDate(json.GetString("last_purchase_date"));
	}
	
	//---------------------------
	// プロパティ
	//---------------------------
	public override int id {
		get {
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

    private DateTime lastdate
    {
        get
        {
            return this._lastPurchaseDate;
        }
    }

    public int masterStoneId
	{
		get {
			return this._masterStoneId;
		}
	}

    public int Count
    {
        get
        {
            // A reset period makes the count read as 0. The stored _count is left as it is.
            return this.IsReset ? 0 : this._count; 
        }
    }

    private bool IsReset
    {
        get
        {
            var last = this.lastdate;
            var now = XDate.NowDate;
            var m = this.MasterStone;
            
            // それが存在しないならFalse.
            if (m == null)
            {
                // With no matching master entry, the count is never reset.
                return false;
            }
            
            // タイプ無限ならFalse.
            if (m.IsTypeInfinite)
            {
                return false;
            }

            // Example: last purchase on 31 March, now 1 April. A yearly type stays, because the
            // year is the same. A monthly type resets, because the month differs. A daily type
            // compares day, month and year.
            if (m.IsTypeYear) 
			{
				if (last.Year != now.Year)
				{
					return true;
				}
			}
			else if (m.IsTypeMonthly)
			{
                if (last.Year != now.Year || last.Month != now.Month)
                {
                    return true;
                }
			}
            else if (m.IsTypeDaily)
            {
                if (last.Day != now.Day || last.Month != now.Month || last.Year != now.Year)
                {
                    return true;
                }
            }

            return false;
        }
    }

    private MasterStoneModel MasterStone
    {
        get
        {
            var id = this.masterStoneId;
            // The master table is searched again each time Count is read.
            var result = MasterStoneModels.Instance.Find(x => x.id == id);
            return result;
        }
    }
}
