/*
 * Holds one process-wide record of the last request that may need retrying: a status value from
 * the enum and a payload object carrying that request's arguments. Callers set both static fields
 * and read them back later; Reset returns them to None and a fresh empty payload. Each payload
 * class only stores what its constructor receives. None of the shown payloads overrides IsClose,
 * so it returns false for all of them.
 */
using System.Collections.Generic;

/// <summary>
/// ゲームリトライ。
/// </summary>
public class GameRetry {
	/// <summary>
	/// リトライステータス。
	/// </summary>
	public enum RetryStatus {
		/// <summary>
		/// Members take implicit values counting up from None = 0, so inserting one in the middle
		/// of the list shifts the number of every later member.
		/// </summary>
		None,

		ArenaBegin,
		ArenaEnd,
		CoinDataLoad,
		CoinExecutePaymentPhase,
		CoinShopDataLoad,
		ComposeExecute,
		LimitBreak,
		DungeonEnd,
		EvolutionExecute,
		ItemUserForUser,
		OrganizeParty,
		TownCompose,
		TutorialNext,
		UnitSell,
		WorldHelper,
		WorldExecute,
		QuizBattleExecute,
		QuizBattleResult,
		QuizBattleReserveRevive,
		QuizBattleRevive,
		WatchAdVideo,

		//Co-op
		BattleCoopBattleEnd,
		BattleCoopResult,
		CoopSearchRoom,
		CoopAfterResult,
		CoopSendHelp,
		CoopExecute,
		CoopExecuteJoin,
		CoopExecuteRetry,  //retry
		CoopRecoveryCp,

        //payment
        ShopGetOrder,
	}

	/// <summary>
	/// 直前のリトライステータス。
	/// </summary>
	public static RetryStatus retryStatus = RetryStatus.None;
	/// <summary>
	/// リトライデータ。
	/// </summary>
	public static RetryData retryData = new DefaultRetryData();

	/// <summary>
	/// リトライデータ。
	/// </summary>
	public abstract class RetryData 
    {
		protected RetryData() { }
		/// <summary>
		/// 区切りとなるシーン判定に使う用。
		/// </summary>
		public virtual bool IsClose() {
			// Base answer for any payload that does not override this; a subclass must override it
			// to report true.
			return false;
		}
	}
	/// <summary>
	/// デフォルトリトライデータ。
	/// </summary>
	public class DefaultRetryData : RetryData { }
	/// <summary>
	/// QuizBattleExecuteリトライデータ。
	/// </summary>
	public class QuizBattleExecuteRetryData : RetryData {
		/// <summary>
		/// Keeps the same quest model reference it was given, so later changes to that model show
		/// through here.
		/// </summary>
		public MasterQuestModel MasterQuest { get; set; }
		public QuizBattleExecuteRetryData(MasterQuestModel mq) 
        {
			this.MasterQuest = mq;
		}
	}
	/// <summary>
	/// QuizBattleResultリトライデータ。
	/// </summary>
	public class QuizBattleResultRetryData : RetryData {
		public int ResultType { get; set; }
		public QuizBattleResultRetryData(int type) {
			this.ResultType = type;
		}
	}
	/// <summary>
	/// ワールド(ギルドバトル)ヘルパーリトライデータ。
	/// </summary>
	public class WorldHelpwerRetryData : RetryData {
		public MasterDungeonModel MasterDungeon { get; set; }
		public WorldHelpwerRetryData(MasterDungeonModel masterDungeon) {
			this.MasterDungeon = masterDungeon;
		}
	}
	/// <summary>
	/// 装備実行リトライデータ。
	/// </summary>
	public class EquipExecuteRetryData : RetryData {
		public UserUnitModel UserUnit { get; set; }
		/// <summary>
		/// Stores the array reference, not a copy; changing the caller's array after construction
		/// changes what is read back from Equips.
		/// </summary>
		public int[] Equips { get; set; }
		public EquipExecuteRetryData(UserUnitModel userUnit, int[] equips) {
			this.UserUnit = userUnit;
			this.Equips = equips;
		}
	}
	/// <summary>
	/// クエスト実行リトライデータ。
	/// </summary>
	public class BattleExecuteRetryData : RetryData {
		public MasterQuestModel MasterQuest { get; set; }
		public BattleExecuteRetryData(MasterQuestModel masterQuest) {
			this.MasterQuest = masterQuest;
		}
	}
	/// <summary>
	/// 種別リトライデータ。
	/// </summary>
	public class TypeRetryData : RetryData {
		public int Type { get; set; }
		public TypeRetryData(int type) {
			this.Type = type;
		}
	}
	/// <summary>
	/// ユニット(リミットブレイク)リトライデータ。
	/// </summary>
	public class UnitLimitBreakRetryData : RetryData {
		public UserUnitModel UserUnit { get; set; }
		/// <summary>
		/// Same list instance as the caller's: items added or removed later by the caller appear
		/// here too.
		/// </summary>
		public List<int> SelectMaterialList { get; set; }
		public UnitLimitBreakRetryData(UserUnitModel unit, List<int> list) {
			this.UserUnit = unit;
			this.SelectMaterialList = list;
		}
	}
	/// <summary>
	/// アリーナ・エントリーリトライデータ。
	/// </summary>
	public class ArenaBeginRetryData : RetryData {
		public MasterArenaRankModel MasterArenaRank { get; set; }
		public UserPartyModel UserParty { get; set; }
		public ArenaBeginRetryData(MasterArenaRankModel arenaRank, UserPartyModel userParty) {
			this.MasterArenaRank = arenaRank;
			this.UserParty = userParty;
		}
	}
	/// <summary>
	/// ユニット売却リトライデータ。
	/// </summary>
	public class UnitSellRetryData : RetryData {
		/// <summary>
		/// Kept as the caller's own list; an empty or null list is stored as is, with no check.
		/// </summary>
		public List<int> SellIdList { get; set; }
		public UnitSellRetryData(List<int> sellIdList) {
			this.SellIdList = sellIdList;
		}
	}
	/// <summary>
	/// タウン合成リトライデータ。
	/// </summary>
	public class TownComposeRetryData : RetryData {
		public MasterComposeItemModel MasterComposeItem { get; set; }
		/// <summary>
		/// Stored unchecked, so zero or negative counts pass through to whoever reads them.
		/// </summary>
		public int Count { get; set; }
		public TownComposeRetryData(MasterComposeItemModel masterComposeItem, int count) {
			this.MasterComposeItem = masterComposeItem;
			this.Count = count;
		}
	}
	/// <summary>
	/// コイン獲得リトライデータ。
	/// </summary>
	public class ExecutePaymentRetryData : RetryData {
		public int Type { get; set; }
		public int Id { get; set; }
		public ExecutePaymentRetryData(int type, int id) {
			this.Type = type;
			this.Id = id;
		}
	}
	/// <summary>
	/// 文字リトライデータ。
	/// </summary>
	public class StringRetryData : RetryData {
		public string Text { get; set; }
		public StringRetryData(string text) {
			this.Text = text;
		}
	}
	/// <summary>
	/// 値リトライデータ。
	/// </summary>
	public class ValuesRetryData : RetryData 
	{
		public int Value1 { get; set; }
		public int Value2 { get; set; }
		public ValuesRetryData(int v1, int v2) 
		{
			this.Value1 = v1;
			this.Value2 = v2;
		}
	}
	/// <summary>
	/// 協力バトルリトライデータ。
	/// </summary>
	public class CoopExecuteRetryData : RetryData {
		public CoopMasterEventModel Coop { get; set; }
		/// <summary>
		/// Kept as given, with no range check against any party count.
		/// </summary>
		public int PartyNumber { get; set; }
		public CoopExecuteRetryData(CoopMasterEventModel coop, int partyNumber) {
			this.Coop = coop;
			this.PartyNumber = partyNumber;
		}
	}

