using UnityEngine;

/// <summary>
/// UserRankingModel
/// ユーザーランキングデータ
/// </summary>
public class UserRankingModel : BaseModel
{
	/// <summary>
	/// 0 = 通常
	/// 1 = ArenaRank変換あり
	/// </summary>
	private int _modelType = 0;	// 0 変換なし / 1 ArenaRank変換あり

	/// <summary>
	/// ユーザー番号
	/// user_id
	/// </summary>
	private int _userId;

	/// <summary>
	/// 0 = 参加ユーザー総数
	/// 1 = 参加ユーザー総数 *ゲスト除く
	/// 2 = アリーナランク上位順 問題数降順
	/// 3 = アリーナランク上位順 勝率降順
	/// 4 = クリアスコア上位順 問題数降順
	/// 5 = クリアスコア上位順 勝率降順
	/// 6 = アリーナラン上位順 問題数降順 参加者絞込み：同レベル
	/// 7 = アリーナラン上位順 勝率降順 参加者絞込み：同レベル
	/// 8 = アリーナラン上位順 問題数降順 参加者絞込み：近いレベル
	/// 9 = アリーナラン上位順 勝率降順 参加者絞込み：近いレベル
	/// 10 = ギブアップまでの時間が短い順 挑戦中＆クリアＯＮＬＹ ※自分ではなく他のプレーヤー達との比較順位
	/// 11 = アリーナランク上位順 勝率降順 近いレベル 男性
	/// 12 = アリーナランク上位順 勝率降順 近いレベル 女性
	/// 13 = アリーナランク上位順 勝率降順 近いレベル エリア
	/// </summary>
	private int _type;

	/// <summary>
	/// ランキンクINDEX
	/// rank
	/// </summary>
	private int _rank = 1;	// １位、2位、3位があります

	/// <summary>
	/// 0 = 未挑戦
	/// 1 = ギブアップ
	/// 2 = クリア
	/// is_active
	/// </summary>
	private bool _isActive;

	/// <summary>
	/// 0 = コンプリート
	/// 1 = プレイヤーのハイスコアのスコア
	/// 2 = クリアトータルスコア ※クエストランキング上限１００ページ
	/// 3 = 挑戦中のスコア
	/// 4 = アリーナランク上位順 参加テイマー 現在アリーナ
	/// 5 = アリーナランク上位順 参加テイマー 前回アリーナ
	/// 6 = 経過時間（ギブアップ）
	/// 7 = アリーナランク上位順 参加テイマー 男性 現在アリーナ
	/// 8 = アリーナランク上位順 参加テイマー 男性 前回アリーナ
	/// 9 = アリーナランク上位順 参加テイマー 女性 現在アリーナ
	/// 10 = アリーナランク上位順 参加テイマー 女性 前回アリーナ
	/// 11 = アリーナランク上位順 参加テイマー エリア 現在アリーナ
	/// 12 = アリーナランク上位順 参加テイマー エリア 前回アリーナ
	/// value
	/// </summary>
	private int _value;

	/// <summary>
	/// アリーナポイント
	/// data
	/// </summary>
	private int _arenaPoint;

	public int arenaPoint{ get{ return _arenaPoint; } }
	/// <summary>
	/// Type 2 rows use the previous arena event, others the open one; with no event the result is
	/// null.
	/// </summary>
	public MasterArenaRankModel ArenaRankToArenaPoint{
		get{
			MasterArenaEventModel masterArenaEventModel = null;
			
			if (type == 2) {
				masterArenaEventModel = MasterArenaEventModels.Instance.FindPrevEvent();
			} else {
				masterArenaEventModel = MasterArenaEventModels.Instance.FindOpen();
			}
			
			int masterArenaEventRankId = (masterArenaEventModel != null) ? 
				masterArenaEventModel.GetMasterArenaRankForPoint( arenaPoint ) : 1;
			
			if( masterArenaEventModel == null ) return null;
			return masterArenaEventModel.GetMasterArenaRank( masterArenaEventRankId );
		}
	}
	
	public string ArenaRankName{
		get{
			if (ArenaRankToArenaPoint == null)
				return string.Empty;
				
			return ArenaRankToArenaPoint.name;
		}
	}
	
	public float ArenaRankRate{
		get{
			MasterArenaRankModel model_now = ArenaRankToArenaPoint;
			if( model_now == null ) return 0.0f;
			MasterArenaRankModel model_next = model_now.NextArenaRank;
			// Fraction of the way from this rank's needed points to the next rank's, via
			// GameValue.CalcRate.
			return GameValue.CalcRate( arenaPoint, model_now.needRankPoint, model_next.needRankPoint );
		}
	}

	//==========================================================================================
	// UserRankingModel
	//	コンストラクタ
	//==========================================================================================
	public UserRankingModel(object jsonString, int modelType = 0) {
		// Set before SetData because SetData reads it to choose where arena points come from.
		this._modelType = modelType;
		SetData(jsonString);
	}

	//==========================================================================================
	// UserRankingModel
	//	コンストラクタ
	//==========================================================================================
	public UserRankingModel() {
	}

	//==========================================================================================
	// UserRankingModel
	//	コンストラクタ
	//==========================================================================================
	public UserRankingModel(int userId, int type) {
		this._userId = userId;
		this._type = type;
		this._rank = 1;
	}

	//==========================================================================================
	// UserRankingModel
	//	APIからデータを食わせる
	//==========================================================================================
	public override void SetData(object jsonString) {
		JsonObject json = new JsonObject (jsonString);

		_userId = json.GetInt("user_id");
		_type = json.GetInt("type");
		// A missing rank defaults to first place.
		_rank = json.GetInt ("rank",1);
		// Only positive is_active values read as true, so both 0 and other non-positive values are
		// false.
		_isActive = json.GetInt("is_active") > 0;
		_value = json.GetInt("value");		// クリアトータルスコア

		// アリーナ
		if (this._modelType == 1) {
			// Type 1 models treat value as arena points, with negatives clamped to zero.
			this._arenaPoint = this._value;
			if (this._arenaPoint < 0)
				this._arenaPoint = 0;
		}
		else {
			_arenaPoint = json.GetInt("data",0);// アリーナポイント
		}
	}

	//==========================================================================================
	// UserRankingModel
	//	プロパティ
	//==========================================================================================
	public int userId{
		get{ return _userId; }
	}
	
	public int type{
		get{ return _type; }
	}

	public int rank{
		get{ return _rank; }
	}

	public bool isActive{
		get{ return _isActive; }
	}

	public int value{
		get{ return _value; }
	}

}
