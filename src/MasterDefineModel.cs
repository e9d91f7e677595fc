using UnityEngine;
using System.Collections.Generic;

/*
 	システム定数
 */
public class MasterDefineModel : BaseModel
{
	private static Dictionary<string, MasterDefineModel> dictionary = new Dictionary<string, MasterDefineModel>();

	private string keyStr = string.Empty;
	private string valueStr = string.Empty;
	private int? valueInt;

	public MasterDefineModel(object jsonString)
	{
		JsonObject jso = new JsonObject(jsonString);
		
		keyStr = jso.GetString("key");
		valueStr = jso.GetString("value");
	}

	public static bool IsEmpty() {
		return MasterDefineModel.dictionary.Count <= 0;
	}

	/// <summary>
	/// Returns def when the key is missing or its value is not an integer. The default def of -1
	/// means callers see -1 for absent numeric settings.
	/// </summary>
	public static int GetValueToInt(string key, int def = -1) {
		MasterDefineModel def2 = null;
		if(dictionary.TryGetValue(key, out def2)) {
			return def2.ValueInt(def);
		}
		return def;
	}

	public static string GetValueToString(string key) {
		MasterDefineModel def2 = null;
		if(dictionary.TryGetValue(key, out def2)) {
			return def2.value;
		}
		return string.Empty;
	}

	/// <summary>
	/// Replaces the whole table. Entries with the same key go through AddOrReplase, so one entry
	/// stays per key.
	/// </summary>
	public static void Set(object jsonString)
	{
		// A new dictionary is made rather than cleared, so readers never see a half-emptied table.
		MasterDefineModel.dictionary = new Dictionary<string, MasterDefineModel>();

		JsonObject jso  = new JsonObject(jsonString);
		if(jso == null) {
			return;			
		}
		List<object> jsoModel = jso.GetList();
		
		for(int i=0; i<jsoModel.Count; i++) {
			MasterDefineModel charaModel = new MasterDefineModel(jsoModel[i]);
			CustomDictionary.AddOrReplase(dictionary, charaModel.key, charaModel);
		}

		//戦闘で使うマスタースキルテーブルをセット
		MasterPanelSkillModels.Instance.Set(MasterDefineModel.GetBattleMasterPanelBoostJson());
	}
	
	public string key {
		get {
			return this.keyStr;
		}
	}
	
	public string value {
		get {
			return this.valueStr;
		}
	}

	/// <summary>
	/// The first call caches its result, including a fallback to def. Later calls return that
	/// cached number even when they pass a different def.
	/// </summary>
	public int ValueInt(int def) {
		if(valueInt == null)
		{
			int tmp = def; 
			if(!int.TryParse(this.value, out tmp)) {
				tmp = def;
			}
			this.valueInt = tmp;
		}
		return this.valueInt.Value;
	}

	// フリーアクセス用

	/// <summary>
	/// アプリケーション起動時に始めてスタミナチャージが入った時間
	/// </summary>
	public static int GetApChargeTime() {
		return GetValueToInt("AP_CHARGE_TIME");
	}

	/// <summary>
	/// HELP規約URLを取得
	/// </summary>
	public static string GetHelpURL() {
		return GetValueToString("HELP_URL");
	}

	/// <summary>
	/// 規約URLを取得
	/// </summary>
	public static string GetInfoRuleURL() {
		return GetValueToString("INFO_RULE_URL");
	}

	/// <summary>
	/// プライバシーポリシーURLを取得
	/// </summary>
	public static string GetInfoPolicyURL() {
		return GetValueToString("INFO_POLICY_URL");
	}

	/// <summary>
	/// 素材ダウンロード時用の複数同時ダウンロード許容数
	/// </summary>
	public static int GetMultiDLMAX()
	{
		return GetValueToInt("DOWNLOAD_THREAD_COUNT");
	}

	/// <summary>
	/// 特定商取引法に関する表示URLを取得
	/// </summary>
	public static string GetCommerceURL() {
		return GetValueToString("INFO_COMMERCE_URL");
	}

	/// <summary>
	/// スペシャルサンクスのURL
	/// </summary>
	public static string GetInfoSpecialThanksURL() {
		return GetValueToString("INFO_SPECIAL_THANKS_URL");
	}

	/// <summary>
	/// TwitterのURLを取得
	/// </summary>
	public static string GetTwitterURL() {
		return GetValueToString("PR_TWITTER_URL");
	}

