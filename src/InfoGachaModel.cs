/*
 * Describes one gacha from JSON and works out what the gacha screen shows: which pull buttons
 * appear, what each pull costs, whether the gacha can be pulled, and the confirmation texts.
 * SetData builds up to four cost models (single, ten-pull, free and paid), depending on is_multi,
 * free_count and pay_count. Pull limits compare maxCount, where zero or less means unlimited, with
 * the count in the user's UserGachaModel, which is looked up by id through UserGachaModels on
 * every access.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// ガチャ情報を扱うモデルクラス
/// </summary>
public class InfoGachaModel : BaseModel
{
    private int _id;
    private GameConsumeRewardModel _consumeReward;
	private GameConsumeRewardModel _consume10Reward;
	private GameConsumeRewardModel _consumeFreeReward;
	private GameConsumeRewardModel _consumePayReward;
	private bool _isMulti;
	/// <summary>
	/// These ushort fields take int JSON values by cast, which in an unchecked context wraps
	/// out-of-range values: 70000 becomes 4464 and -1 becomes 65535.
	/// </summary>
	private ushort _priority;
	private ushort _type;
	private ushort _multiAddCount;
	private ushort _freeCount;
	private ushort _payCount;
	private ushort _count;
	private int _payGuaranteeCount;
	private DateTime _startDate;
    private DateTime _endDate;
    private string _name = string.Empty;
    private string _detail = string.Empty;
    private string _gachaAtlasName = string.Empty;
    private string _gachaSpriteName = string.Empty;
    private bool _isShowLimit;
    private int _decisionMultiCount;
    private bool _isDecisionLoop;
    private string _bonusReward = string.Empty;
	private bool _isTutorial;
    private string _decisionDetail = string.Empty;

    public InfoGachaModel(object jsonString)
    {
        SetData(jsonString);
    }

	public InfoGachaModel()
	{
		
	}

    public override void SetData(object jsonString)
    {
        var json = new JsonObject(jsonString);
        _id = json.GetInt("id");
        _name = json.GetString("name");
        _detail = json.GetString("detail");
        _gachaAtlasName = json.GetString("gacha_atlas_name");
        _gachaSpriteName = json.GetString("gacha_sprite_name");
        _priority = (ushort)json.GetInt("priority");
        _type = (ushort)json.GetInt("type");
		_payGuaranteeCount = json.GetInt ("pay_guarantee_count");
        _isShowLimit = json.GetInt("is_show_limit") > 0;
        _count = (ushort)json.GetInt("count");
        _startDate = XDate.GetDate(json.GetString("start_date"));
        _endDate = XDate.GetDate(json.GetString("end_date"));
        _decisionMultiCount = json.GetInt("decision_multi_count");
        _isDecisionLoop = json.GetInt("is_decision_loop") > 0;
        _bonusReward = json.GetString("bonus_reward_list_json");
		// Only an exact 1 marks a tutorial gacha, with 0 passed as the default, while the other
		// flags here treat any positive value as true.
		_isTutorial = json.GetInt ("is_tutorial", 0) == 1;
        _decisionDetail = json.GetString("decision_detail");

		// The base cost is always built from the consume_reward fields. It serves single pulls
		// whenever no free pull applies.
		_consumeReward = new GameConsumeRewardModel (json.GetInt ("consume_reward_type"), json.GetInt ("consume_reward_id"), json.GetInt ("consume_reward_value"));
		_multiAddCount = (ushort)json.GetInt ("multi_add_count");
		_isMulti = ( json.GetInt ("is_multi") > 0 );
		// The ten-pull cost reuses the same type and id at ten times the value, so a value of 5
		// becomes 50. Without is_multi it stays null, and IsShowMulti is then false.
		if( _isMulti ){
			_consume10Reward = new GameConsumeRewardModel (json.GetInt ("consume_reward_type"), json.GetInt ("consume_reward_id"),
				json.GetInt ("consume_reward_value")*10);
		}

		_freeCount = (ushort)json.GetInt("free_count");
		// Free pulls reuse the base reward type and id with a value of 0. They carry free_count so
		// ConsumeSingle can compare it with the user's free pulls.
		if( _freeCount > 0 ){
			_consumeFreeReward = new GachaConsumeFreeRewardMode(
				json.GetInt ("consume_reward_type"), json.GetInt ("consume_reward_id"), 0,_freeCount);
		}

		_payCount = (ushort)json.GetInt("pay_count" );
		// The paid cost takes its value from consume_pay_stone and carries the pay count and this
		// gacha's id. When pay_count is 0 it stays null, and IsShowPayment is then false.
		if (_payCount > 0) {
			_consumePayReward = new GachaConsumePayRewardModel (
				4, 0, json.GetInt ("consume_pay_stone"), _payCount, _id);
		}
    }

    /// <summary>
    /// ID
    /// </summary>
    public override int id
    {
        get { return this._id; }
    }

    /// <summary>
    /// ガチャ名
    /// </summary>
    public string name
    {
        get { return this._name; }
    }

    /// <summary>
    /// ガチャ種類
    /// </summary>
    public int type
    {
        get { return this._type; }
    }
	/// <summary>
	/// マックスカウント
	/// </summary>
	public int maxCount
	{
		get { return this._count; }
	}

    /// <summary>
    /// 表示優先度
    /// </summary>
    public int priority
    {
        get { return this._priority; }
    }

    /// <summary>
    /// マルチ追加数
    /// </summary>
    public int multiAddCount
    {
        get { return this._multiAddCount; }
    }

	/// <summary>
	/// 課金ガチャで必ず出るまでの回数
	/// </summary>
	public int payGuaranteeCount
	{
		get { return this._payGuaranteeCount; }
	}

    /// <summary>
    /// ボーナスアイテム List[Map[Item]
    /// </summary>
    public string bonusReward
    {
        get { return this._bonusReward; }
    }

	/// <summary>
	/// 開始日時
	/// </summary>
	public DateTime startDate
	{
		get { return this._startDate; }
	}
	/// <summary>
	/// 終了日時
	/// </summary>
	public DateTime endDate
	{
		get { return this._endDate; }
	}

	private GameConsumeRewardModel ConsumeReward
	{
		get { return this._consumeReward; }
	}
	private GameConsumeRewardModel Consume10Reward
	{
		get { return this._consume10Reward; }
	}

	private GameConsumeRewardModel ConsumeFreeReward
	{
		get { return this._consumeFreeReward; }
	}

	private GameConsumeRewardModel ConsumePayReward
	{
		get { return this._consumePayReward; }
	}

    public bool IsShowLimit
    {
        get { return this._isShowLimit; }
    }

    /// <summary>
    /// マルチ時の決定演出回数.
    /// </summary>
    public int decisionMultiCount
    {
        get { return this._decisionMultiCount; }
    }

    /// <summary>
    /// 決定演出のループフラグ.
    /// </summary>
    public bool isDecisionLoop
    {
        get { return this._isDecisionLoop; }
    }

	public bool isTutorial{
		get{ return this._isTutorial; }
	}

    /// <summary>
    /// 決定演出に出す画像のパス.
    /// </summary>
    public string decitionDetail
    {
        get { return this._decisionDetail; }
    }

	/// <summary>
	/// 詳細情報用テキスト.
	/// </summary>
	private bool IsBonusReward{
		get{
			return CustomString.IsNullOrEmpty( bonusReward ) == false;
		}
	}

	public string WarningSingleDetail( GameRewardModel reward ){

		string _result = string.Empty;
		if (reward == null) {
			return _result;
		}
		
		// 確認されているアイテム
		if (reward.value <= 0) {
			_result += Localization.Get("Warning_GachaSingleDetail", true);
		} else {
			_result += CustomString.Formats (Localization.Get("Warning_GachaSingleDetail_Item", true), reward.DisplayName);
		}
		
		// For a limited gacha, the text shows how many pulls remain, or the max warning once the
		// user's count has reached maxCount. A missing user record counts as 0 pulls.
		if (IsInfiniteGacha == false) {
			// 制限がついている場合

			int pullCount = 0;
			if (null != UserGacha) {
				pullCount = UserGacha.count;
			}

			if (maxCount <= pullCount) {
				// 引くと最大値いく
				_result += Localization.Get("Warning_GachaSingleDetail_Max", true);
				
			} else {
				_result += CustomString.Formats (Localization.Get("Warning_GachaSingleDetail_Count", true), maxCount - pullCount);
			}
		}

		// A paid-stone cost appends the user's current paid stone balance to the text.
		if (reward.IsPayStone ) {
			_result += CustomString.Formats (Localization.Get("Warning_GachaSingleDetail_PayStone", true), UserModel.myUser.payStone);
		}
		
		return _result;
	}

	private string WarningBonusDetal{
		get{
			string bounRetText = string.Empty;
			
			// Builds text such as "\n\n＋ A & B" when there is both an extra multi count and a
			// bonus reward list. It builds just one part when only one exists, and an empty string
			// when neither does.
			if (multiAddCount > 0) {
				// 10連追加
				bounRetText += CustomString.Formats (Localization.Get("Warning_GachaBonusDetail", true),multiAddCount);
			}
			
			if (IsBonusReward == true) {
				if( !CustomString.IsNullOrEmpty(bounRetText) ){
					bounRetText += " & ";
				}
				bounRetText += Localization.Get("Warning_GachaBonusDetail2", true);
			}

			if( !CustomString.IsNullOrEmpty(bounRetText) ){
				bounRetText = "＋ " + bounRetText;
			}

			if( !CustomString.IsNullOrEmpty(bounRetText) ){
				bounRetText = "\n\n" + bounRetText;
			}
			return bounRetText;
		}
	}

	/// <summary>
	/// 概要.
	/// </summary>
	public string WarningMultiDetail( GameRewardModel reward ){
		string _result = string.Empty;

		if (reward == null) {
			return _result;
		}
		
		
		// 確認されているアイテム
		if (reward.value <= 0) {
			_result += Localization.Get("Warning_GachaMultiDetail", true);
		} else {
			_result += CustomString.Formats (Localization.Get("Warning_GachaMultiDetail_Item", true), reward.DisplayName);
		}
		
		// ボーナスの値をつけますよ。
		_result += WarningBonusDetal;
		
		
		// ガチャ回数
		if (IsInfiniteGacha == false) {
			// 制限がついている場合
			
			int pullCount = 0;
			if (null != UserGacha) {
				pullCount = UserGacha.count;
			}
			
			// A ten-pull counts as reaching the limit when its tenth pull would land on or past
			// maxCount. With maxCount 20 and 11 pulls done, 20 <= 20 shows the max warning; with
			// 10 done, it shows 10 remaining.
			if (maxCount <= (pullCount + 10 - 1) ) {
				// 引くと最大値いく
				_result +=  Localization.Get("Warning_GachaMultiDetail_Max", true);
				
			} else {
				_result += CustomString.Formats ( Localization.Get("Warning_GachaMultiDetail_Count", true), maxCount - pullCount);

			}
		}
		
		return _result;
	}


	/// <summary>
	/// 無限にガチャ引けるか.
	/// </summary>
	public bool IsInfiniteGacha{
		get {
			return (maxCount <= 0);
		}
	}

	/// <summary>
	/// コンテンツ回数のモデルを呼んでやります.
	/// </summary>
	public UserGachaModel UserGacha{
		get{
			// The lookup runs on every access and may return null, which the methods here treat as
			// zero pulls.
			return UserGachaModels.Instance.FindGachaId( this.id );
		}
	}
	/// <summary>
	/// ボタンを出すかのフラグを呼んでやります
	/// </summary>
	public bool IsShowSingle(){
		return null != this.ConsumeSingle;
	}
	public bool IsShowMulti(){
		return null != this.ConsumeMulti;
	}
	public bool IsShowPayment(){
		return null != this.ConsumePay;
	}

	/// <summary>
	/// ガチャの説明文
	/// </summary>
	public string detail
	{
		get { return this._detail; }
	}

	/// <summary>
	/// テクスチャ引っ張るよう
	/// </summary>
	public INGUIAtlas Atlas
	{
		get {
			return GameCore.instance.CreateUIAtlas(this._gachaAtlasName, false);
		}
	}
	public string GachaSpriteName
	{
		get { return this._gachaSpriteName; }
	}

	/// <summary>
	/// ガチャが引けるか.
	/// </summary>
	public bool IsOpen
	{
		get { 

			// Unlimited gachas are gated only by their start and end dates, and limited ones only
			// by whether the user's pull count is still below maxCount.
			if( IsInfiniteGacha )
			{
				return XDate.IsOpen(startDate, endDate);
			}
			int pullCount = 0;
			if (null != UserGacha) {
				pullCount = UserGacha.count;
			}
			return pullCount < maxCount;
			
		}
	}

	/// <summary>
	/// アイテム消費ガチャが引けるか.
	/// </summary>
	public bool IsConsumeItem
	{
		get {
			// The gacha counts as an item gacha when the base cost resolves to an item; TopType
			// uses this to choose TICKET over TOP.
			if (null != ConsumeReward) {
				return (null != ConsumeReward.Item);
			}
			return false;
		}
	}

	/// <summary>
	/// 単発コストを取る.
	/// </summary>
	public GameConsumeRewardModel ConsumeSingle
	{
		get {

			// The free cost is offered while the user has no record or has used fewer than
			// free_count free pulls. For example, with free_count 1 and FreeCount 0 the next
			// single pull is free; after that the base cost applies.
			if (null != ConsumeFreeReward && (null == UserGacha || UserGacha.FreeCount < _freeCount)) {

				return ConsumeFreeReward;
			}
			return this.ConsumeReward;
		}
	}
	/// <summary>
	/// 複合のコストを取る.
	/// </summary>
	public GameConsumeRewardModel ConsumeMulti
	{
		get {
			return this.Consume10Reward;
		}
	}
	/// <summary>
	/// 課金ガチャのコストを取る.
	/// </summary>
	public GameConsumeRewardModel ConsumePay
	{
		get {
			return this.ConsumePayReward;
		}
	}

	/// <summary>
	/// 消費アイテム情報
	/// </summary>
	public int TopType
	{
		get {
			
			if (IsConsumeItem) {
				return GachaUITopAction.TopType.TICKET;
			}
			
			return GachaUITopAction.TopType.TOP;
		}
	}
}
