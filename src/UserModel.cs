/*
 * Keeps the signed-in player's state behind one lazily created instance reached through myUser.
 * Server data enters through SetUser and SetUserStatus, and most read-only properties either
 * forward to the UserStatusModel or combine it with the MasterLevelModel cached for the current
 * level. AP, for example, adds the status's AddAp to the stored value under a cap that depends on
 * the level and on the payment bonus. Login keys, sort keys, page numbers and options are read and
 * written through GameSaveManager, while list filters live only in the in-memory saveDataTable.
 * AllReset replaces the per-session sub-models, and LogoutClean clears the stored login keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserModel : BaseModel
{
	private bool m_isNewUser;

	private string m_strPayUrl;

	private string m_loginToken;

	private string _gameId;

	private string _friendId;

	/// <summary>
	/// Cached level record for userStatus.level. The first read of masterLevel fills it, and it is
	/// set back to null whenever the status is replaced or reset, so the next read looks it up
	/// again.
	/// </summary>
	private MasterLevelModel masterLevelNow;

	/// <summary>
	/// Bounds of the speed option; OptionSpdOption returns the top value 2.
	/// </summary>
	public const int OPTION_SPD_MAX = 2;

	public const int OPTION_SPD_MIN = 0;

	/// <summary>
	/// Bit flags for the unit and book list filters: five rarity bits, five element bits and six
	/// type bits. All sets all 16 bits (65535), so any combination can be tested with &amp;.
	/// </summary>
	[Flags]
	public enum Filter
	{
		None = 0,

		Rare5 = 1,

		Rare4 = 2,

		Rare3 = 4,

		Rare2 = 8,

		Rare1 = 16,

		Element1 = 32,

		Element2 = 64,

		Element3 = 128,

		Element4 = 256,

		Element5 = 512,

		TypeAtk = 1024,

		TypeMat = 2048,

		TypeExp = 4096,

		TypePlus = 8192,

		TypeMiss = 16384,

		TypeHave = 32768,

		All = 65535
	}

	/// <summary>
	/// Sort keys of the unit and book lists (GetSortForUnit / GetSortForBook), as UnitCommonAction
	/// numbers them.
	/// </summary>
	public enum Sort
	{
		HP = 2,
		MP = 3,
		Atk = 4,
		Def = 5,
		Int = 6,
		Res = 7,
		Rare = 10,
		Element = 11,
		Num = 14,
	}

	/// <summary>
	/// Backing field of myUser; it is created on first access and nothing here assigns it again.
	/// </summary>
	private static UserModel _myUser = null;

	private UserStatusModel userStatus = new UserStatusModel();

	private UserExtensionModel userExtension = new UserExtensionModel();

	private UserLoginModel userLogin = new UserLoginModel();

	private UserQuestActionModel userQuestAction = new UserQuestActionModel();

	private UserDungeonActionModel userDungeonAction = new UserDungeonActionModel();

	private CoopUserStatusModel coopUserStatus = new CoopUserStatusModel();

	private CoopUserActionModel coopUserAction = new CoopUserActionModel();

	/// <summary>
	/// Stays -1 until SetUser reads the id from the server data.
	/// </summary>
	private int _userId = -1;

	/// <summary>
	/// GameSaveManager key names. The sort and page keys are prefixes that callers extend with a
	/// list name.
	/// </summary>
	private readonly string nameGameKey = "game_key";

	private readonly string nameSelectParty = "select_party";

	private readonly string namePageUserUnit = "page_user_unit";

	private readonly string nameSortForUnit = "sort_for_unit";

	private readonly string nameSortForBook = "sort_for_book";

	private readonly string m_nuSDKChannelUserId = "nu_sdk_channelUserId";

	private readonly string m_nuSDKToken = "nu_sdk_token";

	private readonly string m_nuSDKUuId = "nu_sdk_uuid";

	private UserArenaStatusModel userArenaStatus = new UserArenaStatusModel();

	private UserNendVideoAdModel userVideoAd = new UserNendVideoAdModel();

	/// <summary>
	/// In-memory key/value store used by the filter getters and setters. Neither AllReset nor
	/// LogoutClean clears it, and nothing here writes it to GameSaveManager.
	/// </summary>
	private Dictionary<string, object> saveDataTable = new Dictionary<string, object>();

	public static UserModel myUser
	{
		get
		{
			if (UserModel._myUser == null)
			{
				UserModel._myUser = new UserModel();
			}
			return UserModel._myUser;
		}
	}

	/// <summary>
	/// Replaces every per-session sub-model with a fresh one and drops the cached level record, so
	/// the next masterLevel read looks it up again. Stored keys, options and saveDataTable are left
	/// as they are.
	/// </summary>
	public void AllReset()
	{
		this.userStatus = new UserStatusModel();
		this.userExtension = new UserExtensionModel();
		this.userLogin = new UserLoginModel();
		this.userQuestAction = new UserQuestActionModel();
		this.userDungeonAction = new UserDungeonActionModel();
		this.coopUserStatus = new CoopUserStatusModel();
		this.coopUserAction = new CoopUserActionModel();
		this.masterLevelNow = null;
		this.userArenaStatus = new UserArenaStatusModel();
		this.userVideoAd = new UserNendVideoAdModel();
	}

	/// <summary>
	/// Clears the persisted login keys and sets the stored party to 1, which differs from the load
	/// default of 0.
	/// </summary>
	public void LogoutClean()
	{
		this.gameKey = string.Empty;
		this.NU_ChannelUserId = string.Empty;
		this.NU_Token = string.Empty;
		this.NU_UuId = string.Empty;
		this.selectParty = 1;
	}

	public UserLoginModel UserLogin
	{
		get
		{
			return this.userLogin;
		}
	}

	public int userId
	{
		get
		{
			return this._userId;
		}
	}

	public string gameId
	{
		get
		{
			return this._gameId;
		}
	}

	public string friendId
	{
		get
		{
			return this._friendId;
		}
	}

	public UserStatusModel UserStatus
	{
		get
		{
			return this.userStatus;
		}
	}

	public int level
	{
		get
		{
			return this.userStatus.level;
		}
	}

	public int exp
	{
		get
		{
			return this.userStatus.exp;
		}
	}

	public int needExp
	{
		get
		{
			return this.userStatus.NeedExp;
		}
	}

	public string displayName
	{
		get
		{
			return this.userStatus.playerName;
		}
	}

	public int money
	{
		get
		{
			return this.userStatus.money;
		}
	}

	public int payStone
	{
		get
		{
			return this.userStatus.payStone;
		}
	}

	public int freeStone
	{
		get
		{
			return this.userStatus.freeStone;
		}
	}

	public int friendPoint
	{
		get
		{
			return this.userStatus.friendPoint;
		}
	}

	public bool IsMaxFriendPoint
	{
		get
		{
			return this.userStatus.IsMaxFriendPoint;
		}
	}

	public int totalStone
	{
		get
		{
			return this.userStatus.TotalStone;
		}
	}

	public int casinoChip
	{
		get
		{
			return this.userStatus.casinoChip;
		}
	}

	public int tutorialPoint
	{
		get
		{
			return this.userStatus.tutorialPoint;
		}
	}

	public bool IsTutorial
	{
		get
		{
			return this.userStatus.IsTutorial;
		}
	}

	public int nowAp
	{
		get
		{
			// Adds AddAp only while the stored AP is below the cap, then clamps the sum to the
			// cap. A stored value already at or above maxOverflowAp is returned unchanged.
			// Example: stored 95, AddAp 10 and cap 100 give 100, while a stored 110 gives 110.
			int num = this.userStatus.nowAp;
			int num2 = this.maxOverflowAp;
			if (num < num2)
			{
				num += this.userStatus.AddAp;
				if (num > num2)
				{
					num = num2;
				}
			}
			return num;
		}
	}

	public int maxAp
	{
		get
		{
			// Level AP from the master record (0 when the level has no record) plus the AP of the
			// current payment bonus.
			int num = (this.masterLevel != null) ? this.masterLevel.ap : 0;
			return num + this.UserStatus.GetNowPaymentBonus.addAp;
		}
	}

	public int maxOverflowAp
	{
		get
		{
			int num = 0;
			// With overflow AP active, the cap is the level's overflowAp plus the bonus; otherwise
			// it equals maxAp.
			if (MasterDefineModel.IsActiveOverflowAp())
			{
				num = ((this.masterLevel != null) ? this.masterLevel.overflowAp : 0);
				num += this.userStatus.GetNowPaymentBonus.addAp;
			}
			else
			{
				num = this.maxAp;
			}
			return num;
		}
	}

	private int apMaxTimeSec
	{
		get
		{
			// Seconds until AP reaches maxOverflowAp: the missing points times the charge time,
			// minus the part of the current charge already elapsed, plus a 5-second margin.
			// Example: charge time 300, 3 missing and ApTimeDistance 420 give 900 - 120 + 5 = 785.
			int num = this.maxOverflowAp - this.nowAp;
			if (num > 0)
			{
				int num2 = num * MasterDefineModel.GetApChargeTime();
				int apTimeDistance = this.userStatus.ApTimeDistance;
				if (apTimeDistance > 0)
				{
					num2 -= apTimeDistance % MasterDefineModel.GetApChargeTime();
				}
				return num2 + 5;
			}
			return 0;
		}
	}

	public string displayApTime
	{
		get
		{
			if (this.userStatus == null)
			{
				return string.Empty;
			}
			// Shows mm:ss until the next single point rather than until full, because the total
			// remaining time is reduced modulo the charge time. Example: charge time 300, 3
			// missing and ApTimeDistance 420 give 780, and 780 % 300 = 180, which prints "03:00".
			// The result is empty when no distance is recorded or AP is full.
			int apTimeDistance = this.userStatus.ApTimeDistance;
			if (apTimeDistance > 0)
			{
				int num = this.maxOverflowAp - this.nowAp;
				if (num > 0)
				{
					int num2 = num * MasterDefineModel.GetApChargeTime();
					num2 -= apTimeDistance % MasterDefineModel.GetApChargeTime();
					if (num2 > 0)
					{
						int num3 = num2 % MasterDefineModel.GetApChargeTime();
						int num4 = num3 / 60;
						int num5 = num3 % 60;
						return string.Format("{0:D2}:{1:D2}", num4, num5);
					}
				}
			}
			return string.Empty;
		}
	}

	public bool IsMaxOverflowAp
	{
		get
		{
			return this.nowAp >= this.maxOverflowAp;
		}
	}

	public MasterPaymentBonusModel GetNowPaymentBonus
	{
		get
		{
			return this.userStatus.GetNowPaymentBonus;
		}
	}

	public int equipCost
	{
		get
		{
			int num = this.masterLevel.equipCost + this.GetNowPaymentBonus.equipCost;
			if (num >= MasterDefineModel.GetMaxEquipCost())
			{
				num = MasterDefineModel.GetMaxEquipCost();
			}
			return num;
		}
	}

	public UserExtensionModel UserExtension
	{
		get
		{
			return this.userExtension;
		}
	}

	public int nowUnitCount
	{
		get
		{
			return UserUnitModels.Instance.GetAllUnits().Count;
		}
	}

	public int maxUnitCount
	{
		get
		{
			// Each capacity is the level base plus the purchased extension; IsOverUnit and
			// IsOverItem compare the live counts against these values.
			return this.UserExtension.extendUnitCount + this.masterLevel.unitCount;
		}
	}

	public int nowItemCount
	{
		get
		{
			return UserItemModels.Instance.List().Count;
		}
	}

	public int maxItemCount
	{
		get
		{
			return this.UserExtension.extendItemCount + this.masterLevel.itemCount;
		}
	}

	public int nowFriendCount
	{
		get
		{
			return UserFriendModels.Instance.List().Count;
		}
	}

	public int maxFriendCount
	{
		get
		{
			return this.UserExtension.extendFriendCount + this.masterLevel.friendCount;
		}
	}

	private MasterLevelModel masterLevel
	{
		get
		{
			// The record is looked up once per level. SetUserStatus and AllReset null the cache so
			// that a level change is picked up.
			if (this.masterLevelNow == null)
			{
				this.masterLevelNow = MasterLevelModels.Instance.GetNowLevelStatus(this.level);
			}
			return this.masterLevelNow;
		}
	}

	public bool IsMaxLv
	{
		get
		{
			// Max level is reached when the level table has no record for the next level.
			return MasterLevelModels.Instance.GetNowLevelStatus(this.level + 1) == null;
		}
	}

	public bool IsOverUnit
	{
		get
		{
			return this.nowUnitCount >= this.maxUnitCount;
		}
	}

	public bool IsOverItem
	{
		get
		{
			return this.nowItemCount >= this.maxItemCount;
		}
	}

	public UserDungeonActionModel UserDungeonAction
	{
		get
		{
			return this.userDungeonAction;
		}
	}

	public UserQuestActionModel UserQuestAction
	{
		get
		{
			return this.userQuestAction;
		}
	}

	public CoopUserActionModel CoopUserAction
	{
		get
		{
			return this.coopUserAction;
		}
	}

	public CoopUserStatusModel CoopUserStatus
	{
		get
		{
			return this.coopUserStatus;
		}
	}

	public bool IsCoop
	{
		get
		{
			return this.coopUserAction.isCoop;
		}
	}

	public int coopMaxCpHealCount
	{
		get
		{
			return this.masterLevel.cpHealCount;
		}
	}

	public bool IsCoopInfiniteCpHealCount
	{
		get
		{
			return this.masterLevel.isCpHealCountInfinity;
		}
	}

	public bool IsEnableCoopCpHeal
	{
		get
		{
			// Healing is allowed when the level grants unlimited heals or the used count is still
			// below the level's limit.
			return this.IsCoopInfiniteCpHealCount || this.CoopUserStatus.cpHealCount < this.coopMaxCpHealCount;
		}
	}

	public void SetUser(object data)
	{
		JsonObject jsonObject = new JsonObject(data);
		// game_id and friend_id are read as numbers and kept as strings, and the game id is also
		// persisted under "game_id".
		this._userId = jsonObject.GetInt("id");
		this._gameId = jsonObject.GetInt("game_id").ToString();
		this._friendId = jsonObject.GetInt("friend_id").ToString();
		GameSaveManager.SaveString("game_id", this._gameId);
	}

	public void SetUserStatus(object data)
	{
		this.userStatus = new UserStatusModel();
		this.userStatus.SetJson(new JsonObject(data));
		// The cached level record must be dropped before SetApNotification runs, because the AP
		// cap it computes reads masterLevel and the new status may carry a new level.
		this.masterLevelNow = null;
		this.SetApNotification();
	}

	public void SetApNotification()
	{
		// Cancels the AP notification when AP is at or over the cap; otherwise schedules it
		// apMaxTimeSec seconds ahead.
		if (this.IsMaxOverflowAp)
		{
			SingletonMonoBehaviour<GameManager>.Instance.CancelApNotification();
		}
		else
		{
			SingletonMonoBehaviour<GameManager>.Instance.SetApNotification(this.apMaxTimeSec);
		}
	}

	/// <summary>
	/// Reads and writes go straight to GameSaveManager, so the value survives AllReset; LogoutClean
	/// empties it.
	/// </summary>
	public string gameKey
	{
		get
		{
			return GameSaveManager.LoadString(this.nameGameKey);
		}
		set
		{
			GameSaveManager.SaveString(this.nameGameKey, value);
		}
	}

	public string NU_ChannelUserId
	{
		get
		{
			return GameSaveManager.LoadString(this.m_nuSDKChannelUserId);
		}
		set
		{
			GameSaveManager.SaveString(this.m_nuSDKChannelUserId, value);
		}
	}

	public string NU_Token
	{
		get
		{
			return GameSaveManager.LoadString(this.m_nuSDKToken);
		}
		set
		{
			GameSaveManager.SaveString(this.m_nuSDKToken, value);
		}
	}

	public string NU_UuId
	{
		get
		{
			return GameSaveManager.LoadString(this.m_nuSDKUuId);
		}
		set
		{
			GameSaveManager.SaveString(this.m_nuSDKUuId, value);
		}
	}

	public bool IsCreateUser
	{
		get
		{
			// A user counts as created once a game key is stored.
			return !CustomString.IsNullOrEmpty(this.gameKey);
		}
	}

	public int selectParty
	{
		get
		{
			return GameSaveManager.LoadInt(this.nameSelectParty, 0);
		}
		set
		{
			GameSaveManager.SaveInt(this.nameSelectParty, value);
		}
	}

	public int GetSortForUnit(string name)
	{
		// The key is the prefix plus the list name, and the default of 10 is Sort.Rare. The
		// matching order keys use a separate prefix and default to 0.
		return GameSaveManager.LoadInt(this.nameSortForUnit + name, 10);
	}

	public void SetSortForUnit(string name, int value)
	{
		GameSaveManager.SaveInt(this.nameSortForUnit + name, value);
	}

	public int GetSortForUnitOrder(string name)
	{
		return GameSaveManager.LoadInt("sortForUnitSub" + name, 0);
	}

	public void SetSortForUnitOrder(string name, int value)
	{
		GameSaveManager.SaveInt("sortForUnitSub" + name, value);
	}

	public int GetSortForBook(string name)
	{
		return GameSaveManager.LoadInt(this.nameSortForBook + name, 10);
	}

	public void SetSortForBook(string name, int value)
	{
		GameSaveManager.SaveInt(this.nameSortForBook + name, value);
	}

	public int GetSortForBookOrder(string name)
	{
		return GameSaveManager.LoadInt("sortForBookSub" + name, 0);
	}

	public void SetSortForBookOrder(string name, int value)
	{
		GameSaveManager.SaveInt("sortForBookSub" + name, value);
	}

	public void SetFilterForUnit(string name, UserModel.Filter val)
	{
		// Filters are kept in saveDataTable rather than GameSaveManager, and a name that was never
		// set reads back as Filter.None.
		this.SetSaveDataTable("filterForUnit" + name, val);
	}

	public UserModel.Filter GetFilterForUnit(string name)
	{
		return this.GetSaveDataTable<UserModel.Filter>("filterForUnit" + name, UserModel.Filter.None);
	}

	public void SetFilterForBook(string name, UserModel.Filter val)
	{
		this.SetSaveDataTable("filterForBook" + name, val);
	}

	public UserModel.Filter GetFilterForBook(string name)
	{
		return this.GetSaveDataTable<UserModel.Filter>("filterForBook" + name, UserModel.Filter.None);
	}

	public float OptionBgmVol
	{
		get
		{
			return GameSaveManager.LoadFloat("optionBgmVol", 0.79f);
		}
		set
		{
			GameSaveManager.SaveFloat("optionBgmVol", value);
		}
	}

	public float OptionSeVol
	{
		get
		{
			return GameSaveManager.LoadFloat("optionSeVol", 0.63f);
		}
		set
		{
			GameSaveManager.SaveFloat("optionSeVol", value);
		}
	}

	public float OptionVoiceVol
	{
		get
		{
			return GameSaveManager.LoadFloat("optionVoiceVol", 0.78f);
		}
		set
		{
			GameSaveManager.SaveFloat("optionVoiceVol", value);
		}
	}

	public float OptionTTSVol
	{
		get
		{
			return GameSaveManager.LoadFloat("optionTTSVol", 1f);
		}
		set
		{
			GameSaveManager.SaveFloat("optionTTSVol", value);
		}
	}

	public float OptionTTSRate
	{
		get
		{
			return GameSaveManager.LoadFloat("optionTTSRate", TTSUtil.TTS_RATE);
		}
		set
		{
			GameSaveManager.SaveFloat("optionTTSRate", value);
		}
	}

	public bool OptionBattleMessage
	{
		get
		{
			// Booleans are stored as 0 or 1, and only a stored 1 reads as true. This option
			// defaults to off.
			return (GameSaveManager.LoadInt("optionBattleMessage", 0) != 1) ? false : true;
		}
		set
		{
			GameSaveManager.SaveInt("optionBattleMessage", (!value) ? 0 : 1);
		}
	}

	public bool OptionLoginAdVideoRecieve
	{
		get
		{
			// Defaults to on, since the load default here is 1.
			return (GameSaveManager.LoadInt("optionLoginAdVideoRecieve", 1) != 1) ? false : true;
		}
		set
		{
			GameSaveManager.SaveInt("optionLoginAdVideoRecieve", (!value) ? 0 : 1);
		}
	}

	public int OptionEffectOff
	{
		get
		{
			return 0;
		}
		set
		{
		}
	}

	public int OptionSpdOption
	{
		get
		{
			return 2;
		}
	}

	public int GetPageUserUnit(string prefex)
	{
		return GameSaveManager.LoadInt(this.namePageUserUnit + prefex, 0);
	}

	public void SetPageUserUnit(string prefex, int value)
	{
		GameSaveManager.SaveInt(this.namePageUserUnit + prefex, value);
	}

	public bool OptionPushAnswerNext
	{
		get
		{
			return (GameSaveManager.LoadInt("optionPushAnswerNext", 0) != 1) ? false : true;
		}
		set
		{
			GameSaveManager.SaveInt("optionPushAnswerNext", (!value) ? 0 : 1);
		}
	}

	public UserArenaStatusModel UserArenaStatus
	{
		get
		{
			return this.userArenaStatus;
		}
	}

	public UserNendVideoAdModel UserVideoAd
	{
		get
		{
			return this.userVideoAd;
		}
	}

	public bool IsNewUser
	{
		get
		{
			return this.m_isNewUser;
		}
		set
		{
			this.m_isNewUser = value;
		}
	}

	public string PayUrl
	{
		get
		{
			return this.m_strPayUrl;
		}
		set
		{
			this.m_strPayUrl = value;
		}
	}

	public string LoginToken
	{
		get
		{
			// A null or empty token comes back as an empty string, never null.
			return (!CustomString.IsNullOrEmpty(this.m_loginToken)) ? this.m_loginToken : string.Empty;
		}
		set
		{
			this.m_loginToken = value;
		}
	}

	public void SetSaveDataTable(string key, object obj)
	{
		CustomDictionary.AddOrReplase<string, object>(this.saveDataTable, key, obj);
	}

	public void SetSaveDataTable<T>(string key, T obj)
	{
		this.SetSaveDataTable(key, (object)obj);
	}

	public object GetSaveDataTable(string key)
	{
		object result = null;
		this.saveDataTable.TryGetValue(key, out result);
		return result;
	}

	/// <summary>
	/// Returns defVal when the key is missing or holds null. Otherwise it casts the stored object
	/// to T, so the stored value must be a T (a boxed value type unboxes only to its own type).
	/// </summary>
	public T GetSaveDataTable<T>(string key, T defVal = default(T))
	{
		object saveDataTable = this.GetSaveDataTable(key);
		if (saveDataTable != null)
		{
			return (T)((object)saveDataTable);
		}
		return defVal;
	}

	public int GetSaveDataTableToInt(string key)
	{
		object saveDataTable = this.GetSaveDataTable(key);
		if (saveDataTable != null)
		{
			// Unboxing cast, so the stored object must be a boxed int; a missing key gives 0.
			return (int)saveDataTable;
		}
		return 0;
	}
}