	/// <summary>
	/// FacebookのURLを取得
	/// </summary>
	public static string GetFacebookURL() {
		return GetValueToString("PR_FACEBOOK_URL");
	}

	/// <summary>
	/// GamewithのURLを取得
	/// </summary>
	public static string GetGamewithURL() {
		return GetValueToString("PR_GAMEWITHSNS_URL");
	}
	
	/// <summary>
	/// キャプチャーサイトのURLを取得
	/// </summary>
	public static string GetCaptureSiteURL() {
		return GetValueToString("CAPTURE_SITE_URL");
	}

	/// <summary>
	/// VIPショップの詳細URLを取得
	/// </summary>
	/// <returns></returns>
	public static string GetVipDetailURL()
	{
		
		return GetValueToString("VIP_DETAIL_URL");
	}

	/// <summary>
	/// LobiのURLを取得
	/// </summary>
	public static string GetLobiURL() {
		return GetValueToString("LOBI_URL");
	}

	/// <summary>
	/// ナイトモード詳細URLを取得
	/// </summary>
	public static string GetNightURL() {
		return GetValueToString("NIGHT_MODE_DETAIL_URL");
	}
	
	/// <summary>
	/// アクション(AP)回復アイテムID
	/// </summary>
	public static int GetApRecoveryItemId() {
		return GetValueToInt("AP_RECOVERY_ITEM_ID");
	}

	/// <summary>
	/// バトルポイント(BP)回復アイテムID
	/// </summary>
	public static int GetBpRecoveryItemId() {
		return GetValueToInt("BP_RECOVERY_ITEM_ID");
	}

	/// <summary>
	/// 協力プレイ(CP)回復アイテムID
	/// </summary>
	public static int GetCpRecoveryItemId() {
		return GetValueToInt("CP_RECOVERY_ITEM_ID");
	}
	
	/// <summary>
	/// AP回復アイテム（さじ）のID
	/// </summary>
	public static int GetItemIdApStone() {
		return GetValueToInt("MASTER_ITEM_ID_AP_STONE");
	}
	
	/// <summary>
	/// スキル拡張の消費マニー
	/// </summary>
	/// <returns>The skill extend consume gold.</returns>
	/// <param name="rare">Rare.</param>
	public static int GetSkillExtendConsumeGold(int rare) {
		return GetValueToInt(string.Format("SKILL_EXTEND_CONSUME_{0}", rare));
	}
	
	/// <summary>
	/// 合成ユニット経験値(1>50)
	/// </summary>
	public static int GetFusionUnitExp(int rare) {
		return GetValueToInt(string.Format("FUSION_UNIT_EXP_{0}", rare));
	}
	
	/// <summary>
	/// 合成ユニットコスト(100 > 100)
	/// </summary>
	public static float GetFusionUnitGoldRate() {
		// Percent to rate: a stored value of 150 gives 1.5. A missing key gives -1, which becomes
		// -0.01.
		return GetValueToInt("COMPOSE_UNIT_CONSUME") / 100f;
	}
	
	/// <summary>
	/// 進化ユニットコスト
	/// </summary>
	public static int GetEvolutionUnitGold(int rare) {
		return GetValueToInt(string.Format("EVOLUTION_UNIT_CONSUME_{0}", rare));
	}

	/// <summary>
	/// リミットブレイクの消費マニーを取得
	/// </summary>
	public static int GetLimitUnitGold(int rare) {
		// Defaults to 0 instead of -1, so a missing rarity costs nothing.
		return GetValueToInt(CustomString.Formats("LIMIT_BREAK_MONEY_{0}", rare), 0);
	}
	
	/// <summary>
	/// ユニット売却価格
	/// </summary>
	/// <returns>The sell unit money.</returns>
	/// <param name="rare">Rare.</param>
	public static int GetSellUnitMoney(int rare) {
		return GetValueToInt(CustomString.Formats("SELL_UNIT_MONEY_{0}", rare));
	}
	
	/// <summary>
	/// ユニットの最大レベル
	/// </summary>
	/// <returns>The unit level max rate.</returns>
	/// <param name="rare">Rare.</param>
	public static int GetUserUnitLevelMaxRare(int rare) {
		return GetValueToInt(CustomString.Formats("USER_UNIT_LEVEL_MAX_RARE_{0}", rare), 0);
	}

	/// <summary>
	/// 進化や限界突破に使う最大レアリティ
	/// </summary>
	public static int GetRareMax() {
		return 5;
	}
	
