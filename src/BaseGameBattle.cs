/*
 * Keeps the state of one battle in static members. Integer and flag values live in dataFlg, keyed
 * by DataFlgKey, and strings live in textData, keyed by TextDataKey. Typed properties read these
 * with a default when a key is missing. Reset clears both stores and the unit and item managers,
 * then writes starting values. An Init method then puts a mode-specific initializer in
 * baseGameBattleInit, and later calls such as GenerateEnemyUnits or IsErrorLoad go to whichever
 * initializer was set last. Win, lose and clear checks combine unit-manager queries with the phase
 * and turn counters.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so the whole program sees a single battle state, and a new battle must
/// call Reset to start from its defaults.
/// </summary>
public class BaseGameBattle{
	#region Variable

	/// <summary> セーブファイルのパス </summary>
	protected static readonly string saveFilePath = "battle.txt3";
	/// <summary> base64 化してWWW.EscapeURL した保存パス </summary>
	public static string _savePath2 = null;
	//データフラグ
	public static GameBattleUnitManager UnitManager = new GameBattleUnitManager();
	/// <summary>
	/// Backing store for every int and bool property. A missing key reads as -1 unless the property
	/// gives its own default, such as 0 for score, turnKillNum and the bool flags. Reset replaces
	/// this instance, so a reference taken before Reset still holds the old values.
	/// </summary>
	public static Dictionary<int, int> dataFlg = new Dictionary<int, int>();
	/// <summary>
	/// String counterpart of dataFlg; GetText returns an empty string for a key that was never set.
	/// </summary>
	protected static Dictionary<int, string> textData = new Dictionary<int, string>();
	/// <summary>
	/// Cache behind GetBattleItem; it is cleared by Reset along with UnitManager.
	/// </summary>
	public static GameBattleItemManager ItemManger = new GameBattleItemManager();
	/// <summary> 初期化処理 </summary>
	protected static BaseGameBattleInit baseGameBattleInit = new BaseGameBattleInit();
	/// <summary>
	/// user.UserDungeonAction.partyNumber & UserModel.myUser.UserArenaStatus.UserPartyNumber & user.CoopUserAction.partyNumber
	/// </summary>
	protected static int partyNumber{ get { return isRankBattleMode ? UserModel.myUser.UserArenaStatus.UserPartyNumber : (isCoopBattle ? UserModel.myUser.CoopUserAction.partyNumber : UserModel.myUser.UserDungeonAction.partyNumber); } }
	/// <summary>
	/// Looked up again on each access through partyNumber. That picks the arena party when
	/// isRankBattleMode is true, else the coop party when isCoopBattle is true, else the dungeon
	/// party, so a change to battleMode or to the user's arena or coop status changes which party
	/// comes back.
	/// </summary>
	public static UserPartyModel userParty{ get{ return UserPartyModels.Instance.GetByNumber(partyNumber); } }
	/// <summary> セーブディレクトリ </summary>
	protected static string saveDirectory{ get{ return GameDefine.SavePath; } }
	/// <summary> セーブファイルのフルパス base64 化してWWW.EscapeURL した保存パス </summary>
	public static string savePath2 {get{if(_savePath2 == null)_savePath2 = "other/" + UnityEngine.WWW.EscapeURL(CustomString.EncryptString(saveFilePath)); return _savePath2;}}
	/// <summary> セーブファイルのフルパス 初期化時セーブ base64 化してWWW.EscapeURL した保存パス </summary>
	public static string savePathPre {get{return "other/" + UnityEngine.WWW.EscapeURL(CustomString.EncryptString("battle.txt2")); }}
	/// <summary> ターン</summary>
	public static int turn { get{return GetDataFlg((int)DataFlgKey.Turn);} set{SetDataFlg((int)DataFlgKey.Turn, value);} }
	/// <summary> 継続数 -1がクリア</summary>
	public static int _continueCount { get{return GetDataFlg((int)DataFlgKey.ContinueCount, 0);} set{SetDataFlg((int)DataFlgKey.ContinueCount, value);} }
	/// <summary> プレイヤー側の与えたダメージ</summary>
	public static int totalDamage { get{return GetDataFlg((int)DataFlgKey.TotalDamage);} set{SetDataFlg((int)DataFlgKey.TotalDamage, value);} }
	/// <summary> プレイヤー側の1回の攻撃の最大ダメージ</summary>
	public static int maxDamage { get{return GetDataFlg((int)DataFlgKey.MaxDamage);} set{SetDataFlg((int)DataFlgKey.MaxDamage, value);} }
	/// <summary> 敵側の与えたダメージ</summary>
	public static int totalEnemyDamage { get{return GetDataFlg((int)DataFlgKey.TotalEnemyDamage);} set{SetDataFlg((int)DataFlgKey.TotalEnemyDamage, value);} }
	/// <summary> 敵側の1回の攻撃の最大ダメージ</summary>
	public static int maxEnemyDamage { get{return GetDataFlg((int)DataFlgKey.MaxEnemyDamage);} set{SetDataFlg((int)DataFlgKey.MaxEnemyDamage, value);} }
	/// <summary> 現在のフェイズ数</summary>
	public static int phase { get{return GetDataFlg((int)DataFlgKey.Phase);} set{SetDataFlg((int)DataFlgKey.Phase, value);} }
	/// <summary> 目標フェイズ数</summary>
	public static int phaseMax { get{return GetDataFlg((int)DataFlgKey.PhaseMax);} set{SetDataFlg((int)DataFlgKey.PhaseMax, value);} }
	/// <summary> プレイヤー側の敵による死亡数</summary>
	public static int playerDeadCount { get{return GetDataFlg((int)DataFlgKey.PlayerDeadCount);} set{SetDataFlg((int)DataFlgKey.PlayerDeadCount, value);} }
	/// <summary> 目標ターン</summary>
	public static int turnMax { get{return GetDataFlg((int)DataFlgKey.TurnMax);} set{SetDataFlg((int)DataFlgKey.TurnMax, value);} }
	/// <summary> bgm通常ステージ</summary>
	public static int bgm { get{return GetDataFlg((int)DataFlgKey.Bgm);} set{SetDataFlg((int)DataFlgKey.Bgm, value);} }
	/// <summary> bgmボスステージ</summary>
	public static int bossBgm { get{return GetDataFlg((int)DataFlgKey.BossBgm);} set{SetDataFlg((int)DataFlgKey.BossBgm, value);} }

	/// <summary> 戦闘モード</summary>
	public static int battleMode { get{return GetDataFlg((int)DataFlgKey.BattleMode);} set{SetDataFlg((int)DataFlgKey.BattleMode, value);} }
	/// <summary> スコア</summary>
	public static int score { get{return GetDataFlg((int)DataFlgKey.Score, 0);} set{SetDataFlg((int)DataFlgKey.Score, value);} }
	/// <summary>
	/// 総ターン数（ビックリマークとか過ぎても加算され続ける
	/// </summary>
	public static int totalTurn { get{return GetDataFlg((int)DataFlgKey.TotalTurn, -1);} set{SetDataFlg((int)DataFlgKey.TotalTurn, value);} }
	/// <summary>
	/// 現ターン撃破数
	/// </summary>
	public static int turnKillNum { get{return GetDataFlg((int)DataFlgKey.TurnKillNum, 0);} set{SetDataFlg((int)DataFlgKey.TurnKillNum, value);} }
	/// <summary> チェック用ユーザID 異なっていた場合はロードモードを強制変更</summary>
	public static int userId { get{ return GetDataFlg((int)DataFlgKey.UserId, -1); } set{ SetDataFlg((int)DataFlgKey.UserId, value); } }
	/// <summary> ラスト警告演出が表示されたか</summary>
	public static bool isLastShowWarning { get{ return GetDataFlg((int)DataFlgKey.IsLastShowWarning, 0) > 0; } set{ SetDataFlg((int)DataFlgKey.IsLastShowWarning, value ? 1 : 0); } }
	/// <summary> 復習問題が取得出来たか</summary>
	public static bool isGetReviewQuestion { get{ return GetDataFlg((int)DataFlgKey.IsGetReviewQuestion, 0) > 0; } set{ SetDataFlg((int)DataFlgKey.IsGetReviewQuestion, value ? 1 : 0); } }

	/// <summary> ドロップの種類 (BattleDropAction.type) </summary>
	public enum DropType
	{
		/// <summary>
		/// Values start at 1, matching the drop type number named in the summary above.
		/// </summary>
		Item = 1,
		Unit = 2,
		Gold = 3,
		/// <summary> 撃破したユニット </summary>
		KoUnit = 4,
	}

	/// <summary> ドロップ演出のトゥイーングループ (UITweener.tweenGroup) </summary>
	public enum DropUI
	{
		/// <summary>
		/// Values start at 1 and name tween groups, matching UITweener.tweenGroup as the summary
		/// above states.
		/// </summary>
		Bayon = 1,
		Move = 2,
		EndDrop = 3,
	}

	#endregion Variable

	#region DataValue
	/// <summary> データフラグ set</summary>
	protected static void SetDataFlg(int key, int value){ dataFlg[key] = value; }
	/// <summary> データフラグ取得	</summary>
	protected static int GetDataFlg(int key){ return GetDataFlg(key, -1); }
	/// <summary> データフラグ取得	</summary>
	protected static int GetDataFlg(int key, int defVal){
		// TryGetValue tells an absent key apart from a stored 0. Before Reset, for example, score
		// reads 0 through its own default, but turn reads -1.
		int val = 0;
		if(dataFlg.TryGetValue(key, out val) == false)
			return defVal;
		// A stored value is returned as it is, even a negative one; defVal applies only to absent
		// keys.
		return val;
	}
	#endregion DataValue

	#region TextValue
	/// <summary> テキストフラグ set</summary>
	protected static void SetText(int key, string value){ textData[key] = value; }
	/// <summary> テキストフラグ取得</summary>
	protected static string GetText(int key){ return textData.ContainsKey(key) ? textData[key] : string.Empty; }
	/// <summary> 背景 prefab root</summary>
	public static string battleBg { get{return GetText((int)TextDataKey.BattleBg);} set{SetText((int)TextDataKey.BattleBg, value);} }
	/// <summary> クイズの出題と回答の取得に使うトークン</summary>
	public static string battleToken{get{return GetText((int)TextDataKey.BattleToken);} set{SetText((int)TextDataKey.BattleToken, value);}}
	/// <summary> 敵の名前</summary>
	public static string enemyDisplayName{get{return GetText((int)TextDataKey.EnemyDisplayName);} set{SetText((int)TextDataKey.EnemyDisplayName, value);}}
	/// <summary> 敵の詳細(サブタイトル)</summary>
	public static string enemyTitleName{get{return GetText((int)TextDataKey.EnemyBattleName);} set{SetText((int)TextDataKey.EnemyBattleName, value);}}
	/// <summary> 戦闘途中のタイミング。途中退席した場合の表記切り替えに使用。</summary>
	public static string nowBattleState{get{return GetText((int)TextDataKey.NowBattleState);} set{SetText((int)TextDataKey.NowBattleState, value);}}

	/// <summary> クエスト進捗 :現在フェイズ/目標フェイズ</summary>
	public static string displayPhase{ get{ return isNormalBattle || isMultiBattle ? (phase > phaseMax ? phaseMax : phase) + "/" + phaseMax : string.Empty; } }
	/// <summary> ボスのフェイズか</summary>
	public static bool isBossPhase{ get{ return phase == phaseMax && isLastShowWarning; } }
	#endregion TextValue

	#region CheckMethod
	/// <summary> 通常ストーリーかどうか </summary>
	public static bool isNormalBattle{ get{ return (battleMode == (int)GameCore.BattleMode.NORMAL || battleMode == (int)GameCore.BattleMode.BOSS); } }
	/// <summary> ランクバトルかどうか </summary>
	public static bool isRankBattle{ get{ return battleMode == (int)GameCore.BattleMode.ARENA || UserModel.myUser.UserArenaStatus.isNowBattle; } }
	/// <summary> 探索任務かどうか</summary>
	public static bool isCoopBattle{ get{ return battleMode == (int)GameCore.BattleMode.COOP_MISSION || UserModel.myUser.IsCoop; } }
	/// <summary> マルチバトルかどうか</summary>
	public static bool isMultiBattle{ get{ return battleMode == (int)GameCore.BattleMode.MULTI; } }
	/// <summary> ランクバトルモードかどうか</summary>
	public static bool isRankBattleMode{ get { return isRankBattle; } }
	#endregion CheckMethod

	#region Init

	/// <summary> クイズデータやパーティメンバー等のリセット </summary>
	public static void Reset(){
		// The managers are reset before the dictionaries are replaced. Between the replacement and
		// the assignments below, every property reads its default.
		UnitManager.Reset();
		ItemManger.Reset();
		// New dictionaries drop every key, including any a caller set that is not written again
		// below.
		dataFlg = new Dictionary<int, int>();
		textData = new Dictionary<int, string>();

		// turn and totalTurn both start at 1; without this, totalTurn would read its -1 default.
		turn = 1;
		totalTurn = 1;
		maxDamage = 0;
		totalDamage = 0;
		maxEnemyDamage = 0;
		totalEnemyDamage = 0;
		// With phase and phaseMax both 0, phase >= phaseMax holds, so CheckClear for a story
		// battle depends only on enemy defeat until these are set.
		phase = 0;
		phaseMax = 0;
		playerDeadCount = 0;
		// A turnMax of 0 makes IsEnableTurnEnd false, so IsTurnEnd returns false whatever turn
		// reaches.
		turnMax = 0;
		battleBg = "bg_1";
		battleToken = string.Empty;
		enemyDisplayName = string.Empty;
		enemyTitleName = string.Empty;
		nowBattleState = string.Empty;
		bgm = (int)GameDefine.BgmId.BATTLE_1;
		bossBgm = (int)GameDefine.BgmId.BOSS;
		// Even after this, isRankBattle and isCoopBattle can still be true, because they also read
		// the user's arena and coop status.
		battleMode = 0;
		score = 0;
		isLastShowWarning = false;
		// Stamps the current user so IsDataOk can later reject progress that belongs to a
		// different user.
		userId = UserModel.myUser.userId;
		turnKillNum = 0;
		// The GameBattle managers are reset after the local state, and the challenge kill count is
		// cleared to match turnKillNum.
		GameBattle.QuestionManager.Reset();
		GameBattle.AnswerManger.Reset();
		GameBattle.SystemManager.Reset();
		// Kept at 0 here to match turnKillNum, which is written a few lines above.
		GameBattle.ChallengeManager.TurnKillNum = 0;
	}
	/// <summary> 初期化タイプ  </summary>
	public enum InitType { Normal, Challenge, Coop, NormalDungeon, Long, Exam, Arena, Max }
	/// <summary> 初期化 </summary>
	public static void InitDungeon(InitType type){ baseGameBattleInit = new BaseGameBattleInit(); baseGameBattleInit.Init(); }
	/// <summary> ランクバトル初期化 </summary>
	public static void InitArena(ArenaBattleNpcUserDataModel npcData, bool first){ baseGameBattleInit = new GameBattleInitArena(npcData, first); baseGameBattleInit.Init(); }
	/// <summary> 探索任務初期化 </summary>
	public static void InitCoop(CoopMasterEventModel coopEvent, bool first){ baseGameBattleInit = new GameBattleInitCoop(coopEvent, first); baseGameBattleInit.Init(); }
	/// <summary> 敵ユニットの作成 </summary>
	public static void GenerateEnemyUnits(){ baseGameBattleInit.GenerateEnemyUnits(); }
	/// <summary> 毎ターン減少ダメージ率のUnitUnit配列の数 </summary>
	public static int GetDamageRateNum(){ return baseGameBattleInit.GetDamageRate(); }
	/// <summary> 敵ステータス増加率 </summary>
	public static float GetEnemyUnitStatusRate(){ return baseGameBattleInit.GetEnemyUnitStatusRate(); }
	/// <summary> ランクバトル時、プレイヤーのパーティランクを元に敵ステータスを変更するかどうか </summary>
	public static bool IsRankBattleEnemyUnitAdjust(){ return baseGameBattleInit.IsRankBattleEnemyUnitAdjust(); }
	/// <summary> クエストの進行状況の途中ロードの整合性チェック </summary>
	public static bool IsErrorLoad(){ return baseGameBattleInit.IsError(); }
	/// <summary> クエストの進行状況の途中ロードの整合性チェック </summary>
	public static bool IsDataOk(InitType type = InitType.Normal){
		// userId reads -1 when the key is absent, so data with no stored id passes. Only a
		// positive id that differs from the logged-in user fails.
		int saveUserId = userId;
        if(saveUserId > 0 && saveUserId != UserModel.myUser.userId)
            return false;

		// Only Arena and Coop also require a matching battleMode. For example, type Coop with
		// battleMode ARENA returns false, while every other type passes once the user check
		// passes.
		if(type == InitType.Arena)
		{
			// Only ARENA is accepted here; any other stored mode, including the 0 that Reset
			// writes, fails the Arena check.
			if(battleMode != (int)GameCore.BattleMode.ARENA)
				return false;
		}
		else if(type == InitType.Coop)
		{
			// Same rule for Coop: only COOP_MISSION passes.
			if(battleMode != (int)GameCore.BattleMode.COOP_MISSION)
				return false;
		}
		
        // Reached when the user check passes and the mode check passes or does not apply.
        return true;
	}
	/// <summary> プレイヤー側のダメージを加算 </summary>
	public static void SetDamage(int damage){ totalDamage += damage; if(maxDamage < damage) maxDamage = damage; }
	/// <summary> 敵側のダメージを加算 </summary>
	public static void SetDamageForEnemy(int damage){ if(damage > 0) totalEnemyDamage += damage; if(maxEnemyDamage < damage) maxEnemyDamage = damage; }

	/// <summary> 健在ユニット </summary>
	public static List<GameBattleUnit> GetUnitByAlive(){ return UnitManager.GetUnitByAlive(); }
	/// <summary> 味方+援軍ユニット </summary>
	public static List<GameBattleUnit> GetUnitByPlayersAndHelper(){ return UnitManager.GetUnitByPlayersAndHelper(); }
	/// <summary> 存命プレイヤーユニット </summary>
	public static List<GameBattleUnit> GetUnitByAlivePlayers(){ return UnitManager.GetUnitByAlivePlayers(); }
	/// <summary> 死亡しているプレイヤーユニット </summary>
	public static List<GameBattleUnit> GetUnitByDeadPlayers(){ return UnitManager.GetUnitByDeadPlayers(); }
	/// <summary> 敵ユニット </summary>
	public static List<GameBattleUnit> GetUnitByEnemies(){ return UnitManager.GetUnitByEnemies(); }
	/// <summary> 存命敵ユニット </summary>
	public static List<GameBattleUnit> GetUnitByAliveEnemies(){ return UnitManager.GetUnitByAliveEnemies(); }
	/// <summary> 死亡している敵ユニット </summary>
	public static List<GameBattleUnit> GetUnitByDeadEnemies(){ return UnitManager.GetUnitByDeadEnemies(); }
	/// <summary> 敵が登場しているか </summary>
	public static bool CheckAppearEnemy(){ return UnitManager.GetUnitByEnemies().Count > 0; }
	/// <summary> プレイヤー側が勝利しているか </summary>
	public static bool CheckPlayerWin(){ return UnitManager.GetUnitByAliveEnemies().Count < 1; }
	/// <summary> プレイヤー側が敗北しているか </summary>
	public static bool CheckPlayerLose(){ bool isFinish = UnitManager.GetUnitByAlivePlayers().Count < 1;  return isFinish; }
	/// <summary> ターン制限ルールがあるか </summary>
	public static bool IsEnableTurnEnd(){ return turnMax > 0;  }
	/// <summary> ターン制限を超過しているか </summary>
	public static bool IsTurnEnd(){ if(!IsEnableTurnEnd()) return false; return turn > turnMax; }
	/// <summary> クリアしているか　ストーリーならフェイズの終わりもチェック </summary>
	public static bool CheckClear(){
		// In arena or coop battles, clearing only needs every enemy dead. Otherwise the last phase
		// must also be reached. For example, with phase 2 and phaseMax 3 and no enemies alive, the
		// result is false.
		if(isRankBattleMode || isCoopBattle)
			return CheckPlayerWin();
		else
            return (CheckPlayerWin() && phase >= phaseMax);
	}
	#endregion Init

	#region ItemDataCache
	/// <summary>
	/// アイテムデータのキャッシュを取得　BattleItemかBattleItemDirectionDataを設定する
	/// </summary>
	public static GameItemModel GetBattleItem(int userItemId){ return ItemManger.GetBattleItem(userItemId); }
	#endregion ItemData

	/// <summary> 背景画像 </summary>
	public static INGUIAtlas BgAtlas{ get {return GameCore.instance.CreateUIAtlas(battleBg, false); } }
	/// <summary> ボス判定により再生bgm変更</summary>
	public static void PlayBgm(){ SoundManager.Instance.PlayBGM(isBossPhase && bossBgm > 0 ? bossBgm : bgm); }
}
