/*
 * ItemShopSellType names the purchase-limit periods and gives their localized labels.
 * MasterItemShopModel holds one shop entry read from JSON: a reward, a consume cost, a purchase
 * limit per period, a sales window in Unix times and a place type. CheckEnableSell and
 * SellDetailLabel compare the limit with the user's bought count from UserItemShopModels. IsOpen
 * checks the window through XDate, and callbackItemExecuteEnd is one event shared by all
 * instances.
 */
using UnityEngine;

public static class ItemShopSellType
{
	/// <summary> ずっと </summary>
	public const int Infinite = (0);
	/// <summary> 今日 </summary>
	public const int Daily    = (1);
	/// <summary> 今月 </summary>
	public const int Monthly  = (2);
	/// <summary> 今年 </summary>
	public const int Year     = (3);

	public static string GetTypeText(int type)
	{
		// Infinite (0) and unknown types give an empty label.
		switch (type) {
		case ItemShopSellType.Daily:
			return Localization.Get("ButtonTradeItem_Detail_SellType_Daily", true);
		case ItemShopSellType.Monthly:
			return Localization.Get("ButtonTradeItem_Detail_SellType_Monthly", true);
		case ItemShopSellType.Year:
			return Localization.Get("ButtonTradeItem_Detail_SellType_Year", true);
		default:
			return string.Empty;
		}
	}
}

public class MasterItemShopModel : BaseModel
{
	// Get
	private int 					_id;
	private string					_detail;				// 商品に関する情報詳細
	private ushort					_periodType;			// 販売期間のタイプ(1:日, 2:月, 3:年)
	private ushort					_sellCount;				// 購入数
	private ushort					_priority;				// 優先度
	private ushort					_placeType;				// 場所タイプ(1:コインショップ, 4:闘技場ショップ 5:クリスタルショップ)

	private int						_startDateUnixTime;
	private int						_endDateUnixTime;

	private GameRewardModel			_reward;				// 報酬情報
	private GameConsumeRewardModel	_consumeReward;			// 消費リソース情報

	public MasterItemShopModel(object jsonString)
	{
		SetData(jsonString);
	}
	public MasterItemShopModel()
	{
	}

	public override void SetData (object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);
		_id							 = json.GetInt("id");
		_detail						 = json.GetString("detail");
		// Reward and cost are rebuilt from flat type, id and value fields, and the reward's fourth
		// argument is always 0.
		_reward						 = new GameRewardModel(json.GetInt("reward_type"), json.GetInt("reward_id"), json.GetInt("reward_value"), 0);
		_consumeReward				 = new GameConsumeRewardModel(json.GetInt("consume_reward_type"), json.GetInt("consume_reward_id"), json.GetInt("consume_reward_value"));
		_periodType					 = (ushort)json.GetInt("period_type");     
		_sellCount					 = (ushort)json.GetInt("count");           
		_startDateUnixTime			 = XDate.GetUnixTime(json.GetString("start_date"));
		_endDateUnixTime			 = XDate.GetUnixTime(json.GetString("end_date"));
		_priority					 = (ushort)json.GetInt("priority");
		_placeType					 = (ushort)json.GetInt("place_type");
	}

	//********************************
	// Get/Set.
	//********************************
	public override int id 
	{
		get { return _id; }
	}
	public override int status 
	{
		// Always 1 for shop entries, whatever the JSON holds.
		get { return 1; }
	}
	public string detail{
		get { return _detail; }
	}
	public int sellValue{
		// The price is the amount of the consume resource.
		get { return _consumeReward.value; }
	}
	public ushort periodType{
		get { return _periodType; }
	}
	public ushort sellCount{
		get { return _sellCount; }
	}
	public ushort priority{
		get { return _priority; }
	}
	public ushort placeType{
		get { return _placeType; }
	}
	public int startDateUnixTime{
		get { return _startDateUnixTime; }
	}
	public int endDateUnixTime{
		get { return _endDateUnixTime; }
	}
	public GameRewardModel reward{
		get { return _reward; }
	}
	public GameConsumeRewardModel consumeReward{
		get { return _consumeReward; }
	}
	public bool CheckConsume { get { return _consumeReward.CheckConsume(); } }
	
	// 出品中
	public bool IsOpen {
		get { return XDate.IsOpen (startDateUnixTime, endDateUnixTime); }
	}

	public bool IsInfinite {
		// A count of 0 means no purchase limit, and CheckEnableSell then returns true without
		// looking up the user record.
		get { return sellCount <= 0; }
	}

	/// <summary> 販売期間のタイプ(1:日, 2:月, 3:年) </summary>
	private string SellTypeName {
		get { return ItemShopSellType.GetTypeText(periodType); }
	}

	public bool IsSellTypeDaily {
		get { return periodType == ItemShopSellType.Daily; }
	}

	public bool IsSellTypeMonthly {
		get { return periodType == ItemShopSellType.Monthly; }
	}

	public bool IsSellTypeYear {
		get { return periodType == ItemShopSellType.Year; }
	}

	/// <summary> １日あたりの購入制限 </summary>
	public string SellDetailLabel {
		get {
			// 今日のアイテム書く数
			var item = UserItemShopModels.Instance.FindId(id);
			if (item == null) {
				// The format arguments are the period label, the count already bought and the
				// limit; the count is 0 when the user has no record for this id.
				return CustomString.Formats(Localization.Get("ButtonTradeItem_Detail", true), SellTypeName, 0, sellCount);
			}
			return CustomString.Formats(Localization.Get("ButtonTradeItem_Detail", true), SellTypeName, item.Count, sellCount);
		}
	}

	public bool CheckEnableSell {
		get {
			if (IsInfinite) {
				return true;
			}

			// 今日のアイテム書く数
			var item = UserItemShopModels.Instance.FindId(id);
			// Example: with a limit of 3, a bought count of 2 still allows buying and a count of 3
			// does not. No user record counts as nothing bought.
			if (item == null || item.Count < sellCount) {
				return true;
			}
			return false;
		}
	}

	// コインショップ(配置場所)
	public bool IsPlaceCoinShop
	{
		// Place None is treated as the coin shop too.
		get { return placeType == ItemShopPlaceType.Normal || placeType == ItemShopPlaceType.None; }
	}
	// 闘技場ショップ
	public bool IsPlaceArenaShop
	{
		get { return placeType == ItemShopPlaceType.Arena; }
	}
	// クリスタルショップ
	public bool IsPlaceCrystalShop
	{
		get { return placeType == ItemShopPlaceType.Crystal; }
	}

	/// <summary>
	/// The event is static, so every listener added here is shared by all shop entries and stays
	/// until it is removed.
	/// </summary>
	public static UnityEngine.Events.UnityEvent	callbackItemExecuteEnd = new UnityEngine.Events.UnityEvent();
}
