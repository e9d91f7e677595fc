/*
 * Holds the user's draw record for one gacha, read from JSON by SetData. The daily counters read
 * as zero once XDate.IsChangeDay reports that the day has changed since the stored draw date.
 * MultiText finds the matching InfoGachaModel by infoGachaId and turns the multi-draw counter into
 * a message about how many draws remain. It returns an empty string when there is no such entry,
 * no positive threshold or nothing left.
 */
using UnityEngine;
using System;

/// <summary>
/// ガシャ情報モデル
/// </summary>
public class UserGachaModel : BaseModel
{
	//variable
	int		_id;		//user_gacha_draw_count.id
	int		_status;	//user_gacha_draw_count.status
	int		_infoGachaId;
	int		_count;
    int     _freeCount;
    int     _PayCount;
    int     _multiCount;

    DateTime    _drawDate = new DateTime();        //ガシャを引いた時間
    /// <summary>
    /// ガシャID
    /// </summary>
    public int infoGachaId { get{ return _infoGachaId; } }
    /// <summary>
    /// ガシャを引いた時間
    /// </summary>
    public DateTime drawDate { get { return _drawDate; } }

    public int MultiCount { get { return _multiCount; } }

    /// <summary>
    /// True only while XDate.IsChangeDay reports no day change since drawDate. count, FreeCount and
    /// PayCount rely on it, so values left from an earlier day read as zero without the stored
    /// fields being changed.
    /// </summary>
    private bool IsNowDate {
        get {
            if (XDate.IsChangeDay(drawDate))
            {
                return false;
            }

            return true;
        }
    }

	//constructor
	public UserGachaModel( object jsonString ){	SetData( jsonString );	}
	public UserGachaModel() {}
    /// <summary>
    /// リセット用
    /// </summary>
    public UserGachaModel(int id) {
        // The argument becomes the gacha id while the record id is forced to 0. The counters keep
        // their default of zero.
        _id = 0;
        _infoGachaId = id;
        _status = 1;
    }

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public override void SetData( object jsonString )
	{
		JsonObject json = new JsonObject( jsonString );
		_id 		= json.GetInt("id");
		_status 	= json.GetInt("status");
        _infoGachaId = json.GetInt("info_gacha_id");
        _count = json.GetInt("count");
        _freeCount = json.GetInt("free_count");
        _PayCount = json.GetInt("pay_count");
        _drawDate = XDate.GetDate(json.GetString("draw_date"));
        _multiCount = json.GetInt("multi_count");
	}

	//accessor
	public override int id{get{return _id;}}
	public override int status{get{return _status;}}
	public int count { get { return IsNowDate ? _count : 0 ; } }
    public int FreeCount { get { return IsNowDate ? _freeCount : 0 ; } }
    public int PayCount { get { return IsNowDate ? _PayCount : 0 ; } }



    private InfoGachaModel InfoGacha{
        get {
            // Searches the master list again on every access rather than caching. MultiText copies
            // the result into a local once and handles a null result.
            return InfoGachaModels.Instance.Find(x => x.id == infoGachaId);
        }
    }

    public string MultiText {
        get {
            InfoGachaModel infoGacha = InfoGacha;
            if( infoGacha == null ) {
                return string.Empty;
            }

            int countMax = infoGacha.decisionMultiCount;

            if (countMax <= 0) {
                return string.Empty;
            }

            int addCount = MultiCount;
            // In looping mode the remainder always falls between 1 and countMax. With countMax 10,
            // MultiCount 23 gives 23 % 10 = 3, so 7 remain, and MultiCount 20 gives 10, so a
            // message always appears. Without looping, MultiCount 4 gives 6 and MultiCount 23
            // gives 0.
            if ( infoGacha.isDecisionLoop && countMax > 0) {
                addCount = MultiCount % countMax;
                addCount = countMax - addCount;
            } else {
                if (MultiCount > countMax) {
                    addCount = 0;
                } else {
                    addCount = countMax - MultiCount;
                }
            }

            string addText = string.Empty;
            // The format string receives the remaining draw count as its argument. A zero
            // remainder leaves the text empty.
            if (addCount > 0) {
                addText = CustomString.Formats(infoGacha.decitionDetail, addCount);
            }

            return addText;
        }
    }
}