	/// <summary>
	/// 強化回数
	/// </summary>
	/// <returns>The power up count max.</returns>
	public static int GetPowerUpCountMax() {
		return GetValueToInt("USER_UNIT_UP_COUNT_MAX");
	}
	
	/// <summary>
	/// 強化1回につき上昇するレベル
	/// </summary>
	/// <returns>The power up count add level.</returns>
	public static int GetPowerUpCountAddLevel() {
		return GetValueToInt("USER_UNIT_UP_ADD_LEVEL");
	}
	
	/// <summary>
	/// 限界突破による上昇ステータスの最大値
	/// </summary>
	public static int GetMaxPlusValue() {
		return GetValueToInt("MAX_PLUS_STATUS");
	}
	
	/// <summary>
	/// クエストMP回復ターン数
	/// </summary>
	public static int GetMpRecoveryTrunNum() {
		return 100;
	}
	
	/// <summary>
	/// 低レアリティのステータスアップ分
	/// </summary>
	public static float GetUnitStatusFirstRate() {
		return 0.15f;
	}
	
	/// <summary>
	/// 高レアリティのステータスアップ分
	/// </summary>
	public static float GetUnitStatusNormalRate() {
		return 0.85f;
	}
	
	/// <summary>
	/// 最大キャラ所持数
	/// </summary>
	public static int GetSpMax() {
		return 500;
	}
	
	/// <summary>
	/// フレンド「アプリを始めてから」「フレンド解除」された場合、この時間が経過した後再申請が出来る
	/// </summary>
	public static int GetDeleteFriendApplyTime() {
		return GetValueToInt("DELETE_FRIEND_APPLY_TIME");
	}

	/// <summary>
	/// Computed once and never reset by Set, so a reloaded table does not change it.
	/// </summary>
	private static int? deleteFriendApplyDay = null;

	/// <summary>
	/// フレンド「アプリを始めてから」「フレンド解除」された場合、この時間が経過した後再申請が出来る（日マンス）
	/// </summary>
	public static int GetDeleteFriendApplyTimeToDay(){
		if(deleteFriendApplyDay == null) {
			// Seconds to whole days, truncated. For example, 172800 gives 2 and 100000 gives 1.
			deleteFriendApplyDay = GetDeleteFriendApplyTime() / 86400;
		}
		return deleteFriendApplyDay.Value;
	}
	
	/// <summary>
	/// メッセージを削除する時間(秒)・1以上で適用
	/// </summary>
	public static int GetDeleteMailTime() {
		return GetValueToInt("DELETE_MAIL_TIME");
	}
	
	/// <summary>
	/// メール一括既読ボタンが表示されない
	/// </summary>
	public static bool GetDeleteMailTimeFlg() {
		// True only for a positive time. Zero or a missing key (-1) gives false.
		return MasterDefineModel.GetDeleteMailTime()>0;
	}
	
	/// <summary>
	/// 最大フレンドポイント
	/// </summary>
	public static int GetMaxFrindPoint() {
		return GetValueToInt("MAX_FRIEND_POINT");
	}

	/// <summary>
	/// WM AP回復アイテムによるAPが上限を超える場合，超過させるか(0:超過させない,1:超過させる)
	/// </summary>
	/// <returns><c>true</c>, if active overflow ap was ised, <c>false</c> otherwise.</returns>
	public static bool IsActiveOverflowAp(){
		return GetValueToInt("IS_ACTIVE_OVERFLOW_AP") > 0 ? true : false;
	}
	
	/// <summary>
	/// iOS 復元可能ユーザ復元モード（検証用）
	/// </summary>
	public static int GetIosRestoreMode(){
		return GetValueToInt("IOS_RESTORE_MODE");
	}
	
	/// <summary>
	/// 最大友情ポイント
	/// </summary>
	public static int GetFriendPointMax(){
		return GetValueToInt("MAX_RRIEND_POINT");
	}
	
	/// <summary>
	/// 友人助っ人利用時に送信された友情度
	/// 　自分 → 助っ人希望者
	/// </summary>
	public static int GetFriendPointByFriend(){
		return GetValueToInt("HELPER_FRIEND_POINT_BY_FRIEND");
	}
	
	/// <summary>
	/// その他助っ人利用時に送信された友情度
	/// 　自分 → 助っ人希望者
	/// </summary>
	public static int GetFriendPointByOther () {
		return GetValueToInt("HELPER_FRIEND_POINT_BY_OTHER");
	}
	
