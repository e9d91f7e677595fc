/*
 * Describes a purchasable package from master data and answers whether it can be shown or bought.
 * SetData reads the scalar fields, picks the store code for the running OS, converts the date
 * strings to Unix time and rebuilds the advance-payment reward list from a JSON string nested in
 * the row. The purchase and display checks combine the date window from XDate.IsOpen with the
 * player's UserPackageModel, which is found by matching masterPackageId on each access. Per-day
 * rewards come from MasterPackageRewardModels.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// マスターデータ_パッケージモデル
/// </summary>
public class MasterPackageModel : BaseModel
{
	private int _id;
	private string _name = string.Empty;
	private string _detail = string.Empty;
	private int _dayCount;
	private string _atlasName = string.Empty;
	private string _spriteName = string.Empty;
	private int _sell;
	private string _storeCode = string.Empty;
	private int _priority;
	private int _startDateUnixTime;
	private int _endDateUnixTime;
	private List<GameRewardModel> _advancePaymentRewards = new List<GameRewardModel>();
	private int _paymentStone;
	private int _priorPurchaseTime;
	private int _addMaxReviewCount;

	public MasterPackageModel(object jsonString)
	{
		SetData(jsonString);
	}

	public MasterPackageModel()
    { }

	public override void SetData(object jsonString)
	{
		JsonObject data = new JsonObject(jsonString);
		this._id = data.GetInt("id");
		this._name = data.GetString("name");
		this._detail = data.GetString("detail");
		this._dayCount = data.GetInt("day_count");
		this._atlasName = data.GetString("atlas_name");
		this._spriteName = data.GetString("sprite_name");
		this._sell = data.GetInt("sell");
		// The store code is fixed at parse time for the current OS: Android and iPhone read their
		// own key, and any other OS gets the literal pc_store_code_all without reading the row.
		if (GameDefine.OSId == GameDefine.OSIdAndroid)
		{
			this._storeCode = data.GetString("android_store_code");
		}
		else if (GameDefine.OSId == GameDefine.OSIdIphone)
		{
			this._storeCode = data.GetString("ios_store_code");
		}
		else
		{
			this._storeCode = "pc_store_code_all";
		}
		this._priority = data.GetInt("priority");
		this._startDateUnixTime = XDate.GetUnixTime(data.GetString("start_date"));
		this._endDateUnixTime = XDate.GetUnixTime(data.GetString("end_date"));

		// Cleared first so that calling SetData again on the same instance replaces the rewards
		// instead of appending to them.
		this._advancePaymentRewards.Clear();
		// The list arrives as JSON text inside the advance_payment_reward_list_json field and is
		// parsed a second time here, with each element becoming one GameRewardModel.
		JsonObject advancepaymentList = new JsonObject(data.GetString("advance_payment_reward_list_json"));
		var dataList = advancepaymentList.GetList();
		foreach (var datum in dataList)
		{
			GameRewardModel model = new GameRewardModel(new JsonObject(datum));
			this._advancePaymentRewards.Add(model);
		}

		this._paymentStone = data.GetInt("payment_stone");
		this._priorPurchaseTime = data.GetInt("prior_purchase_time");
		this._addMaxReviewCount = data.GetInt("add_max_review_count");
	}

	#region パロメータ
	/// <summary>
	/// Id
	/// </summary>
	public override int id
	{
		get { return _id; }
	}

	/// <summary>
	/// パッケージ名
	/// </summary>
	public string name
	{
		get { return _name; }
	}

	/// <summary>
	/// パッケージ詳細
	/// </summary>
	public string detail
	{
		get { return _detail; }
	}

	/// <summary>
	/// 日数
	/// </summary>
	public int dayCount
	{
		get { return _dayCount; }
	}

	/// <summary>
	/// 背景アトラス名
	/// </summary>
	private string atlasName
	{
		get { return _atlasName; }
	}

	/// <summary>
	/// 画像名
	/// </summary>
	public string spriteName
	{
		get { return _spriteName; }
	}

	/// <summary>
	/// 値段
	/// </summary>
	public int sell
	{
		get { return _sell; }
	}

	/// <summary>
	/// ストアコード
	/// </summary>
	public string storeCode
	{
		get { return _storeCode; }
	}

	/// <summary>
	/// 優先順位
	/// </summary>
	public int priority
	{
		get { return _priority; }
	}

	/// <summary>
	/// 報酬開始日(UnixTime)
	/// </summary>
	public int startDateUnixTime
	{
		get { return _startDateUnixTime; }
	}

	/// <summary>
	/// 報酬終了日(UnixTime)
	/// </summary>
	public int endDateUnixTime
	{
		get { return _endDateUnixTime; }
	}

	/// <summary>
	/// 先払い報酬表示リスト本体
	/// </summary>
	public List<GameRewardModel> advancePaymentRewardList
	{
		get { return _advancePaymentRewards; }
	}

	/// <summary>
	/// サファイア数
	/// </summary>
	public int paymentStone
	{
		get { return _paymentStone; }
	}

	/// <summary>
	/// この日数以降購入不可
	/// </summary>
	public int priorPurchaseTime
	{
		get { return _priorPurchaseTime; }
	}

	/// <summary>
	/// レビュー上限上昇数
	/// </summary>
	public int addMaxReviewCount
	{
		get { return _addMaxReviewCount; }
	}

	/// <summary>
	/// パッケージに表示する背景画像情報
	/// </summary>
	public INGUIAtlas UiAtlas
	{
		get { return GameCore.instance.CreateUIAtlas(atlasName, false); }
	}

	/// <summary>
	/// パッケージ購入期間中かどうか
	/// </summary>
	public bool IsOpen
	{
		get
		{
			return XDate.IsOpen(startDateUnixTime, endDateUnixTime);
		}
	}

	/// <summary>
	/// パッケージ購入出来る状態かどうか
	/// </summary>
	public bool IsEnableBuyPackage
	{
		get
		{
			bool f = IsOpen;			// 購入期間中かどうか
			// Outside the sale window the answer is false. Inside it, a player with no package
			// record can buy; otherwise the record's IsEnableBuy decides.
			if (f)
			{
				// ユーザのパッケージ情報を取得
				UserPackageModel package = UserPackage;
				// データがあったら
				if (package != null)
				{
					// 購入出来る状態なら購入出来る 出来ない状態なら購入出来ない
					f = package.IsEnableBuy();
				}
			}
			return f;
		}
	}

	/// <summary>
	/// 通常のパッケージ購入出来る状態かどうか
	/// </summary>
	public bool IsEnableBuyNormalPackage
	{
		get
		{
			bool f = IsOpen;			// 購入期間中かどうか
			// Same window rule as IsEnableBuyPackage, but an existing record allows buying only
			// while IsBuyd is false.
			if (f)
			{
				// ユーザのパッケージ情報を取得
				UserPackageModel package = UserPackage;
				// データがあったら
				if (package != null)
				{
					// 通常のパッケージ購入出来る状態なら購入出来る 出来ない状態なら購入出来ない
					f = !package.IsBuyd();
				}
			}
			return f;
		}
	}
	#endregion

	/// <summary>
	/// パッケージが持つ報酬情報を取得
	/// </summary>
	public List<MasterPackageRewardModel> GetRewardList()
	{
		var list = MasterPackageRewardModels.Instance.FindAll(x => x.masterPackageId == this.id);
		// Keeps only the first row of each day, in the order FindAll returned them, then sorts by
		// day. For example, rows for days 2, 1, 1 with rewards A, B, C give [day 1 B, day 2 A].
		// The other rewards of a day stay reachable through MasterPackageRewardModel.RewardList.
		list = list.GroupBy(x => x.dayNumber).Select(res => res.First()).ToList();
		list.Sort((x, y) => { return x.dayNumber - y.dayNumber; });
		return list;
	}

	/// <summary>
	/// ユーザのパッケージ情報を取得
	/// 引っ掛からなかったらnull
	/// </summary>
	public UserPackageModel UserPackage
	{
		// Searched again on every read and null when the player has no record; the properties
		// above read it once into a local.
		get { return UserPackageModels.Instance.Find(x => x.masterPackageId == id); }
	}

	/// <summary>
	/// 表示できるかどうか
	/// </summary>
	public bool IsShow
	{
		get
		{
			bool f = IsOpen;			// 購入期間中かどうか
			// Inside the sale window the package is always shown. After the window closes, it
			// stays visible only while the player's record reports an active receive period.
			if (!f)
			{
				// ユーザのパッケージ情報を取得
				UserPackageModel package = UserPackage;
				// データがあったら
				if (package != null)
				{
					// 受け取り期間中なら表示出来る
					f = package.IsReceiveDate;
				}
			}
			return f;
		}
	}

	/// <summary>
	/// 確認時に表示する説明文
	/// </summary>
	public string ConfirmDetail
	{
		get
		{
			// The base text is filled with paymentStone and dayCount. The advance-payment lines
			// are appended only when the player is in a receive period and IsEnableBuyAfterBuy
			// allows buying again.
			string text = CustomString.Formats(Localization.Get("Warning_PackageConfirmDetail_1"), paymentStone, dayCount);

			// 今受け取り中なら挿入
			var userModel = UserPackage;
			if (userModel != null && userModel.IsReceiveDate && userModel.IsEnableBuyAfterBuy())
			{
				text += AdvancePaymentRewardText(Localization.Get("Warning_PackageConfirmDetail_2"));
			}

			return text;
		}
	}

	/// <summary>
	/// テキストに対して先払い報酬の情報を付け足す
	/// </summary>
	public string AdvancePaymentRewardText(string text)
	{
		foreach (var datum in advancePaymentRewardList)
		{
			// Each reward's DisplayName goes on its own line, with a trailing newline after the
			// last; an empty list returns the text unchanged.
			text += (datum.DisplayName + "\n");
		}

		return text;
	}
}
