/*
 * Tracks how many times the user has bought one shop entry and when the last purchase was, read
 * from JSON. Count reports zero instead of the stored number once IsReset finds that the entry's
 * reset period has passed between lastdate and XDate.NowDate. That decision uses the
 * MasterItemShopModel found by masterItemShopId. Entries with no master data, infinite entries and
 * entries with none of the three sell types never reset.
 */
using UnityEngine;
using System;

public class UserItemShopModel : BaseModel
{
	
	//variable
	int		_id;				        //user_item_shop.id
	int		_masterItemShopId;		    //user_item_shop.master_item_shop
    short   _status;			        //user_item_shop.status
    ushort  _count;			            //user_item_shop.count
    DateTime _lasteDate;                //user_item_shop.lastdate

    public DateTime lastdate { get { return _lasteDate; } }

    //constructor
    public UserItemShopModel(object jsonString) { SetData(jsonString); }
    public UserItemShopModel() { }

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="jsonString">Json string.</param>
    public override void SetData(object jsonString)
    {
        JsonObject json = new JsonObject(jsonString);
        _id = json.GetInt("id");
        _status = (short)json.GetInt("status");
        _masterItemShopId = json.GetInt("master_item_shop_id");
        // The count is narrowed to ushort with a plain cast, so in the default unchecked context a
        // value above 65535 wraps.
        _count = (ushort)json.GetInt("count");
        _lasteDate = XDate.GetDate(json.GetString("lastdate"));
    }

    //accessor
    public override int id { get { return _id; } }
    public override int status { get { return _status; } }
    public int masterItemShopId { get { return _masterItemShopId; } }

    MasterItemShopModel MasterItemShop {
        get {
            // Searched again on every access; IsReset reads it once into a local and handles null.
            return MasterItemShopModels.Instance.Find(x => x.id == masterItemShopId);
        }
    }

    public int Count {
        get {
            // Only the reported value becomes zero; the stored _count itself is left unchanged.
            if (IsReset) {
                return 0;
            }
            return _count;
        }
    }

    /// <summary>
    /// リセットを行うか否か
    /// </summary>
    public bool IsReset {
        get {
            
            DateTime lastDate = lastdate;
            DateTime nowDate = XDate.NowDate;


            MasterItemShopModel masterData = MasterItemShop;
            if( masterData == null ) {
                return false;
            }

            // 無限ならばリセットなし
            if( masterData.IsInfinite ) {
                return false;
            }

            // 年間リセット
            if( masterData.IsSellTypeYear ) {
                // Only the calendar year is compared, so a purchase on the last day of a year
                // resets on the next day.
                if( lastDate.Year != nowDate.Year ) {
                    return true;
                }
                // 月リセット
            } else if( masterData.IsSellTypeMonthly ) {
                // The year is compared as well as the month, so the same month in a different year
                // still counts as a new period.
                if( lastDate.Year != nowDate.Year ||
                    lastDate.Month != nowDate.Month ) {
                    return true;
                }
                // 日リセット
            } else if( masterData.IsSellTypeDaily ) {
                // All three parts are compared, so a purchase on the same day-of-month in another
                // month or year still resets.
                if( lastDate.Day != nowDate.Day ||
                    lastDate.Month != nowDate.Month ||
                    lastDate.Year != nowDate.Year ) {
                    return true;
                }
            }

            // Sell types other than yearly, monthly and daily fall through to no reset.
            return false;
        }
    }
}