	/// <summary>
	/// 既にインストールされている場合に使用される
	/// 　自分 → 助っ人希望者
	/// </summary>
	public static int GetFriendPointByAlready(){
		return GetValueToInt("HELPER_FRIEND_POINT_BY_ALREADY");
	}

	/// <summary>
	/// Cached on first call and kept across Set, like deleteFriendApplyDay.
	/// </summary>
	private static string[] storeReviewRewordConditionIds = null;

	/// <summary>
	/// ストアレビュー報酬受取条件ID
	/// </summary>
	public static string[] GetStoreReviewRewordConditionIds(){
		if(storeReviewRewordConditionIds == null) {
			string idStr = GetValueToString("STORE_REVIEW_REWARD_CONDITION_IDS");
			if(CustomString.IsNullOrEmpty(idStr)) {
				// An empty or missing setting gives an empty array instead of one empty id.
				storeReviewRewordConditionIds = new string[]{};
			}
			else {
				// Values are split on commas only, with no trimming. For example, "1, 2" yields
				// "1" and " 2".
				storeReviewRewordConditionIds = idStr.Split(',');
			}
		}
		return storeReviewRewordConditionIds;
	}
	
	/// <summary>
	/// ストアレビュー遷移URL（Android）
	/// </summary>
	public static string GetStoreReviewURL(){
		return GetValueToString("STORE_REVIEW_REWARD_URL_FOR_ANDROID");
	}

	/// <summary>
	/// お問い合わせ送信ページURL
	/// </summary>
	public static string GetMailFormURL()
	{
		return GetValueToString("MAIL_FORM_URL");
	}

	/// <summary>
	/// ログイン時のボイス読み込みの間隔回数
	/// </summary>
	/// <returns>The login bonus interval count.</returns>
	public static int GetLoginBonusIntervalCount(){
		return GetValueToInt("LOGIN_BONUS_INTERVAL_COUNT");
	}

	/// <summary>
	/// ギルド機能を有効にする
	/// </summary>
	public static bool IsActiveGuild() {
		return GetValueToInt("IS_ACTIVE_GUILD") > 0;
	}

	/// <summary>
	/// ギルド機能の開放条件タイプ
	/// </summary>
	/// <returns>The open condition type.</returns>
	public static int GetGuildOpenConditionType() {
		return GetValueToInt("GUILD_JOIN_CONDITION_TYPE");
	}

	/// <summary>
	/// ギルド機能の開放条件ID
	/// </summary>
	/// <returns>The open condition identifier.</returns>
	public static int GetGuildOpenConditionId() {
		return GetValueToInt("GUILD_JOIN_CONDITION_ID");
	}

	/// <summary>
	/// マルチバトルヘルプURL
	/// </summary>
	public static string GetMultiBattleHelpURL() {
		return GetValueToString("MULTI_BATTLE_HELP_URL");
	}

	/// <summary>
	/// マルチバトル機能を有効にする
	/// </summary>
	public static bool IsActiveMultiBattle() {
		return GetValueToInt("IS_ACTIVE_MULTI_BATTLE") > 0;
	}

	/// <summary>
	/// ユニットにつけられる最大アイテム数
	/// </summary>
	/// <returns>The party equip item.</returns>
	public static int MaxPartyEquipItem() {
		return 6;
	}

	/// <summary>
	/// 最大コスト
	/// </summary>
	public static int GetMaxEquipCost() {
		return GetValueToInt("MAX_EQUIP_COST", 0);
	}
	
	/// <summary>
	/// 回復方法（※Apple Storeにリリースされた場合のみ）
	/// </summary>
	public static string GetCpHealDetal() {
		return GetValueToString("CP_HEAL_DETAIL");
	}

	/// <summary>
	/// 心の石{回復するCP}
	/// </summary>
	public static int GetRecoveryCpStone() {
		return GetValueToInt("RECOVERY_CP_STONE");
	}

	/// <summary>
	/// 協力プレイ最大CP
	/// </summary>
	public static int GetCoopMaxCp() {
		return GetValueToInt("MAX_CP");
	}
	
	/// <summary>
	/// 協力プレイを有効にする
	/// </summary>
	public static bool IsActiveCoopBattle() {
		return GetValueToInt("IS_ACTIVE_COOP_BATTLE") > 0;
	}

	public static int GetSameTimeCoopBattleCount() {
		return GetValueToInt ("SAME_TIME_COOP_BATTLE_COUNT");
	}

