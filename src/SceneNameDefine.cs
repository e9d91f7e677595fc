/// <summary>
/// シーン定義　name
/// </summary>
public 
static class SceneNameDefine
{
	/// <summary>
	/// Start
	/// </summary>
	public 
	const string Start = "Start";
	/// <summary>
	/// アリーナランキングギルド一覧
	/// </summary>
	public 
	const string ArenaGuildRanking = "ArenaGuildRanking";
	/// <summary>
	/// アリーナランキング
	/// </summary>
	public 
	const string ArenaRanking = "ArenaRanking";
	/// <summary>
	/// アリーナランキング(戦績別)
	/// </summary>
	public 
	const string ArenaRankRanking = "ArenaRankRanking";
	/// <summary>
	/// アリーナリザルト
	/// </summary>
	public 
	const string ArenaResult = "ArenaResult";
	/// <summary>
	/// アリーナトップ
	/// </summary>
	public 
	const string ArenaTop = "ArenaTop";
	/// <summary>
	/// Battle(クエスト用)
	/// </summary>
	public 
	const string Battle = "Battle";
	/// <summary>
	/// アリーナバトル
	/// </summary>
	public 
	const string BattleArena = "BattleArena";
	/// <summary>
	/// 冒険の書TOP
	/// </summary>
	public 
	const string BookTop = "BookTop";
	/// <summary>
	/// コインショップトップ
	/// </summary>
	public 
	const string CoinShopTop = "CoinShopTop";
	/// <summary>
	/// コインショップトレードリスト
	/// </summary>
	public 
	const string CoinShopTradeList = "CoinShopTradeList";
	/// <summary>
	/// 合成一覧
	/// </summary>
	public 
	const string ComposeBasePageList = "ComposeBasePageList";
	/// <summary>
	/// 合成
	/// </summary>
	public 
	const string ComposeExecute = "ComposeExecute";
	/// <summary>
	/// 合成情報
	/// </summary>
	public 
	const string ComposeInfo = "ComposeInfo";
	/// <summary>
	/// 合成用アイテム選択画面
	/// </summary>
	public 
	const string ComposeItemList = "ComposeItemList";
	/// <summary>
	/// 限定合成のレシシピ一覧
	/// </summary>
	public 
	const string ComposeLimitBasePageList = "ComposeLimitBasePageList";
	/// <summary>
	/// 限定合成の合成
	/// </summary>
	public 
	const string ComposeLimitExecute = "ComposeLimitExecute";
	/// <summary>
	/// 限定合成情報(素材合成の新UI)
	/// </summary>
	public 
	const string ComposeLimitInfoNew = "ComposeLimitInfoNew";
	/// <summary>
	/// 限定合成のリザルト
	/// </summary>
	public 
	const string ComposeLimitResult = "ComposeLimitResult";
	/// <summary>
	/// 素材作成一覧
	/// </summary>
	public 
	const string ComposeMaterialPageList = "ComposeMaterialPageList";
	/// <summary>
	/// 合成のリザルト
	/// </summary>
	public 
	const string ComposeResult = "ComposeResult";
	/// <summary>
	/// 共闘戦
	/// </summary>
	public 
	const string CoopBattle = "CoopBattle";
	/// <summary>
	/// 共闘戦　リザルト
	/// </summary>
	public 
	const string CoopBattleResult = "CoopBattleResult";
	/// <summary>
	/// 共闘戦　リザルト失敗時
	/// </summary>
	public 
	const string CoopBattleResultFailed = "CoopBattleResultFailed";
	/// <summary>
	/// 共闘トップ
	/// </summary>
	public 
	const string CoopTop = "CoopTop";
	/// <summary>
	/// デバッグTOP
	/// </summary>
	public 
	const string Debug = "Debug";
	/// <summary>
	/// デバッグ用エフェクトエディット
	/// </summary>
	public 
	const string DebugEffectEdit = "DebugEffectEdit";
	/// <summary>
	/// デバッグ用
	/// </summary>
	public 
	const string DebugPlaySound = "DebugPlaySound";
	/// <summary>
	/// デバッグ用クエスト出題
	/// </summary>
	public 
	const string DebugQuestion = "DebugQuestion";
	/// <summary>
	/// デバッグ用ビューア
	/// </summary>
	public 
	const string DebugViewer = "DebugViewer";
	/// <summary>
	/// ダウンロードシーン
	/// </summary>
	public 
	const string DownLoad = "DownLoad";
	/// <summary>
	/// レイド一覧（難度別含む）
	/// </summary>
	public 
	const string DungeonExList = "DungeonExList";
	/// <summary>
	/// クエスト一覧
	/// </summary>
	public 
	const string DungeonList = "DungeonList";
	/// <summary>
	/// クエストリザルト
	/// </summary>
	public 
	const string DungeonResult = "DungeonResult";
	/// <summary>
	/// クエスト失敗時リザルト
	/// </summary>
	public 
	const string DungeonResultFailed = "DungeonResultFailed";
	/// <summary>
	/// 塔一覧
	/// </summary>
	public 
	const string DungeonTowerList = "DungeonTowerList";
	/// <summary>
	/// EasyStory
	/// </summary>
	public 
	const string EasyStory = "EasyStory";
	/// <summary>
	/// EasyStoryLoader
	/// </summary>
	public 
	const string EasyStoryLoader = "EasyStoryLoader";
	/// <summary>
	/// 攻撃力育成一覧
	/// </summary>
	public 
	const string EvolutionBasePageList = "EvolutionBasePageList";
	/// <summary>
	/// 攻撃力育成
	/// </summary>
	public 
	const string EvolutionExecute = "EvolutionExecute";
	/// <summary>
	/// 攻撃力育成情報
	/// </summary>
	public 
	const string EvolutionInfo = "EvolutionInfo";
	/// <summary>
	/// 攻撃力育成結果
	/// </summary>
	public 
	const string EvolutionResult = "EvolutionResult";
	/// <summary>
	/// フレンド一覧
	/// </summary>
	public 
	const string FriendList = "FriendList";
	/// <summary>
	/// 新ガチャTOP
	/// </summary>
	public 
	const string GachaEx = "GachaEx";
	/// <summary>
	/// 新ガチャ実行・結果
	/// </summary>
	public 
	const string GachaExecuteResultEx = "GachaExecuteResultEx";
	/// <summary>
	/// ガチャ一覧
	/// </summary>
	public 
	const string GachaSelectList = "GachaSelectList";
	/// <summary>
	/// ガチャTOP
	/// </summary>
	public 
	const string GachaTop = "GachaTop";
	/// <summary>
	/// ガチャTOPチケット
	/// </summary>
	public 
	const string GachaTopTicket = "GachaTopTicket";
	/// <summary>
	/// ギルド一覧
	/// </summary>
	public 
	const string GuildApplyList = "GuildApplyList";
	/// <summary>
	/// ギルド新規作成
	/// </summary>
	public 
	const string GuildCreate = "GuildCreate";
	/// <summary>
	/// ギルドId検索ギルド選択窓
	/// </summary>
	public 
	const string GuildInviteList = "GuildInviteList";
	/// <summary>
	/// ギルド編成
	/// </summary>
	public 
	const string GuildMemberList = "GuildMemberList";
	/// <summary>
	/// ギルドID検索
	/// </summary>
	public 
	const string GuildSearchInviteResult = "GuildSearchInviteResult";
	/// <summary>
	/// ギルド検索
	/// </summary>
	public 
	const string GuildSearchResult = "GuildSearchResult";
	/// <summary>
	/// 自身の申請一覧
	/// </summary>
	public 
	const string GuildSelfApplyList = "GuildSelfApplyList";
	/// <summary>
	/// 自身の招待一覧
	/// </summary>
	public 
	const string GuildSelfInviteList = "GuildSelfInviteList";
	/// <summary>
	/// ギルド設定
	/// </summary>
	public 
	const string GuildSetting = "GuildSetting";
	/// <summary>
	/// ギルドTOP
	/// </summary>
	public 
	const string GuildTop = "GuildTop";
	/// <summary>
	/// ギルド検索待機画面
	/// </summary>
	public 
	const string GuildTopPre = "GuildTopPre";
	/// <summary>
	/// ヘルパー一覧
	/// </summary>
	public 
	const string HelperList = "HelperList";
	/// <summary>
	/// ホーム
	/// </summary>
	public 
	const string Home = "Home";
	/// <summary>
	/// アイテム所持一覧
	/// </summary>
	public 
	const string ItemHavePage = "ItemHavePage";
	/// <summary>
	/// アイテム売却画面
	/// </summary>
	public 
	const string ItemSellPage = "ItemSellPage";
	/// <summary>
	/// メール一覧
	/// </summary>
	public 
	const string MailList = "MailList";
	/// <summary>
	/// ミッション
	/// </summary>
	public 
	const string MissionList = "MissionList";
	/// <summary>
	/// その他メニューリスト
	/// </summary>
	public 
	const string OtherMenuList = "OtherMenuList";
	/// <summary>
	/// クエスト結果
	/// </summary>
	public 
	const string QuestResult = "QuestResult";
	/// <summary>
	/// レビュー一覧
	/// </summary>
	public 
	const string ReviewList = "ReviewList";
	/// <summary>
	/// スプラッシュ
	/// </summary>
	public 
	const string Splash = "Splash";
	/// <summary>
	/// Tapナビゲーター
	/// </summary>
	public 
	const string TapNavigator = "TapNavigator";
	/// <summary>
	/// タイトル
	/// </summary>
	public 
	const string Title = "Title";
	/// <summary>
	/// タイトルの確認画面(新規のみ)
	/// </summary>
	public 
	const string TitleConfirm = "TitleConfirm";
	/// <summary>
	/// 街TOP
	/// </summary>
	public 
	const string TownTop = "TownTop";
	/// <summary>
	/// チュートリアル　ネーム入力
	/// </summary>
	public 
	const string TutorialName = "TutorialName";
	/// <summary>
	/// ユニット編成一覧
	/// </summary>
	public 
	const string UnitEditPageList = "UnitEditPageList";
	/// <summary>
	/// ユニット装備
	/// </summary>
	public 
	const string UnitEquipPage = "UnitEquipPage";
	/// <summary>
	/// ユニット画面一覧
	/// </summary>
	public 
	const string UnitPageList = "UnitPageList";
	/// <summary>
	/// ユニット売却画面一覧
	/// </summary>
	public 
	const string UnitSellPageList = "UnitSellPageList";
	/// <summary>
	/// ユニットトップ
	/// </summary>
	public 
	const string UnitTop = "UnitTop";
	/// <summary>
	/// VideoPlayer
	/// </summary>
	public 
	const string VideoPlayer = "VideoPlayer";
	/// <summary>
	/// イベント一覧
	/// </summary>
	public 
	const string WorldEventList = "WorldEventList";
	/// <summary>
	/// エクストラ一覧
	/// </summary>
	public 
	const string WorldExList = "WorldExList";
	/// <summary>
	/// ワールド一覧
	/// </summary>
	public 
	const string WorldList = "WorldList";
}
