/// <summary>
/// ミッションモデルクラス
/// </summary>
public class MasterMissionModel : BaseModel
{
	//----------------------------
	#region フィールド
	private int _id;							// DBマスターのID
	private string _name;                       // クエスト名
	private int _conditionId;                   // 制限条件
	private int _showConditionId;               // 表示条件
	private ushort _category;                   // カテゴリー
	private ushort _type;                       // 種別
	private string _value1;                     // 制限固有値1
	private string _value2;                     // 制限固有値2
	private string _value3;                     // 制限固有値3
	private int _priority;                      // 優先順位
												// 特殊
	private int _startDateUnixTime;             // 公開開始日(秒UnixTime)
	private int _endDateUnixTime;               // 公開終了日(秒UnixTime)
	private bool _isClearHide;                  // クリアして受け取ったら非表示にするか
	/// <summary>
	/// Cache for MasterMissionToConditionId; it stays null, and the lookup repeats, while no master
	/// mission matches conditionId.
	/// </summary>
	private MasterMissionModel _masterMissionToConditionId;	//条件タスク

	private GameRewardModel _rewardInfo;               // 報酬の情報
	#endregion


	//----------------------------
	#region コンストラクタ
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MasterMissionModel(object jsonString)
	{
		this.SetData(jsonString);
	}

	public MasterMissionModel() { }
	#endregion

	//----------------------------
	#region 基本メソッド
	/// <summary>
	/// レスポンスデータをモデルにセット
	/// </summary>
	public override void SetData(object jsonString)
	{
		JsonObject data = new JsonObject(jsonString);
		this._id = data.GetInt("id");
		this._name = data.GetString("name");
		// Reward type, id and amount are combined into one GameRewardModel, with 0 passed as the
		// fourth argument.
		this._rewardInfo = new GameRewardModel(data.GetInt("reward_type"),
												data.GetInt("reward_id"),
												data.GetInt("reward_value"), 0);
		this._category = (ushort)data.GetInt("category");
		this._conditionId = data.GetInt("condition_id");
		this._showConditionId = data.GetInt("show_condition_id");
		this._type = (ushort)data.GetInt("type");
		this._value1 = data.GetString("value1");
		this._value2 = data.GetString("value2");
		this._value3 = data.GetString("value3");
		this._priority = data.GetInt("priority");
		// Both date strings become Unix seconds through XDate, but IsOpen uses them only for the
		// daily category.
		this._startDateUnixTime = XDate.GetUnixTime(data.GetString("start_date"));
		this._endDateUnixTime = XDate.GetUnixTime(data.GetString("end_date"));
		// Reset first so that a repeated SetData call does not keep a stale true. The checks below
		// must follow the assignment of _category because they read it through the category
		// property.
		this._isClearHide = false;

		// Main story, daily and displayable missions drop out of IsOpen once they are cleared and
		// received; clearing does not hide missions of other categories.
		if (category == (ushort)GameDefine.MISSION_CATEGORY.MAIN_STORY) this._isClearHide = true;
		if (category == (ushort)GameDefine.MISSION_CATEGORY.DAILY) this._isClearHide = true;
		if (category == (ushort)GameDefine.MISSION_CATEGORY.DISPLAYABLE) this._isClearHide = true;
	}

	#endregion

	//----------------------------
	#region パロメータ
	/// <summary>
	/// このデータのマスターデータID
	/// </summary>
	public override int id
	{
		get { return _id; }
	}

	/// <summary>
	/// クエスト名
	/// </summary>
	public string name
	{
		get { return _name; }
	}

	/// <summary>
	/// カテゴリー
	/// </summary>
	public ushort category
	{
		get { return _category; }
	}

	/// <summary>
	/// 必要なミッション
	/// </summary>
	public int conditionId
	{
		get { return _conditionId; }
	}

	/// <summary>
	/// 表示条件
	/// </summary>
	public int showConditionId
	{
		get { return _showConditionId; }
	}

	/// <summary>
	/// 種別
	/// </summary>
	public ushort type
	{
		get { return _type; }
	}

	/// <summary>
	/// 制限固有値1
	/// </summary>
	public string value1
	{
		get { return _value1; }
	}

	/// <summary>
	/// 制限固有値2
	/// </summary>
	public string value2
	{
		get { return _value2; }
	}

