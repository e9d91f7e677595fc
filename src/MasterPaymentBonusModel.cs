/*
 * Holds one payment bonus master row: the paid stone total, battle rate bonuses, extra AP, login
 * stones and a list of rewards, all read from JSON in SetData. Rate fields are whole-number
 * percentages, and GetBattleMoneyRate turns the money rate into a multiplier. FindNextPaymentBonus
 * looks up the row whose id is one higher in the shared MasterPaymentBonusModels collection. An id
 * of 0 marks the no-bonus state through IsNone.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 支払ボーナスのモデルクラス.
/// </summary>
public class MasterPaymentBonusModel : BaseModel
{
	private int                    _id                   = 0;
	/// <summary>
	/// Starts as "0", and the same "0" is passed to GetString as its second argument when the name
	/// is read.
	/// </summary>
	private string                 _name                 = "0";
	private int                    _totalPayStone        = 0;
	private int                    _equipCost            = 0;
	private int                    _battleMoneyRate      = 0;
	private int                    _battleUserExpRate    = 0;
	private int                    _battleUnitExpRate    = 0;
	private int                    _battleUnitDropRate   = 0;
	private int                    _battleItemDropRate   = 0;
	private int                    _addAp                = 0;
	private int                    _loginStone           = 0;
	private List<GameRewardModel>  _rewardList           = new List<GameRewardModel>();

    /// <summary>
    /// 中身(json)からデータを再構築.
    /// </summary>
    public MasterPaymentBonusModel(object jsonString)
    {
        SetData(jsonString);
    }

    /// <summary>
    /// 空のコンストラクタ.
    /// </summary>
    public MasterPaymentBonusModel() { }

	/// <summary>
	/// 再設定.
	/// </summary>
	public override void SetData(object jsonString)
	{
		JsonObject jsonObject = new JsonObject(jsonString);

		_id                 = jsonObject.GetInt("id");
		_name               = jsonObject.GetString("name", "0");
		_totalPayStone      = jsonObject.GetInt("total_pay_stone");
		_equipCost          = jsonObject.GetInt("equip_cost");
		_battleMoneyRate    = jsonObject.GetInt("battle_money_rate");
		_battleUserExpRate  = jsonObject.GetInt("battle_user_exp_rate");
		_battleUnitExpRate  = jsonObject.GetInt("battle_unit_exp_rate");
		_battleUnitDropRate = jsonObject.GetInt("battle_unit_drop_rate");
		_battleItemDropRate = jsonObject.GetInt("battle_item_drop_rate");
		_addAp              = jsonObject.GetInt("ap");
		_loginStone         = jsonObject.GetInt("login_stone");

		// Emptied before refilling, so calling SetData again on the same instance replaces the
		// rewards instead of appending to them.
		_rewardList.Clear();
		// The reward list arrives as a JSON string inside the row, so it is parsed as a second
		// JsonObject, and each list element becomes its own GameRewardModel.
		JsonObject rewardListJson = new JsonObject(jsonObject.GetString("reward_list_json"));
		List<object> list = rewardListJson.GetList();
		foreach (object rewardListData in list)
		{
			GameRewardModel model = new GameRewardModel(new JsonObject(rewardListData));
			_rewardList.Add(model);
		}
	}

	/************************************************************************
	 * ゲッタ.
	 ************************************************************************/
	public override int              id                { get { return _id; } }
	public string                    name              { get { return _name; } }
	public int                       totalPayStone     { get { return _totalPayStone; } }
	public int                       equipCost         { get { return _equipCost; } }
	public int                       battleMoneyRate   { get { return _battleMoneyRate; } }
	public int                       battleUserExpRate { get { return _battleUserExpRate; } }
	public int                       battleUnitExpRate { get { return _battleUnitExpRate; } }
	public int                       battleUnitDropRate{ get { return _battleUnitDropRate; } }
	public int                       battleItemDropRate{ get { return _battleItemDropRate; } }
	public int                       addAp             { get { return _addAp; } }
	public int                       loginStone        { get { return _loginStone; } }
	public List<GameRewardModel>     rewardList        { get { return _rewardList; } }

	/// <summary>
	/// 支払ボーナス(次)を見付ける.
	/// Id=(id+1)が無い場合は最後を指します.
	/// </summary>
	public MasterPaymentBonusModel  FindNextPaymentBonus
	{
		get
		{
			// Looks for id + 1 first; when no such row exists, the last entry of the collection
			// list is returned instead, so a row with no successor gets the list's last entry
			// rather than null.
			MasterPaymentBonusModel model = MasterPaymentBonusModels.Instance.Find(x => { return x.id == (this.id + 1); });
			if (model == null) // 無い場合は最後を取る
			{
				model = CustomList.GetLast<MasterPaymentBonusModel>(MasterPaymentBonusModels.Instance.List());
			}
			return model;
		}
	}

	/// <summary>
	/// 支払ボーナス無し判定ゲッタ.
	/// </summary>
	public bool                      IsNone              { get { return _id == 0; } }

    /// <summary>
    /// バトルで獲得するお金の倍率ゲッタ.
    /// </summary>
	public float GetBattleMoneyRate
	{
		get
		{
			// battleMoneyRate is a percentage added to 1: a rate of 20 gives 1.2f, and 0 gives 1f.
			return 1f + (float)battleMoneyRate / 100f;
		}
	}
}
