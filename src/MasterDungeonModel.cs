/*
 * Wraps one dungeon master record parsed from JSON and derives gameplay values from it: AP cost
 * after campaign discounts, whether items or helpers are allowed, boss elements parsed from the
 * description, unlock state and per-user results. Related master data (world, prerequisite
 * dungeon, option record and quest) is fetched from the model singletons on first access and
 * cached in fields. User dungeon data is looked up again on every access, so the clear and score
 * properties follow the user's current state. Rate lists are parsed from comma-separated strings
 * once and then cached.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// ダンジョンマスタ
/// </summary>
public class MasterDungeonModel : BaseModel, IQuizQuestionData
{
	#region Private変数

	private int     _id;                    // ID
	private string  _name;                  // 名称
	private int     _masterWorldId;         // マスタ世界ID
	private int     _conditionId;           // 開放条件ID
	private string  _detail;                // 説明文
	private short   _continueMode;          // 続け方モード
	private ushort  _itemMode;              // アイテム使用モード
	private ushort  _apNum;                 // AP消費数
	private ushort  _helperMode;            // 救援モード
	private ushort  _anserTime;				// (回答者用)一問完答までの制限時間（秒
	private ushort  _anserSkillTime;		// (回答者用)武器スキル発動が可能になる制限時間 
	private bool 	_isScore;				// スコアが記録送信対象かどうか
	private string  _elementRateData;		// 属性値割合データ
	private string  _panelSkillRateData;	// パネルスキル割合データ
	private int _safeWrongCount;			// 消えるまで不正解になれる回数
	private MasterWorldModel _masterWorld;
	private MasterDungeonModel _masterDungeonCondition;
	private MasterDungeonOptionModel _masterDungeonOption;
	private List<int> elementRateList;
	private List<int> panelSkillRateList;
	private MasterQuestModel _masterQuest;
	#endregion Private変数

	#region コンストラクタ
	public MasterDungeonModel(object jsonString)
	{
		SetData(jsonString);
	}
	public MasterDungeonModel ()
	{
	}

	/// <summary>
	/// データのセット
	/// </summary>
	public override void SetData(object jsonString)
	{
		JsonObject json = new JsonObject(jsonString);

		_id              = json.GetInt("id");
		_name            = json.GetString("name");
		_masterWorldId   = json.GetInt("master_world_id");
		_conditionId     = json.GetInt("condition_id");
		_detail          = json.GetString("detail");
		_continueMode    = (short)json.GetInt("continue_mode");
		// In the default unchecked context, these casts narrow values outside the ushort or short
		// range by wrapping rather than failing.
		_itemMode        = (ushort)json.GetInt("item_mode");
		_apNum           = (ushort)json.GetInt("ap");
		_helperMode      = (ushort)json.GetInt("helper_mode");
		_anserTime       = (ushort)json.GetInt("anser_time");
		_anserSkillTime  = (ushort)json.GetInt("anser_skill_time");
		_elementRateData = json.GetString ("element_rate_data");
		_panelSkillRateData = json.GetString ("panel_skill_rate_data");
		_safeWrongCount    = json.GetInt ("safe_wrong_count");
		// Any positive is_score counts as true; zero or a negative value is false.
		_isScore         = json.GetInt("is_score") > 0;
	}

	#endregion コンストラクタ

	#region プロパティ

	public override int id { get { return _id; } }

	public string name { get { return _name; } }

	public int masterWorldId { get { return _masterWorldId; } }
	
	public int conditionId { get { return _conditionId; } }
	
	public string detail { get { return _detail; } }
	
	public short continueMode { get { return _continueMode; } }

	ushort itemMode { get { return _itemMode; } }

	ushort apNum { get { return _apNum; } }

	ushort helperMode { get { return _helperMode; } }
	
	public float anserTime { get { return _anserTime; } }

	public float anserSkillTime { get { return _anserSkillTime; } }

	public int safeWrongCount { get { return _safeWrongCount; } }

	public bool isScore { get { return _isScore; } }

	/// <summary>
	/// 消費アイテム数
	/// 1 or 3
	/// </summary>
	/// <value>The count of the item.</value>
	public int itemCount { get { return itemMode; } }

	/// <summary>
	/// 背景
	/// </summary>
	/// <value>The bg.</value>
	int bg { get { return MasterQuest.bg; } }

	/// <summary>
	/// BGM
	/// </summary>
	/// <value>The BGM.</value>
	int bgm { get { return MasterQuest.bgm; } }

	public string detailText {
		get {
			// Strips every match of the localized REGEX_BOSS pattern, the same pattern that
			// BossElement reads the elements from.
			return Regex.Replace (detail, Localization.Get ("REGEX_BOSS", true), string.Empty);
		}
	}

	/// <summary>
	/// 救援が使用可能かどうか
	/// </summary>
	/// <value><c>true</c> if this instance is enable helper the specified useCount; otherwise, <c>false</c>.</value>
	public bool IsEnableHelper {
		get {
			// A world of type 3 disables helpers whatever helperMode says; a missing world does
			// not.
			if (MasterWorld != null && MasterWorld.IsType (3)) {
				return false;
			}
			return helperMode > 0;
		}
	}

	/// <summary>
	/// AP消費数の計算
	/// </summary>
	/// <param name="apRate">Ap rate.</param>
	public int ApNumCalc(int apRate)
	{
		// apRate is a discount percentage: the cost is scaled by (100 - apRate)% and rounded up.
		// For apNum 10 and apRate 25, 10 * 0.75 = 7.5 gives 8. An apRate of 100 or more gives 0. A
		// negative apRate raises the cost, so -50 gives 15.
		apRate = 100 - apRate;
		if (apRate < 0) {
			apRate = 0;
		}

		int apNum1 = apNum;
		apNum1 = Mathf.CeilToInt(apNum1 * (apRate * 0.01f));
		
		return apNum1;
	}

	/// <summary>
	/// AP消費数の計算
	/// </summary>
	public int ApNumCalc()
	{
		// Uses the open ApRate campaign value for this dungeon's world as the discount.
		var openCampaignValue = InfoCampaignMultiModels.Instance.GetOpenCampaignValue (InfoCampaignMultiType.ApRate, MasterWorld);

		return ApNumCalc (openCampaignValue);	
	}

	/// <summary>
	/// ダンジョン中のアイテム使用可能、不可能
	/// </summary>
	public bool IsEnableUsedItem {
		get {
			return itemMode > 0;
		}
	}

	/// <summary>
	/// バトル回数
	/// </summary>
	public int BattleCount {
		get {
			if (MasterQuest != null) {
				return MasterQuest.battleCount;
			}
			return 0;
		}
	}

	/// <summary>
	/// ボスの属性を取得
	/// </summary>
	/// <returns>ボスの属性</returns>
	public string[] BossElement ()
	{
		Regex regex = new Regex (Localization.Get ("REGEX_BOSS", true));
		MatchCollection m = regex.Matches(detail);
		// Only the first match is used; its first capture group is split on commas and periods
		// into element names. Null means the pattern did not match or has no capture group.
		if (m.Count > 0 && m [0].Groups.Count > 1) {
			return m [0].Groups [1].Value.Split (new char[] { ',', '.' });
		}
		return null;
	}
	/// <summary>
	/// 背景アトラスキー
	/// </summary>
	/// <value>The bg atlas key.</value>
	public INGUIAtlas BgAtlas {
		get {
			return GameCore.instance.CreateUIAtlas (BgAtlasName, false);
		}
	}

	public string BgAtlasName {
		get {
			return GameUIDefine.BgAtlasKey (bg);
		}
	}
	/// <summary>
	/// この条件を解放可能なワールドのモデル
	/// </summary>
	/// <value>The master world.</value>
	public MasterWorldModel MasterWorld {
		get {
			// A lookup that finds nothing leaves the field null, so it is retried on the next
			// access.
			if (_masterWorld == null) {
				_masterWorld = MasterWorldModels.Instance.FindId (masterWorldId);
			}
			
			return _masterWorld;
		}
	}

	/// <summary>
	/// このダンジョンを開放される条件のダンジョン
	/// </summary>
	/// <value>The master dungeon condition.</value>
	public MasterDungeonModel MasterDungeonCondition {
		get {
			// For condition type 8, conditionId names an item (see MasterItem) rather than a
			// dungeon, so there is no prerequisite dungeon.
			if (MasterWorld.conditionType == 8) {
				return null;
			}
			
			if (_masterDungeonCondition == null) {
				_masterDungeonCondition = MasterDungeonModels.Instance.FindId (conditionId);	
			}
			return _masterDungeonCondition;
		}
	}

	public UserDungeonModel UserDungeon {
		get {
			return UserDungeonModels.Instance.FindDungeonId (id);
		}
	}

	public bool IsOpen {
		get {
			// The checks run in this order: no condition id (below 1) opens the dungeon, a missing
			// world closes it, an item-type condition opens it, and otherwise it opens once the
			// prerequisite dungeon is cleared. A missing prerequisite keeps it closed.
			if (conditionId < 1) {
				return true;
			}
			
			if (MasterWorld == null) {
				return false;
			}
			
			// アイテム取得で解放
			if (MasterWorld.conditionType == 8) {

				return true;
			}

			MasterDungeonModel md = MasterDungeonCondition;
			if (md == null) {
				return false;
			}
			
			return md.IsClear;
		}
	}

	/// <summary>
	/// ダンジョン条件アイテム
	/// </summary>
	/// <value>The master item.</value>
	public MasterItemModel MasterItem {
		get {
			if (MasterWorld == null) {
				return null;
			}
			
			if (MasterWorld.conditionType == 8) {
				// Only condition type 8 links to an item; every other case yields null.
				return MasterItemModel.FindId (conditionId);
			}

			return null;
		}
	}
	
	/// <summary>
	/// ユーザーのダンジョン情報がクリア済みか
	/// </summary>
	public bool IsClear {
		get {
			// UserDungeon is looked up afresh each time. Across these four properties, a missing
			// user record counts as not cleared, not cleared with S, new, and a score of 0.
			UserDungeonModel userDungeon = UserDungeon;

			return userDungeon != null ? userDungeon.IsClear : false;
		}
	}

	/// <summary>
	/// ユーザーのダンジョン情報がノーダメージ済みか
	/// </summary>
	public bool IsClearS {
		get {
			UserDungeonModel userDungeon = UserDungeon;
			
			return userDungeon != null ? userDungeon.IsClearS : false;
		}
	}
	
	/// <summary>
	/// ユーザーのダンジョン情報が無い場合 NEW表示
	/// </summary>
	public bool IsNew {
		get {
			UserDungeonModel userDungeon = UserDungeon;
			
			return userDungeon == null;
		}
	}

	/// <summary>
	/// ハイスコア
	/// </summary>
	public int Score {
		get {
			UserDungeonModel userDungeon = UserDungeon;

			return userDungeon != null ? userDungeon.score : 0;
		}
	}
	
	/// <summary>
	/// ダンジョン連携用のマスタ情報
	/// </summary>
	public MasterDungeonOptionModel MasterDungeonOption {
		get {
			if (_masterDungeonOption == null) {
				// ダンジョンIDからデータをまとめて保持する
				_masterDungeonOption = MasterDungeonOptionModels.Instance.Find (x => x.masterDungeonId == id);
			}
			
			return _masterDungeonOption;
		}
	}
	
	/// <summary>
	/// 開放されているクエストを取得
	/// </summary>
	public List<MasterQuestModel> GetOpenQuest ()
	{
		// section
		int section = 1;
		// 目次配列
		List<MasterQuestModel> masterQuestList = new List<MasterQuestModel> ();
		MasterQuestModel mq = null;
		// Collects the quests for sections 1, 2, 3 and onward, stopping at the first missing
		// section; with sections 1, 2 and 4 defined, only 1 and 2 are returned. The result is
		// never null but may be empty.
		while ((mq = MasterQuestModels.Instance.Find (x => x.masterDungeonId == id && x.section == section)) != null) {
			masterQuestList.Add (mq);
			section++;
		}
		return masterQuestList;
	}
	
	/// <summary>
	/// 最終ボス
	/// </summary>
	MasterQuestModel GetLastQuest ()
	{
		List<MasterQuestModel> masterQuesList = GetOpenQuest ();
		if (masterQuesList == null || masterQuesList.IsEmpty ()) {
			return null;
		}
		// The last quest is the one in the highest consecutive section.
		return masterQuesList.GetLast ();
	}
	
	/// <summary>
	/// 最終ボス
	/// </summary>
	public MasterEnemyModel GetLastQuestBoss ()
	{
		MasterQuestModel mq = GetLastQuest ();
        if (mq != null) {
			return MasterEnemyModels.Instance.FindId (mq.masterEnemyId);
		}
		return null;
	}

	/// <summary>
	/// 疑問符画像を出す必要があるかどうか
	/// </summary>
	/// <returns><c>true</c> 疑問マークを表示する。 <c>false</c> 表示しない。</returns>
	public bool IsLastShowWarnig ()
	{
		MasterEnemyModel me = GetLastQuestBoss ();
		// True whenever the last quest's enemy is found in the enemy master.
		return me != null;
	}

	/// <summary>
	/// ストーリーかどうか
	/// </summary>
	public bool IsStory()
	{
		// Dungeons report no story, and ScenarioURL likewise returns an empty string.
		return false;
	}

	/// <summary>
	/// シナリオのURLを取得（デバッグ用）
	/// </summary>
	public string ScenarioURL()
	{
		return string.Empty;
	}

	public List<int> ElementRateData ()
	{
		// Parsed once per instance: the list is built on the first call, the raw string is then
		// cleared, and later calls return the same list object, so changes callers make to it
		// persist.
		if (this.elementRateList == null)
		{
			this.elementRateList = new List<int> ();
			if (string.IsNullOrEmpty (this._elementRateData))
			{
				// With no data, each of the five entries defaults to 100.
				this.elementRateList.Add (100);
				this.elementRateList.Add (100);
				this.elementRateList.Add (100);
				this.elementRateList.Add (100);
				this.elementRateList.Add (100);
			}
			else
			{
				var dataList = this._elementRateData.Split (',');
				var rateData = 100;
				foreach (var data in dataList)
				{
					rateData = 100;
					// int.TryParse sets rateData to 0 on failure, so an unparseable entry becomes
					// 0, not 100; "80,120,x" yields 80, 120, 0. The list length follows the number
					// of comma-separated entries, not a fixed five.
					int.TryParse (data, out rateData);
					this.elementRateList.Add (rateData);
				}
				this._elementRateData = string.Empty;
			}
		}
		return this.elementRateList;
	}

	public List<int> PanelSkillRateData ()
	{
		if (this.panelSkillRateList == null)
		{
			this.panelSkillRateList = new List<int> ();
			if (string.IsNullOrEmpty (this._panelSkillRateData))
			{
				// Same parsing as ElementRateData, except the default list starts with 0 followed
				// by four 100s.
				this.panelSkillRateList.Add (0);
				this.panelSkillRateList.Add (100);
				this.panelSkillRateList.Add (100);
				this.panelSkillRateList.Add (100);
				this.panelSkillRateList.Add (100);
			}
			else
			{
				var dataList = this._panelSkillRateData.Split (',');
				var rateData = 100;
				foreach (var data in dataList)
				{
					rateData = 100;
					int.TryParse (data, out rateData);
					this.panelSkillRateList.Add (rateData);
				}
				this._panelSkillRateData = string.Empty;
			}
		}
		return this.panelSkillRateList;
	}

	/// <summary>
	/// Ry報酬データを取得するプロパティ
	/// </summary>
	public GameRewardModel SClearGameReward {
		get {
			// All three reward properties read from the cached MasterDungeonOption record for this
			// dungeon.
			return MasterDungeonOption.sClearGameReward;
		}
	}

	/// <summary>
	/// Ry報酬データを取得するプロパティ
	/// </summary>
	public GameRewardModel FirstClearGameReward {
		get {
			return MasterDungeonOption.firstClearGameReward;
		}
	}

	/// <summary>
	/// Ry報酬データを取得するプロパティ
	/// </summary>
	public List<GameRewardModel> TreasureGameRewards {
		get {
			return MasterDungeonOption.treasureGameRewards;
		}
	}

	public MasterQuestModel MasterQuest {
		get {
			if (_masterQuest == null) {
				// Matches any quest of this dungeon regardless of section; bg, bgm and BattleCount
				// read from it.
				_masterQuest = MasterQuestModels.Instance.Find (x => x.masterDungeonId == id);
			}
			return _masterQuest;
		}
	}
	#endregion プロパティ
}