	/// <summary>
	/// 制限固有値3
	/// </summary>
	public string value3
	{
		get { return _value3; }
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
	/// 条件クエスト取得
	/// </summary>
	public MasterMissionModel MasterMissionToConditionId
	{
		get
		{
			if (_masterMissionToConditionId == null)
			{
				// Only a non-null result is kept, so after a hit, later reads skip the search.
				_masterMissionToConditionId = MasterMissionModels.Instance.FindId(conditionId);
			}

			return _masterMissionToConditionId;
		}
	}

	/// <summary>
	/// 条件として紐付いているクエストミッション情報
	/// </summary>
	public UserMissionModel UserMissionToConditionId
	{
		get
		{
			// This lookup, and the two below it, search UserMissionModels again on every read;
			// nothing is cached.
			return UserMissionModels.Instance.FindId(conditionId);
		}
	}

	/// <summary>
	/// 表示条件として紐付いているクエストミッション情報
	/// </summary>
	public UserMissionModel UserMissionToShowConditionId
	{
		get
		{
			return UserMissionModels.Instance.FindId(showConditionId);
		}
	}

	/// <summary>
	/// このミッションに紐付いているユーザーミッション情報
	/// </summary>
	public UserMissionModel UserMissionToId
	{
		get
		{
			return UserMissionModels.Instance.FindId(id);
		}
	}

	/// <summary>
	/// 報酬の情報
	/// </summary>
	public GameRewardModel rewardInfo
	{
		get { return _rewardInfo; }
	}

	/// <summary>
	/// 公開中のミッションかどうか
	/// </summary>
	public bool IsOpen
	{
		get
		{
			bool f = false;

			// Prerequisites come first: a mission whose condition missions are not cleared is
			// closed whatever its dates.
			if (IsShow) f = true;
			if (f)
			{
				// Only daily missions check the date window; missions of other categories ignore
				// their start and end dates once their conditions are met.
				if (IsTimeLeft)
				{
					if (XDate.IsOpen(startDateUnixTime, endDateUnixTime))
					{
						f = true;
					}
					else
					{
						f = false;
					}
				}
			}

			// クリアしていて受け取っていると開けない
			if (_isClearHide && IsClear && IsRecieve) f = false;

			// The final check can only turn f to false; for example, a cleared and received daily
			// mission inside its window still returns false.
			return f;
		}
	}

	/// <summary>
	/// 表示してもいいミッションかどうか
	/// </summary>
	private bool IsShow
	{
		get
		{
			// An id of 0 means no requirement. Otherwise the player's mission record for that id
			// must exist and be cleared, so a missing record hides the mission. The next line
			// applies the same rule to showConditionId.
			if (!(conditionId == 0 || (UserMissionToConditionId != null && UserMissionToConditionId.IsClear))) return false;
			if (!(showConditionId == 0 || (UserMissionToShowConditionId != null && UserMissionToShowConditionId.IsClear))) return false;

			return true;
		}
	}

	/// <summary>
	/// クリアしているかどうか
	/// </summary>
	public bool IsClear
	{
		get
		{
			var missionModel = UserMissionToId;
			// No player record counts as not cleared, and IsRecieve below treats a missing record
			// as not received.
			if (missionModel == null) return false;

			return missionModel.IsClear;
		}
	}

	/// <summary>
	/// クリアした時に受け取っているかどうか
	/// </summary>
	public bool IsRecieve
	{
		get
		{
			var missionModel = UserMissionToId;
			if (missionModel == null) return false;

			return missionModel.IsReceive;
		}
	}

	/// <summary>
	/// 報酬受け取り制限時間があるリストのみ
	/// </summary>
	private bool IsTimeLeft
	{
		// Only the daily category has a time limit; this drives both the date check in IsOpen and
		// the text from GetTimeLeftText.
		get { return category == (ushort)GameDefine.MISSION_CATEGORY.DAILY; }
	}

	/// <summary>
	/// 報酬受け取り制限時間表示リストのみ
	/// </summary>
	public string GetTimeLeftText()
	{
		if (IsTimeLeft)
		{
			return Localization.Get("TIME_AFTER") + GetTimeLeftText(endDateUnixTime);
		}
		// Non-daily missions get an empty string instead of a countdown.
		return string.Empty;
	}

	/// <summary>
	/// 制限時間の文字列を返します
	/// </summary>
	private string GetTimeLeftText(int end_time)
	{
		return XDate.GetTimeLeftText(end_time);
	}

	/// <summary>
	/// 達成するための最大サイズ
	/// </summary>
	private int AchivementMaxSize
	{
		get
		{
			string baseValue = string.Empty;
			// The mission type decides which string value holds the target count: value1 for the
			// first group, value3 for the second, a fixed 1 for the boss win type and value2 for
			// every other type.
			switch ((GameDefine.MissionType)type)
			{
				case GameDefine.MissionType.GET_ITEM_COUNT:
				case GameDefine.MissionType.SALE_ITEM:
				case GameDefine.MissionType.EXPLOR_LAND_AREA:
				case GameDefine.MissionType.LAND_AREA_COUNT:
				case GameDefine.MissionType.POINT_SHOP_INFO:
				case GameDefine.MissionType.POINT_SHOP_USE:
				case GameDefine.MissionType.POINT_SHOP_BUY:
				case GameDefine.MissionType.FRIEND_MAX:
				case GameDefine.MissionType.FRIEND_SUPPORT_SEND:
				case GameDefine.MissionType.CASTLE_LAYER_GET_STAR:
				case GameDefine.MissionType.CASTLE_LAYER_AREA_COUNT:
					baseValue = value1;
					break;
				case GameDefine.MissionType.LEVEL_UP_COUNT:
				case GameDefine.MissionType.UNIT_FRIENDSHIP:
				case GameDefine.MissionType.RECEIVE_TREASURE_LAND_AREA:
				case GameDefine.MissionType.RECEIVE_TREASURE_CASTLE_LAYER:
				case GameDefine.MissionType.FUSION_UNIT:
					baseValue = value3;
					break;
				case GameDefine.MissionType.WIN_BATTLE_CASTLE_LAYER_AREA_BOSS:
					baseValue = "1";
					break;
				default:
					baseValue = value2;
					break;
			}

			int result = 1;
			// A target that does not parse as an int, such as text with letters, falls back to 1.
			// A parsed value is returned as is, so "0" or a negative number can come back.
			if (int.TryParse(baseValue, out result))
			{
				return result;
			}

			return 1;
		}
	}

	/// <summary>
	/// 達成状況
	/// </summary>
	private int Achivement
	{
		get
		{
			var missionModel = this.UserMissionToId;
			if (missionModel != null)
			{
				// Progress is the value stored on the player's mission record, or 0 when no record
				// exists.
				return missionModel.value;
			}
			else
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// 達成率
	/// </summary>
	public float AchivementRate
	{
		get
		{
			float maxSize = (float)this.AchivementMaxSize;
			float achivement = (float)this.Achivement;

			// Guards against a zero or negative target. The ratio is not clamped, so progress 7
			// against target 5 gives 1.4, while 3 against 5 gives 0.6.
			if (maxSize > 0f)
			{
				return achivement / maxSize;
			}
			else
			{
				return 0f;
			}
		}
	}

	/// <summary>
	/// 達成状況テキスト表示用
	/// </summary>
	public string AchivementText
	{
		get {
			int achivement = this.Achivement;
			int maxSize = this.AchivementMaxSize;

			// Unlike AchivementRate, the text caps progress at the target: 7 against 5 shows
			// "5/5", and 3 against 5 shows "3/5".
			if (achivement >= maxSize)
			{
				achivement = maxSize;
			}
			return string.Format("{0}/{1}", achivement, maxSize);
		}
	}

	/// <summary>
	/// 目標到達時に詳細情報がありますよ
	/// </summary>
	public bool IsDetailWindow
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// 詳細画面ボタンを表示するかどうか true 表示 false 表示しない
	/// </summary>
	public bool IsShowWindow
	{
		get
		{
			// 達成演出の場合は表示しない
			if (this.type == (ushort)GameDefine.MissionType.LAND_AREA_COUNT_250)
			{
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// 通常の報酬受取ウインドウかを判定
	/// </summary>
	public bool IsNormalMission
	{
		get { return category == (int)GameDefine.MISSION_CATEGORY.NORMAL; }
	}

	/// <summary>
	/// カテゴリ名
	/// </summary>
	public string CategoryName
	{
		get
		{
			// Categories without a case here, including any value outside the enum, get an empty
			// name.
			switch ((GameDefine.MISSION_CATEGORY)category)
			{

				case GameDefine.MISSION_CATEGORY.NORMAL:
					return Localization.Get("OrderList_Button2_Label");
				case GameDefine.MISSION_CATEGORY.MAIN_STORY:
					return Localization.Get("OrderList_Button3_Label");
				case GameDefine.MISSION_CATEGORY.BAN_EI:
					return Localization.Get("OrderList_Button1_Label");
				case GameDefine.MISSION_CATEGORY.DAILY:
					return Localization.Get("OrderList_Button4_Label");
				case GameDefine.MISSION_CATEGORY.ENDLESS_EIGHT:
					return Localization.Get("OrderList_Button5_Label");
				case GameDefine.MISSION_CATEGORY.DISPLAYABLE:
					return Localization.Get("OrderList_Button6_Label");

				default:
					return string.Empty;
			}
		}
	}

	/// <summary>
	/// Static, so one event object is shared by every mission instance for the life of the program,
	/// and listeners added to it stay until they are removed.
	/// </summary>
	public static UnityEngine.Events.UnityEvent callbackMissionRecieve = new UnityEngine.Events.UnityEvent();
	#endregion
}
