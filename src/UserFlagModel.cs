using UnityEngine;

/// <summary>
/// ユーザーフラグ
/// </summary>
public class UserFlagModel : BaseModel
{
	//variable
	int _id;			//user_flag.id
	int _status;		//user_flag.status
	int _value;			//user_flag.value
	int _key;			//キー値

	//constructor
	public UserFlagModel( object jsonString ){	SetData( jsonString );	}
	public UserFlagModel() {}
	/// <summary>
	/// 追加情報用のコンストラクタ
	/// </summary>
	/// <param name="id">Info Enemy id</param>
	/// <param name="key">オーダー</param>
	/// <param name="val">ここでは倍率とみなす</param>
	public UserFlagModel( int id, int key, int val )
	{
		_id = id;
		_key = key;
		_value = val;
		// Rows built here have no server id but are created with status 1.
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
		_value 		= json.GetInt("value");
		_key 		= json.GetInt("key");
	}

	//accessor
	public override int id{get{return _id;}}
	public override int status{get{return _status;}}
	public int value{
        get{return _value;}
        set{ _value = value; }
    }
	public int key{get{return _key;}}

    /// <summary>
    /// ONのフラグか判定する
    /// data 1 ON 
    /// data 0 OFF
    /// </summary>
    public bool IsEnable{
        // Any positive value counts as on, so counts and multipliers above 1 also read as enabled.
        get{ return value > 0 ? true : false; }
        // Setting collapses the stored value to 0 or 1, which discards any larger count or
        // multiplier held in value.
        set{ _value = value ? 1 : 0; }
    }

    /// <summary>
    /// ユーザーKeyによる判別
    /// </summary>
    public class Key
    {
        //マイナスは拡張用
        public const int FirstExtend                = -1;                   // ダミー

        // 1：スターレビュー報酬受け取り済みか 0:未受取 1:受け取り済み
        public const int IsStoreReviewReward        = 1;                    // スターレビュー報酬受け取り済みか

        // 2 Ver1.3.2版以下からの『スコアアタック』聞いたか 0:無回答 1:マスタークエストへ旗を立てた 2:メインクエストへ旗を立てた
        public const int FirstScoreAttackQuestURL   = 2;

        // 3 Ver1.3.2版以下からの『協力プレイ』聞いたか 0:無回答 1:マスタークエストへ旗を立てた 2:メインクエストへ旗を立てた
        public const int FirstMultiBattleHelpURL    = 3;

        // 11:フレンド検索を許可するか 2-n:N番目までフレンド募集に許可する。
        public const int IsNotFriendSearch          = 11;                  // フレンド検索を許可するか

        // 12:フレンド戦に申請を許可するか 2-n:N番目までフレンド募集に許可する。
        public const int IsNotFriendBattleSearch    = 12;                  // フレンド戦に申請を許可するか

        // 合成からいらないと判定される数値
        public const int FirstCompose       = 101;                  // 101(0:未送信 1:送信済み)

        // 強化・進化で使用するか判定される数値
        public const int FirstEvolution     = 102;                  // 102(0:未送信 1:送信済み)

        //上限解放で使用するか判定される数値
        public const int FirstLimit         = 103;                  // 103(0:未送信 1:送信済み)
        
        //Chat経由
        public const int FirstTown          = 104;                  // 104(0:未送信 1:送信済み)
        /// <summary>
        /// These keys record whether a one-time prompt was sent: 0 means not yet sent, 1 means
        /// sent.
        /// </summary>
        public const int FirstArena         = 105;                  // 105(0:未送信 1:送信済み)
        public const int FirstBattle        = 106;                  // 106(0:未送信 1:送信済み)
        public const int FirstGuild         = 107;                  // 107(0:未送信 1:送信済み)

        public const int FirstUnitTop       = 108;                  // 108(0:未送信 1:送信済み)
        public const int FirstEquip         = 109;                  // 109(0:未送信 1:送信済み)
        public const int FirstShop          = 110;                  // 110(0:未送信 1:送信済み)

        public const int FirstNormalQuest   = 111;                  // 111(0:未送信 1:送信済み)
        public const int FirstEventQuest    = 112;                  // 112(0:未送信 1:送信済み)
        public const int FirstTowerQuest    = 113;                  // 113(0:未送信 1:送信済み)

        public const int FirstGacha         = 114;                  // 114(0:未送信 1:送信済み)
        public const int FirstCoop          = 115;                  // 115(0:未送信 1:送信済み)

        /// <summary>
        /// Keys are compared only by number, so a new key must not reuse an existing value.
        /// </summary>
        public const int IsTTS              = 901;

        public const int FirstStudy         = 999;
    }
}