	/// <summary>
	/// 協力プレイの自然CP回復
	/// </summary>
	public static bool IsRecoveryCp() {
		return GetValueToInt("RECOVERY_CP_FLAG") > 0;
	}
	
	/// <summary>
	/// コープ用ボタンを押した時の警告時間（分）
	/// </summary>
	public static int GetCoopWarningTime() {
		return GetValueToInt("COOP_WARNING_TIME");
	}
	
	/// <summary>
	/// ギルド協力の　「救援募集」を有効にする
	/// </summary>
	public static bool IsActiveCoopHelpAll() {
		return GetValueToInt("IS_ACTIVE_COOP_HELP_ALL") > 0;
	}
	
	/// <summary>
	/// ギルド協力の最大エントリー数(0は制限なし)
	/// </summary>
	public static int GetCoopMaxBattleEntryCount() {
		return GetValueToInt("MAX_COOP_ALL_ENTRY_COUNT");
	}

	/// <summary>
	/// バトル時パネルスキルの変更するJSONを取得
	/// </summary>
	public static JsonObject GetBattleMasterPanelBoostJson() {
		// The value holds a JSON object whose "master_panel_boost" member is what the panel skill
		// table takes.
		JsonObject jso = new JsonObject(GetValueToString("BATTLE_MASTER_PANEL_BOOST_JSON"));
		jso = new JsonObject (jso.GetObject ("master_panel_boost"));
		return jso;
	}



	/// <summary>
	/// Parsed once, on the first call after which it is kept. A later Set does not reparse
	/// BATTLE_CONFIG_JSON.
	/// </summary>
	private static GameBattleSystemManager.BattleData _battleData = null;

	public static GameBattleSystemManager.BattleData GetBattleConfigData() {
		if (_battleData == null) {
			string json = GetValueToString ("BATTLE_CONFIG_JSON");
			_battleData = JsonUtility.FromJson<GameBattleSystemManager.BattleData> (json);
		}
		return _battleData;
	}

	/// <summary>
	/// 最大バトルポイント
	/// </summary>
	public static int GetMaxBp() {
		return GetValueToInt("MAX_BP");
	}
	
	/// <summary>
	/// バトルポイントの回復時間
	/// </summary>
	public static int GetBpChargeTime() {
		return GetValueToInt("BP_CHARGE_TIME");
	}

	/// <summary>
	/// アリーナに参加する際のタイプ条件
	/// </summary>
	public static int GetArenaPlayConditionType() {
		return GetValueToInt("ARENA_PLAY_CONDITION_TYPE");
	}
	
	/// <summary>
	/// アリーナに参加する際のID条件
	/// </summary>
	public static int GetArenaPlayConditionId() {
		return GetValueToInt("ARENA_PLAY_CONDITION_ID");
	}
	
	/// <summary>
	/// アリーナに必要なデッキバトル回数
	/// </summary>
	public static int GetArenaRequiredTermBattleCount() {
		return GetValueToInt("ARENA_REQUIRED_TERM_BATTLE_COUNT");
	}
	
	/// <summary>
	/// 集計時間（時刻）
	/// </summary>
	public static int GetArenaAggregateTime() {
		return GetValueToInt("ARENA_AGGREGATE_TIME");
	}
	
	/// <summary>
	/// リレーション発生のポイント差
	/// </summary>
	public static int GetArenaRankPointMargin() {
		return GetValueToInt("ARENA_RANK_POINT_MARGIN");
	}
	
	/// <summary>
	/// ダメージ計算時の係数：ターン数
	/// </summary>
	public static int GetArenaMaxTurn() {
		// Falls back to 5 turns when the key is absent or unparseable.
		return GetValueToInt("ARENA_BATTLE_MAX_TURN", 5);
	}
	
	/// <summary>
	///ランキング上位者を単独で取得する件数（ここの件数以上に表示する場合、上位ランカー取得APIを呼んでください）
	/// </summary>
	public static int GetArenaRankingGetCount() {
		return GetValueToInt("ARENA_RANKING_GET_COUNT");
	}
	
	
	/// <summary>
	/// ：ギルドランキング上位者を単独で取得する件数（ここの件数以上に表示する場合、上位ランカー取得APIを呼んでください）
	/// </summary>
	public static int GetArenaGuildRankingGetCount() {
		return GetValueToInt("ARENA_GUILD_RANKING_GET_COUNT");
	}
	
