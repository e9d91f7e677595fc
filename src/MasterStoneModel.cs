/*
 * Holds one coin-shop stone product: stone counts, price, sale period, purchase limit, store
 * codes, display texts and an extra reward list, all read from JSON in SetData. The purchase-limit
 * getters compare the limit with the matching UserStoneModels record for this product id. The
 * reward getters combine paid stones, bonus stones and the listed rewards, and storeCode chooses
 * the product code by GameDefine.OSId.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// コインショップ ストーンマスタのモデルクラス.
/// </summary>
public class MasterStoneModel : BaseModel
{
	private int    _id          = 0;
	private string _name        = string.Empty;   // 名前
	/// <summary>
	/// Total stones including the bonus; payNum subtracts _omakeNum from it.
	/// </summary>
	private ushort _num         = 0;   // ストーン数
	private ushort _omakeNum    = 0;   // おまけストーン数
	private ushort _sell        = 0;   // 価格
	private ushort _periodType  = 0;   // 販売期間
	private ushort _priority    = 0;   // 優先度
	private ushort _count       = 0;   // 購入限度
	private string _detail      = string.Empty;   // 宣伝文句
	private string _atlasName   = string.Empty;   // アトラス
	private string _spriteName  = string.Empty;   // スプライト
	/// <summary>
	/// Stays null until SetData runs.
	/// </summary>
	private List<GameRewardModel> _rewardList = null;
	private int    _startDateUnixTime = 0;
	private int    _endDateUnixTime   = 0;
	private string _androidStoreCode  = string.Empty;
	private string _iOSStoreCode      = string.Empty;

    /// <summary>
    /// 中身(json)からデータを再構築
    /// </summary>
    public MasterStoneModel(object jsonString)
    {
        SetData(jsonString);
    }

    /// <summary>
    /// 空のコンストラクタ
    /// </summary>
    public MasterStoneModel() { }

	/// <summary>
	/// 再設定
	/// </summary>
	public override void SetData(object jsonString)
	{
		JsonObject jsonObject = new JsonObject(jsonString);

		_id             = jsonObject.GetInt("id");
		_name           = jsonObject.GetString("name");
		// Each ushort cast keeps only the low 16 bits in an unchecked context.
		_sell           = (ushort)jsonObject.GetInt("sell");
		_periodType     = (ushort)jsonObject.GetInt("period_type");
		_priority       = (ushort)jsonObject.GetInt("priority");
		_count          = (ushort)jsonObject.GetInt("count");
		_num            = (ushort)jsonObject.GetInt("num");
		_omakeNum       = (ushort)jsonObject.GetInt("omake_num");

		// 報酬リスト
		string rewardListData = jsonObject.GetString("reward_list_data");
		// A fresh list is made on every call and left empty when the reward string is missing or
		// empty, so repeated SetData calls never accumulate rewards.
		_rewardList = new List<GameRewardModel>();
		if (!CustomString.IsNullOrEmpty(rewardListData))
		{
			JsonObject rewardListJson = new JsonObject(rewardListData);
			List<object> list = rewardListJson.GetList();
			foreach (object rewardListDataElement in list)
			{
				GameRewardModel model = new GameRewardModel(new JsonObject(rewardListDataElement));
				_rewardList.Add(model);
			}
		}

		// 開始・終了日時をunixtimeに変換
		_startDateUnixTime       = XDate.GetUnixTime(jsonObject.GetString("start_date"));
		_endDateUnixTime         = XDate.GetUnixTime(jsonObject.GetString("end_date"));
		_detail         = jsonObject.GetString("detail");
		_atlasName      = jsonObject.GetString("atlas_name");
		_spriteName     = jsonObject.GetString("sprite_name");
		_androidStoreCode = jsonObject.GetString("android_store_code");
		_iOSStoreCode     = jsonObject.GetString("ios_store_code");
	}

	/************************************************************************
	 * ゲッタ.
	 ************************************************************************/
	public override int id        { get { return _id; } }
	public string name            { get { return _name; } }
	/// <summary>
	/// 宝石所持数ゲッタ.
	/// </summary>
	public ushort totalNum         { get { return _num; } }          
	/// <summary>
	/// 支払いストーン.
	/// </summary>
	public int    payNum           { get { return (int)(this.totalNum-this.freeNum); } }
	/// <summary>
	/// おまけ分宝石数ゲッタ.
	/// </summary>
	public ushort freeNum          { get { return _omakeNum; } }
	public ushort sell             { get { return _sell; } }
	public string storeCode
	{
		get
		{
			// Builds for platforms other than Android and iPhone get the fixed pc_store_code_all
			// code.
			if (GameDefine.OSId == GameDefine.OSIdAndroid) { return this._androidStoreCode; }
			else if (GameDefine.OSId == GameDefine.OSIdIphone) { return this._iOSStoreCode; }
			else { return "pc_store_code_all"; }
		}
	}
	private ushort periodType     { get { return _periodType; } }
	public ushort priority       { get { return _priority; } }
	private ushort count          { get { return _count; } }
	private string detail         { get { return _detail; } }
	private string atlasName      { get { return _atlasName; } }
	public string spriteName       { get { return _spriteName; } }

	public List<GameRewardModel> GetRewardList()
	{
		return _rewardList;
	}

	// ゲッタ
	private int startDateUnixTime   { get { return _startDateUnixTime; } }
	private int endDateUnixTime     { get { return _endDateUnixTime; } }
	
	/// <summary>
	/// 開催判定ゲッタ.
	/// </summary>
	public bool IsOpen
	{
		get
		{
			return XDate.IsOpen (startDateUnixTime, endDateUnixTime);
		}
	}

	/// <summary>
	/// 回数制限無し判定ゲッタ.
	/// </summary>
	public bool IsBuyNoLimit
	{
		get
		{
			// count is a ushort, so only 0 means unlimited.
			return (count <= 0);
		}
	}

	/// <summary>
	/// タイプ：無期限判定ゲッタ.
	/// </summary>
	public bool IsTypeInfinite
	{
		get
		{
			return periodType == 0;
		}
	}

	/// <summary>
	/// タイプ：毎日判定ゲッタ.
	/// </summary>
	public bool IsTypeDaily
	{
		get
		{
			return periodType == 1;
		}
	}
	
	/// <summary>
	/// タイプ：毎月判定ゲッタ.
	/// </summary>
	public bool IsTypeMonthly
	{
		get
		{
			return periodType == 2;
		}
	}
	
	/// <summary>
	/// タイプ：年間制限(１年間で購入回数制限)判定ゲッタ.
	/// </summary>
	public bool IsTypeYear
	{
		get
		{
			return periodType == 3;
		}
	}

	/// <summary>
	/// 宣伝ストーン用ゲッタ.
	/// </summary>
	private string SellDetailStoneLabel
	{
		get
		{
			// A non-empty detail text takes priority; otherwise the localized line is filled with
			// the paid and bonus counts, for example 100 and 20.
			if (!CustomString.IsNullOrEmpty(detail)) return detail;

			// おまけストーンが0個の場合は何も返さない
			return (freeNum > 0) ? CustomString.Formats(Localization.Get("ButtonCoinShop_Detail_Sub2", true), payNum, freeNum) : string.Empty;
		}
	}

	/// <summary>
	/// 販売期間の名称ゲッタ.
	/// </summary>
	private string PeriodTypeName
	{
		get
		{
			return ItemShopSellType.GetTypeText (this.periodType);
		}
	}

	/// <summary>
	/// コインショップ 回数制限の説明ゲッタ.
	/// </summary>
	public string SellDetailBuyLimitLabel
	{
		get
		{
			if (IsBuyNoLimit) return string.Empty;
			
			// 購入済み(使用済)数
            UserStoneModel model = UserStoneModels.Instance.Find(
				x => { return (x.masterStoneId == this.id); }
			);
			// No user record means nothing has been bought yet, so the label shows 0 of the limit.
			int consume = 0;
			if (model != null)
			{
				consume = model.Count;
			}
			// The format receives the period name, the purchases so far and the limit, for example
			// 1 and 3 for a product limited to three.
			return CustomString.Formats (Localization.Get("ButtonCoinShop_Detail_Sub1", true), this.PeriodTypeName, consume, count);
		}
	}

	/// <summary>
	/// 購入商品詳細、ゲッタ.
	/// </summary>
	public string SellDetailLabel
	{
		get
		{
			return SellDetailStoneLabel;
		}
	}

	/// <summary>
	/// 購入可能判定ゲッタ.
	/// </summary>
	public bool CheckEnableSell
	{
		get
		{
			if (IsBuyNoLimit) return true;
			
			// 購入済み(使用済)数
            UserStoneModel model = UserStoneModels.Instance.Find(
				x => { return (x.masterStoneId == this.id); }
			);
			// With a limit of 3, a user count of 2 still allows buying, and a count of 3 does not.
			if ((model == null) || (model.Count < count))
			{
				return true;
			}
			return false;
	    }
	}
	
	/// <summary>
	/// アイコンのアトラスゲッタ.
	/// </summary>
	public INGUIAtlas IconAtlas
    {
        get
        {
			string name = atlasName;
            // With no atlas name, no atlas is created and null is returned.
            if (CustomString.IsNullOrEmpty(name))
            {
                return null;
            }
            return GameCore.instance.CreateUIAtlas(name, true);
        }
    }

	/// <summary>
	/// 期限終了までの残り日時を取得
	/// </summary>
	public string GetEndDateText()
	{
		string endDate = string.Empty;
		int endDateTimeStamp = this.endDateUnixTime;
		int time = endDateTimeStamp - XDate.NowUnixTime;
		// 2592000 is 30 × 86400 seconds. With 10 days left the difference is 864000 and the text
		// is built; an end time already passed gives a negative difference, which also passes.
		if (time < 2592000) // 30日
		{
			endDate = CustomString.Formats(Localization.Get("ButtonCoinShop_EndInfo_Text", true), XDate.GetTimeLeftText(endDateTimeStamp));
		}
		return endDate;
	}

	/// <summary>
	/// おまけ宝石マスタ取得.
	/// </summary>
	public GameRewardModel GetStoneReward()
	{
		if (this.freeNum <= 0) { return null; }
		// Bonus stones are returned as a Stone reward, and GetPayStoneReward does the same for
		// payNum with PayStone; each returns a reward only when its count is positive.
		return new GameRewardModel(GameRewardType.Stone, 1, this.freeNum, 0);
	}
	/// <summary>
	/// 本来宝石マスタ取得.
	/// </summary>
	public GameRewardModel GetPayStoneReward()
	{
		if (this.payNum <= 0){ return null; }
		return new GameRewardModel(GameRewardType.PayStone, 1, this.payNum, 0);
	}

	/// <summary>
	/// 報酬リストを返す.
	/// </summary>
	/// <returns>報酬リスト.</returns>
	public List<GameRewardModel> GetAllRewardList()
	{
		// The order is fixed: paid stones, then bonus stones, then the master reward list, with
		// either stone entry left out when its count is not positive.
		List<GameRewardModel> list = new List<GameRewardModel>();
		// 本来宝石
		GameRewardModel pay = GetPayStoneReward();
		if (pay != null) { list.Add(pay); }
		// おまけ宝石
		GameRewardModel  free = this.GetStoneReward();
		if (free != null){ list.Add(free); }
		// 報酬
		list.AddRange(GetRewardList());
		return list;
	}

	/// <summary>
	/// 最初の報酬用.
	/// </summary>
	public GameRewardModel GetFirstReward()
	{
		List<GameRewardModel> list = this.GetRewardList();

		foreach (GameRewardModel reward in list)
		{
			// Stone rewards are skipped, so the first reward of any other type is returned, or
			// null when the list holds none.
			if (reward.type == GameRewardType.Stone || reward.type == GameRewardType.PayStone) { continue; }
			return reward;
		}
		return null;
	}
}
