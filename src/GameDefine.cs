using UnityEngine;


/// <summary>
/// Build settings read at runtime; type selects develop or release behaviour.
/// </summary>
public class GameDefine {

	/// <summary>ビルドの種類のフラグ.</summary>
	public static int type = releaseFlg;
	/// <summary>
	/// Flags are single bits (1 and 16), so a type of 17 counts as both develop-and-release and
	/// release.
	/// </summary>
	const int debugFlg = 1;
	const int releaseFlg = 16;
	public static string mode = "Android";

	public static bool is_develop {
		get{
			// Exact match: a type of 17 is not develop, so WSUrl returns empty for it.
			return type == debugFlg;
		}
	}

	public static bool is_release {
		get{
			return type == releaseFlg || is_DevelopAndRelease;
		}
	}

	public static bool is_DevelopAndRelease {
		get{
			return (type & (debugFlg | releaseFlg)) == (debugFlg | releaseFlg);
		}
	}


	public static string ApiUrl {
		get{
			string env = System.Environment.GetEnvironmentVariable("GAME_API_URL");
			if( !string.IsNullOrEmpty(env) ) return env;
			return "https://quiz-prod.api.example:10443/index.php";
		}
	}

	public static string WSUrl {
		get{
			string env = System.Environment.GetEnvironmentVariable("GAME_WS_URL");
			if( !string.IsNullOrEmpty(env) ) return env;
			if( is_develop ){
				return "wss://203.0.113.82:10443";
			}
			// Non-develop builds get an empty socket address.
			return string.Empty;
		}
	}

	/// <summary>
	/// Asset Bundle の Base URL
	/// </summary>
	public static string AssetBundleUrl {
		get { return MasterDefineModel.GetValueToString("DOWNLOAD_ASSET_BUNDLE_URL"); }
	}

	/// <summary>
	/// アプリ名の表示.
	/// </summary>
	public static string AppName {
		get{
			return "英语奇妙物语";
		}
	}
	
	/// <summary>
	/// Bundle Versionの表示.
	/// </summary>
	public static string AppVersion {
		get{
			//ios,androidどちらをあげても、共通で更新.
			return "1.2.4";
		}
	}

	/// <summary>
	/// Android端末用バージョンの表示.
	/// </summary>
	public static int AppAndroidVersionCode {
		get{
			// Kept in step with AppVersion, e.g. 1.2.4 becomes 12400.
			return 12400;
		}
	}
	
	private static string _DataPath;	
	/// <summary>
	/// セーブデータファイル保存パスの表示.
	/// </summary>
	public static string DataPath {
		get{
			if(_DataPath == null)
			{
				// Built once and cached, since persistentDataPath must be read on the main thread.
				_DataPath = Application.persistentDataPath + "/contents";
			}
			return _DataPath;
		}
	}
	
	
	/// <summary>
	/// セーブデータファイル保存パスの表示.
	/// </summary>
	public static string SavePath {
		get{
			return Application.persistentDataPath + "/other";
		}
	}

	/// <summary>
	/// セーブデータのキー表示.
	/// </summary>
	public static string SaveKeyPrefix{
		get{
			return "quiz_prod";
		}
	}

	public static readonly int OSIdAndroid = 1;
	public static readonly int OSIdIphone = 2;
	public static readonly int OSIdOther;
	public static int OSId {
		get{
			// Always reports Android, whatever the platform it runs on.
			return GameDefine.OSIdAndroid;
		}
	}

    public static com.adjust.sdk.AdjustEnvironment GetAdjustEnvironment()
    {
        return com.adjust.sdk.AdjustEnvironment.Production;
    }

    // AES暗号キー
    public static string PrimeKey
    {
        get { return "AES_KEY_PLACEHOLDER_32_BYTES_XXX"; }
    }

    // AES暗号Iv
    public static string PrimeIv
    {
        get { return "AES_IV_PLACEHOLD"; }
    }
    // ギフトコードチェッカー
    public static string GiftCodeUrl
    {
        get { return MasterDefineModel.GetValueToString("GIFT_CODE_URL"); }
    }

    /// <summary>
    /// What a coroutine yields last when it succeeded (GuildController's "yield return 1").
    /// </summary>
    public enum iCONST
    {
        SUCCESS = 1,
    }

    /// <summary>Kinds of user mail (UserMailModel.type; UserMailModels lists 2 as requests).</summary>
    public enum UserMailType
    {
        FRIEND = 2,
    }

    /// <summary>States of a user mail: SENDING, sent and not yet read.</summary>
    public enum UserMailStatus
    {
        SENDING = 0,
    }

    /// <summary>Depth of the unmet-condition window (WarningCondintionAction).</summary>
    public const int WARNING_WINDOW_TYPE_CONDITION = 1000;

    /// <summary>
    /// BGM ids of battles (GameSoundDefine.BGMAssetKey gives "bgm_{id}").
    /// </summary>
    public enum BgmId
    {
        BATTLE_1 = 103,
        BOSS = 105,
    }

    /// <summary>
    /// Mission categories (MasterMissionModel.category), in MissionCategory's numbers.
    /// </summary>
    public enum MISSION_CATEGORY
    {
        NORMAL = MissionCategory.Normal,
        BAN_EI = MissionCategory.Special,
        DAILY = MissionCategory.Daily,
        MAIN_STORY = MissionCategory.Event,
        ENDLESS_EIGHT = MissionCategory.Beginer,
        DISPLAYABLE = MissionCategory.Title,
    }

    /// <summary>
    /// Mission types (MasterMissionModel.type): what a mission counts.
    /// </summary>
    public enum MissionType
    {
        LEVEL_UP_COUNT = 1,
        GET_ITEM_COUNT = 2,
        SALE_ITEM = 3,
        FUSION_UNIT = 4,
        UNIT_FRIENDSHIP = 5,
        FRIEND_MAX = 6,
        FRIEND_SUPPORT_SEND = 7,
        EXPLOR_LAND_AREA = 8,
        LAND_AREA_COUNT = 9,
        LAND_AREA_COUNT_250 = 10,
        RECEIVE_TREASURE_LAND_AREA = 11,
        CASTLE_LAYER_AREA_COUNT = 12,
        CASTLE_LAYER_GET_STAR = 13,
        RECEIVE_TREASURE_CASTLE_LAYER = 14,
        WIN_BATTLE_CASTLE_LAYER_AREA_BOSS = 15,
        POINT_SHOP_INFO = 16,
        POINT_SHOP_USE = 17,
        POINT_SHOP_BUY = 18,
    }
}