	/// <summary>
	/// ランキングの再取得までの間隔
	/// </summary>
	public static int GetArenaRankingUpdateIntervalTime() {
		return GetValueToInt("ARENA_RANKING_UPDATE_INTERVAL_TIME");
	}

	/// <summary>
	/// 動画広告スポットID
	/// </summary>
	public static string GetVideoAdSpotID() {
		return GetValueToString("NEND_VIDEO_AD_ANDROID_SPOT_ID");
	}

	/// <summary>
	/// 動画配信APPKEY
	/// </summary>
	public static string GetVideoAdAppKey() {
		return GetValueToString("NEND_VIDEO_AD_ANDROID_APP_KEY");
	}

	/// <summary>
	/// 動画広告を有効にするか
	/// </summary>
	public static bool IsActiveVideoAd() {
		// Both the spot id and the app key must be non-empty for video ads to run.
		string spotID = GetVideoAdSpotID();
		string appKey = GetVideoAdAppKey();
		if(CustomString.IsNullOrEmpty(spotID) || CustomString.IsNullOrEmpty(appKey)) {
			return false;
		}
		else {
			return true;
		}
	}
	
	/// <summary>
	/// 動画広告視聴を実施する間隔時間（秒数）
	/// </summary>
	public static int GetVideoAdWaitTime() {
		return GetValueToInt("NEND_VIDEO_AD_WAIT_TIME");
	}
	
	// 動画広告説明URL
	public static string GetVideoAdDetail() {
		return GetValueToString("NEND_VIDEO_AD_DETAIL");
	}

	/// <summary>
	/// ビデオをバックグランドダウンロードするか
	/// </summary>
	public static bool IsPlayDownloadVideo() {
		return GetValueToInt("IS_ACTIVE_VIDEO_BG_DL") > 0;
	}

	/// <summary>
	/// 決済サンドボックスモード
	/// </summary>
	public static int GetPaymentDebugMode() {
		return GetValueToInt("PAYMENT_DEBUG_MODE");
	}
	
	/// <summary>
	/// ナイトモードを有効にするか
	/// </summary>
	public static bool IsActiveNightMode() {
		return GetValueToInt("IS_ACTIVE_NIGHT_MODE") > 0;
	}

	/// <summary>
	/// 最大UDムーンストーン所持数
	/// </summary>
	public static int GetMaxPayStone() {
		return GetValueToInt("MAX_PAY_STONE");
	}
	
	/// <summary>
	/// 最大無償石所持数
	/// </summary>
	public static int GetMaxFreeStone() {
		return GetValueToInt("MAX_FREE_STONE");
	}
	
	/// <summary>
	/// 最大マニー所持数
	/// </summary>
	public static int GetMaxMoney() {
		return GetValueToInt("MAX_MONEY");
	}
	
	/// <summary>
	/// 最大アリーナメダル所持数
	/// </summary>
	public static int GetMaxArenaMedal() {
		return GetValueToInt("MAX_ARENA_MEDAL");
	}
	
	///
	/// ボイス全般
	///

	/// <summary>
	/// // ボイス（0:常駐, 1:常駐しない, 2:強制）
	/// </summary>
	public static bool IsActiveSpeech() {
		// 0 or missing turns speech off, 2 or more forces it on, and 1 defers to user flag 901
		// (false when unset).
		int status = GetValueToInt("IS_ACTIVE_SPEECH");
		if(status > 0){
			if(status >= 2) {
				return true;
			}
			else {
				return UserFlagModels.Instance.IsKey(901, false);
			}
		}
		else {
			return false;
		}
	}

	/// <summary>
	///  ボイス（0:常駐, 1:常駐しない, 2:強制）が1の時表示となります。
	/// </summary>
	public static bool IsActiveSpeechShowOption() {
		int status = GetValueToInt("IS_ACTIVE_SPEECH");
		// The option is shown only in mode 1, where the user flag decides.
		return status == 1;
	}

	/// <summary>
	/// イベント発生時のレビュー表示回数のデフォルト値
	/// </summary>
	/// <returns>The default max review count.</returns>
	public static int GetDefaultMaxReviewCount() {
		return GetValueToInt("DEFAULT_MAX_REVIEW_COUNT");
	}

	/// <summary>
	/// ログインボーナス受付ボイスのアトラスリスト
	/// </summary>
	public static string GetLoginBonusVoiceName() {
		return GetValueToString("LOGIN_BONUS_RECEPTION_VOICE_ATLAS_LIST");
	}

}