	/// <summary>
	/// 協力バトル招待リトライデータ。
	/// </summary>
	public class CoopExecuteJoinRetryData : RetryData {
		public CoopHelpModel CoopHelp { get; set; }
		public int PartyNumber { get; set; }
		public CoopExecuteJoinRetryData(CoopHelpModel help, int partyNumber) {
			this.CoopHelp = help;
			this.PartyNumber = partyNumber;
		}
	}

	/// <summary>
	/// 協力バトルリトライ画面リトライデータ。
	/// </summary>
	public class CoopExecuteRetryRetryData : RetryData {
		public CoopHistoryModel CoopHistory { get; set; }
		public int PartyNumber { get; set; }
		public CoopExecuteRetryRetryData(CoopHistoryModel history, int partyNumber) {
			this.CoopHistory = history;
			this.PartyNumber = partyNumber;
		}
	}

	/// <summary>
	/// 協力バトル戦後リトライトライデータ。
	/// </summary>
	public class CoopAfterResultRetryData : RetryData {
		public CoopHistoryModel CoopHistory { get; set; }
		public CoopAfterResultRetryData(CoopHistoryModel history) {
			this.CoopHistory = history;
		}
	}
    
	/// <summary>
	/// パーティ編成データ。
	/// </summary>
	public class PartyOrganizeRetryData : RetryData {
		public int Type { get; set; }
		public int Number { get; set; }
		/// <summary>
		/// The equip and unit selections are held as JSON strings rather than objects. Since
		/// strings are immutable, they are snapshots taken at construction, and null stays null.
		/// </summary>
		public string EquipJsonText { get; set; }
		public string UnitJsonText { get; set; }
		public PartyOrganizeRetryData(int type, int number, string equipJson, string unitJson) {
			this.Type = type;
			this.Number = number;
			this.EquipJsonText = equipJson;
			this.UnitJsonText = unitJson;
		}
	}
	/// <summary>
	/// ダンジョン実行データ
	/// </summary>
	public class ExecuteDungeonRetryData : RetryData {
		public int Type { get; set; }
		/// <summary>
		/// The dungeon is kept by ID here, unlike WorldHelpwerRetryData, which holds the
		/// MasterDungeonModel itself.
		/// </summary>
		public int MasterDungeonId { get; set; }
		public ExecuteDungeonRetryData(int type, int masterDungeonId) {
			this.Type = type;
			this.MasterDungeonId = masterDungeonId;
		}
	}

	/// <summary>
	/// リトライ情報をリセットする。
	/// </summary>
	public static void Reset() {
		// Both fields are cleared together so a status is not left paired with an earlier payload;
		// a new DefaultRetryData is created rather than reusing the old one.
		retryStatus = RetryStatus.None;
		retryData = new DefaultRetryData();
	}
}
