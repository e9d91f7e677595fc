/*
 * Holds the player's own status, parsed from a server JSON object, and works out further values
 * when they are read. SetData wraps the payload in a JsonObject and passes it to SetJson, which
 * copies each field. SetJson also clears the two lazy caches, the helper id list and the payment
 * bonus, so they are rebuilt from the new data. AP and BP recovery, the review count and title
 * names are computed on each read from stored Unix times, XDate's current time and master-data
 * singletons. These values therefore change with the clock without a reload.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ユーザーのステータス
/// </summary>
public class UserStatusModel : BaseModel
{
	// ユーザー情報.
	private int _level = 0;
	private int _exp = 0;
	private string _playerName = "無名";
	private int _gameMoney = 0;
	private int _payStone = 0;
	private int _freeStone = 0;
	private int _friendPoint = 0;
	private int _tutorialPoint = 0;
	/// <summary>
	/// JSON list text of helper user ids. IsHelpOnceUser parses it once and then sets it to empty.
	/// </summary>
	private string _helperUserIdData = string.Empty;
	
	// apの値.
	private int _lastApHealUnixTimeValue = 0;
	private int _nowAp = 0;
	private int _bp = 0;
	private int _lastBpUnixTime = 0;
	
	private int _arenaMedal = 0;
	private int _totalPayStone = 0;
	
	// クリスタル.
	private int _crystal = 0;
	
	// 称号関係.
	private int _frontTitleId = 0;
	private int _backTitleId = 1;
	
	/// <summary>
	/// ReviewCount reports 0 once the day has changed since this date. The stored _reviewCount
	/// itself is left as it is.
	/// </summary>
	private System.DateTime _lastReviewDate;
	private int _reviewCount = 0;
	
	/// <summary>
	/// Cache built by IsHelpOnceUser from _helperUserIdData. Null means it has not been parsed
	/// since the last SetJson.
	/// </summary>
	private List<int> _helperUserIdList = null;
	/// <summary>
	/// Cache for GetNowPaymentBonus. Null means it has not been looked up since the last SetJson.
	/// </summary>
	private MasterPaymentBonusModel _masterPaymentBonus = null;

	public UserStatusModel() : base()
	{
	}
									 
	/// <summary>
	/// 初期化.
	/// </summary>
	public override void SetData( object jsonString )
	{
		JsonObject json = new JsonObject(jsonString);
		SetJson(json);
	}
	
	/// <summary>
	/// A null json returns at once and leaves every field as it was.
	/// </summary>
	public void		SetJson ( JsonObject json ) {
		if (json == null) 
		{
			return;
		}
		
		// レベル.
		this._level = json.GetInt( "level" );
		
		// ユーザー経験値.
		this._exp = json.GetInt( "exp" );
		
		// プレイヤー名.
		this._playerName = json.GetString("name");
		
		// ゲーム内通貨.
		this._gameMoney = json.GetInt( "game_money" );
		
		// 石(有料石).
		this._payStone = json.GetInt( "pay_stone" );
		
		// 石(無料石).
		this._freeStone = json.GetInt( "free_stone" );
		
		// フレンドポイント.
		this._friendPoint = json.GetInt( "friend_point" );
		
		// チュートリアルポイント
		this._tutorialPoint = json.GetInt( "tutorial" );
		
		// ヘルパ情報ロード．
		DateTime lastDungeonDateValue = XDate.GetDate(json.GetString("last_dungeon_date"));
		// This assignment only runs when the last dungeon date is still the same day. On a day
		// change it is skipped, so helper history from an earlier day is not read in.
		if (XDate.IsChangeDay(lastDungeonDateValue) == false)
		{
			this._helperUserIdData = json.GetString("helper_user_id_data");
		}
		
		// フィールドで使用するアクションポイント.
		this._nowAp = json.GetInt( "now_ap" );
		this._lastApHealUnixTimeValue = XDate.GetUnixTime(json.GetString( "last_ap_heal" ));
		// Clears both caches so that IsHelpOnceUser and GetNowPaymentBonus are worked out again
		// from this load, not from an earlier one.
		this._helperUserIdList =  null;
		this._masterPaymentBonus = null;
		
		// 総有料石数.
		this._totalPayStone = json.GetInt( "total_pay_stone" );
		
		// バトルポイント.
		this._bp = json.GetInt( "bp" );
		this._lastBpUnixTime = XDate.GetUnixTime(json.GetString("bp_update_date"));
				
		// 闘技場メダル.
		this._arenaMedal = json.GetInt("arena_medal");
		
		// クリスタル.
		this._crystal = json.GetInt("crystal");
		
		// 称号.
		this._frontTitleId = json.GetInt("front_master_title_id");
		this._backTitleId = json.GetInt("back_master_title_id");

		// レビュー関連.
		this._lastReviewDate = XDate.GetDate(json.GetString("last_review_date"));	// お知らせを出した日.
		this._reviewCount	 = json.GetInt("review_count");
	}
	
	//---------------------------
	// プロパティ
	//---------------------------
	public int level { get { return this._level; } }
	public int exp { get { return this._exp; } }	
	public string playerName { get { return this._playerName; } }
	public int money { get { return this._gameMoney; } }
	public int payStone { get { return this._payStone; } }
	public int freeStone { get { return this._freeStone; } }
	public int friendPoint { get { return this._friendPoint; } }
	public int casinoChip { get { return 0; } }
	public int tutorialPoint
	{
		get { return this._tutorialPoint; } 
		set { this._tutorialPoint = value; } 
	}
	private string helperUserIdData { get { return this._helperUserIdData; } }

	public int nowAp
	{
		get { return this._nowAp; }
		set { this._nowAp = value; }
	}
	
	public int bp
	{
		get { return this._bp; }
		set { this._bp = value; }
	}
	
	public int arenaMedal { get { return this._arenaMedal; } }
	public int totalPayStone { get { return this._totalPayStone; } }
	
	public int crystal { get { return this._crystal; } }

	public int frondTitleId { get { return this._frontTitleId; } }
	public int backTitleId { get { return this._backTitleId; } }
	private DateTime lastReviewDate { get { return this._lastReviewDate; } }

	//---------------------------
	/// <summary>
	/// フレンドポイントは上限か
	/// </summary>
	public bool IsMaxFriendPoint
	{
		get 
		{
			// True when the current value is at or above the master maximum.
			return this.friendPoint >= MasterDefineModel.GetMaxFrindPoint(); 
		}
	}

	/// <summary>
	/// 総石数.
	/// </summary>
	public int TotalStone
	{
		get { return this.payStone + this.freeStone; }
	}
	
	/// <summary>
	/// 必要経験値数.
	/// </summary>
	public int NeedExp
	{
		// Looks up the experience needed in the master level table, keyed by the current level.
		get { return MasterLevelModels.Instance.GetNeedExp(this.level); }
	}

	/// <summary>
	/// チュートリアルか
	/// </summary>
	public bool IsTutorial
	{
		get
		{
			return this.tutorialPoint > 0; 
		}
	}

	/// <summary>
	/// 過去に手伝ってもらったことがあるユーザーIDか
	/// </summary>
	/// <param name="userId">ユーザーのID</param>
	/// <returns>過去に手伝ってもらったことがあるユーザーIDか</returns>
	public bool IsHelpOnceUser(int userId)
	{
		// On the first call the list is parsed and cached, and the source string is then emptied.
		// For example, "[12,34]" becomes {12,34}. When the string is empty, false is returned and
		// no list is created, so later calls check the string again.
		if (this._helperUserIdList == null)
		{
			var s = this.helperUserIdData;
			if (CustomString.IsNullOrEmpty(s))
			{
				return false;
			}
			var json = new JsonObject(s);
			var list = json.GetList();
			this._helperUserIdList = new List<int>();
			foreach (var o in list)
			{
				// Each list element goes through Convert.ToInt32, so every element must convert to
				// an int.
				var n = System.Convert.ToInt32(o);
				this._helperUserIdList.Add(n);
			}
			this._helperUserIdData = string.Empty;
		}
		
		foreach(var n in this._helperUserIdList)
		{
			if (n == userId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 現在の課金ボーナス情報
	/// </summary>
	public MasterPaymentBonusModel GetNowPaymentBonus
	{
		get
		{
			if (this._masterPaymentBonus == null)
			{
				// The bonus tier is chosen by totalPayStone and cached until the next SetJson. A
				// null result is not cached, so the lookup runs again on every read.
				this._masterPaymentBonus = MasterPaymentBonusModels.Instance.FindPaymentBonus(this.totalPayStone);
			}
			return this._masterPaymentBonus;
		}
	}

	/// <summary>
	/// 加算するAP数.
	/// </summary>
	public int AddAp
	{
		get
		{
			var t = this.ApTimeDistance;
			if (t > 0)
			{
				// Integer division floors the result. With a distance of 650 s and a charge time
				// of 300 s, this gives 2 AP, and the remaining 50 s are not counted. The result is
				// not capped at any maximum.
				var ap = t / MasterDefineModel.GetApChargeTime();
				return ap;
			}
			return 0;
		}
	}

	/// <summary>
	/// 回復時間との距離.
	/// </summary>
	public int ApTimeDistance
	{
		get
		{
			// This is negative when the stored heal time lies in the future. AddAp then returns 0.
			return XDate.NowUnixTime - this.LastApHealUnixTime;
		}
	}
	
	public int LastApHealUnixTime
	{
		get { return this._lastApHealUnixTimeValue; }
		set { this._lastApHealUnixTimeValue = value; }
	}

	public int LastBpUnixTime
	{
		get { return this._lastBpUnixTime; }
		set { this._lastBpUnixTime = value; }
	}
	
	/// <summary>
	/// BPの最終時刻の距離.
	/// </summary>
	public int LastBpTimeDistance
	{
		get
		{
			return XDate.NowUnixTime - this.LastBpUnixTime;
		}
	}


	/// <summary>
	/// 追加計算で出しているBPの合計値.
	/// </summary>
	public int AddBp
	{
		get
		{
			var t = this.LastBpTimeDistance;
			if (t > 0)
			{
				// Uses the same flooring as AddAp. For example, 650 s elapsed with a 300 s charge
				// time gives 2 BP.
				var bp = t / MasterDefineModel.GetBpChargeTime();
				return bp;
			}
			return 0;
		}
	}

	/// <summary>
	/// 現在の追加されるBPを加えた合計値を返す.
	/// </summary>
	public int CalcTotalBp
	{
		get
		{
			var nowBp = this.bp;
			var maxValue = MasterDefineModel.GetMaxBp();
			
			// A stored value already at or above the maximum is returned as it is, even if it is
			// above the maximum, and no recovered BP is added.
			if (nowBp >= maxValue) 
			{
				// Max値.
				return nowBp;
			}
			
			// For example, bp 3, max 5 and AddBp 4 gives 7, which is then clamped to 5.
			nowBp += this.AddBp;
			if (nowBp >= maxValue) 
			{
				// Max値.
				nowBp = maxValue;
			}
			
			return nowBp;
		}
	}

	/// <summary>
	/// BPの加算残り時間を取得.
	/// </summary>
	public string DisplayBpTime
	{
		get
		{
			var t = this.LastBpTimeDistance;
			
			if (t > 0)
			{
				// sa is the number of BP still missing. Example: max 5, CalcTotalBp 3, charge 300,
				// distance 650. Then sa=2 and a=600-50=550. asa=550%300=250, so the result is
				// "04:10", the time until the next point. The result is empty when the distance is
				// ≤0, when BP is full, or when a ≤0.
				var sa = MasterDefineModel.GetMaxBp() - this.CalcTotalBp;
				
				if (sa > 0)
				{
					var a = sa * MasterDefineModel.GetBpChargeTime();
					a -= t % MasterDefineModel.GetBpChargeTime();
					
					if (a > 0)
					{
						var asa = a % MasterDefineModel.GetBpChargeTime();
						var m = asa / 60;
						var s = asa % 60;
						
						return string.Format("{0:D2}:{1:D2}", m, s);
					}
					else
					{
						return string.Empty;
					}
				}
				else 
				{
					return string.Empty;
				}
			}
			else
			{
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// BPは最大値か
	/// </summary>
	public bool IsBpMax
	{
		get
		{
			// Uses CalcTotalBp, so BP recovered since the last update counts toward the maximum.
			return this.CalcTotalBp >= MasterDefineModel.GetMaxBp(); 
		}
	}

	/// <summary>
	/// 種別から称号IDを取得する.
	/// </summary>
	public int GetTitleId(int type)
	{
		// Type 1 gives the front title. Any other value gives the back title.
		if (type == 1)
		{
			return this.frondTitleId;
		}
		return this.backTitleId;
	}

	/// <summary>
	/// 前半の称号名.
	/// </summary>
	public string FrontTitleName
	{
		get
		{
			// When the id is not in the master table, this gives an empty string, so TitleName
			// simply leaves that half out.
			var masterTitle = MasterTitleModels.Instance.FindId(this.frondTitleId);
			if (masterTitle != null)
			{
				return masterTitle.name;
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// 後半の称号名.
	/// </summary>
	public string BackTitleName
	{
		get
		{
			var masterTitle = MasterTitleModels.Instance.FindId(this.backTitleId);
			if (masterTitle != null)
			{
				return masterTitle.name;
			}
			return string.Empty;
		}
	}
	
	/// <summary>
	/// 称号名
	/// </summary>
	public string TitleName
	{
		get
		{
			return FrontTitleName + BackTitleName;
		}
	}

	/// <summary>
	/// レビュー、お知らせ表示を行った回数
	/// </summary>
	public int ReviewCount
	{
		get
		{
			// After a day change the count reads as 0 until new data is loaded. _reviewCount
			// itself is not changed.
			if (XDate.IsChangeDay(this.lastReviewDate)) 
			{
				return 0;
			}
			return this._reviewCount;
		}
	}

	/// <summary>
	/// レビュー、お知らせの表示を行える最大回数.
	/// </summary>
	public int MaxReviewCount
	{
		get
		{
			// The limit is the master default plus any bonus from the user's packages.
			var add = UserPackageModels.Instance.GetAddMaxReviewCount();
			return MasterDefineModel.GetDefaultMaxReviewCount() + add;
		}
	}
}
