/// <summary>
/// シーン定義　index
/// </summary>
public 
static class SceneDefineIndex
{
	/// <summary>
	/// Start
	/// </summary>
	public 
	const int Start = 0;
	/// <summary>
	/// アリーナランキングギルド一覧
	/// </summary>
	public 
	const int ArenaGuildRanking = 1;
	/// <summary>
	/// アリーナランキング
	/// </summary>
	public 
	const int ArenaRanking = 2;
	/// <summary>
	/// アリーナランキング(戦績別)
	/// </summary>
	public 
	const int ArenaRankRanking = 3;
	/// <summary>
	/// アリーナリザルト
	/// </summary>
	public 
	const int ArenaResult = 4;
	/// <summary>
	/// アリーナトップ
	/// </summary>
	public 
	const int ArenaTop = 5;
	/// <summary>
	/// Battle(クエスト用)
	/// </summary>
	public 
	const int Battle = 6;
	/// <summary>
	/// アリーナバトル
	/// </summary>
	public 
	const int BattleArena = 7;
	/// <summary>
	/// 冒険の書TOP
	/// </summary>
	public 
	const int BookTop = 8;
	/// <summary>
	/// コインショップトップ
	/// </summary>
	public 
	const int CoinShopTop = 9;
	/// <summary>
	/// コインショップトレードリスト
	/// </summary>
	public 
	const int CoinShopTradeList = 10;
	/// <summary>
	/// 合成一覧
	/// </summary>
	public 
	const int ComposeBasePageList = 11;
	/// <summary>
	/// 合成
	/// </summary>
	public 
	const int ComposeExecute = 12;
	/// <summary>
	/// 合成情報
	/// </summary>
	public 
	const int ComposeInfo = 13;
	/// <summary>
	/// 合成用アイテム選択画面
	/// </summary>
	public 
	const int ComposeItemList = 14;
	/// <summary>
	/// 限定合成のレシシピ一覧
	/// </summary>
	public 
	const int ComposeLimitBasePageList = 15;
	/// <summary>
	/// 限定合成の合成
	/// </summary>
	public 
	const int ComposeLimitExecute = 16;
	/// <summary>
	/// 限定合成情報(素材合成の新UI)
	/// </summary>
	public 
	const int ComposeLimitInfoNew = 17;
	/// <summary>
	/// 限定合成のリザルト
	/// </summary>
	public 
	const int ComposeLimitResult = 18;
	/// <summary>
	/// 素材作成一覧
	/// </summary>
	public 
	const int ComposeMaterialPageList = 19;
	/// <summary>
	/// 合成のリザルト
	/// </summary>
	public 
	const int ComposeResult = 20;
	/// <summary>
	/// 共闘戦
	/// </summary>
	public 
	const int CoopBattle = 21;
	/// <summary>
	/// 共闘戦　リザルト
	/// </summary>
	public 
	const int CoopBattleResult = 22;
	/// <summary>
	/// 共闘戦　リザルト失敗時
	/// </summary>
	public 
	const int CoopBattleResultFailed = 23;
	/// <summary>
	/// 共闘トップ
	/// </summary>
	public 
	const int CoopTop = 24;
	/// <summary>
	/// デバッグTOP
	/// </summary>
	public 
	const int Debug = 25;
	/// <summary>
	/// デバッグ用エフェクトエディット
	/// </summary>
	public 
	const int DebugEffectEdit = 26;
	/// <summary>
	/// デバッグ用
	/// </summary>
	public 
	const int DebugPlaySound = 27;
	/// <summary>
	/// デバッグ用クエスト出題
	/// </summary>
	public 
	const int DebugQuestion = 28;
	/// <summary>
	/// デバッグ用ビューア
	/// </summary>
	public 
	const int DebugViewer = 29;
	/// <summary>
	/// ダウンロードシーン
	/// </summary>
	public 
	const int DownLoad = 30;
	/// <summary>
	/// レイド一覧（難度別含む）
	/// </summary>
	public 
	const int DungeonExList = 31;
	/// <summary>
	/// クエスト一覧
	/// </summary>
	public 
	const int DungeonList = 32;
	/// <summary>
	/// クエストリザルト
	/// </summary>
	public 
	const int DungeonResult = 33;
	/// <summary>
	/// クエスト失敗時リザルト
	/// </summary>
	public 
	const int DungeonResultFailed = 34;
	/// <summary>
	/// 塔一覧
	/// </summary>
	public 
	const int DungeonTowerList = 35;
	/// <summary>
	/// EasyStory
	/// </summary>
	public 
	const int EasyStory = 36;
	/// <summary>
	/// EasyStoryLoader
	/// </summary>
	public 
	const int EasyStoryLoader = 37;
	/// <summary>
	/// 攻撃力育成一覧
	/// </summary>
	public 
	const int EvolutionBasePageList = 38;
	/// <summary>
	/// 攻撃力育成
	/// </summary>
	public 
	const int EvolutionExecute = 39;
	/// <summary>
	/// 攻撃力育成情報
	/// </summary>
	public 
	const int EvolutionInfo = 40;
	/// <summary>
	/// 攻撃力育成結果
	/// </summary>
	public 
	const int EvolutionResult = 41;
	/// <summary>
	/// フレンド一覧
	/// </summary>
	public 
	const int FriendList = 42;
	/// <summary>
	/// 新ガチャTOP
	/// </summary>
	public 
	const int GachaEx = 43;
	/// <summary>
	/// 新ガチャ実行・結果
	/// </summary>
	public 
	const int GachaExecuteResultEx = 44;
	/// <summary>
	/// ガチャ一覧
	/// </summary>
	public 
	const int GachaSelectList = 45;
	/// <summary>
	/// ガチャTOP
	/// </summary>
	public 
	const int GachaTop = 46;
	/// <summary>
	/// ガチャTOPチケット
	/// </summary>
	public 
	const int GachaTopTicket = 47;
	/// <summary>
	/// ギルド一覧
	/// </summary>
	public 
	const int GuildApplyList = 48;
	/// <summary>
	/// ギルド新規作成
	/// </summary>
	public 
	const int GuildCreate = 49;
	/// <summary>
	/// ギルドId検索ギルド選択窓
	/// </summary>
	public 
	const int GuildInviteList = 50;
	/// <summary>
	/// ギルド編成
	/// </summary>
	public 
	const int GuildMemberList = 51;
	/// <summary>
	/// ギルドID検索
	/// </summary>
	public 
	const int GuildSearchInviteResult = 52;
	/// <summary>
	/// ギルド検索
	/// </summary>
	public 
	const int GuildSearchResult = 53;
	/// <summary>
	/// 自身の申請一覧
	/// </summary>
	public 
	const int GuildSelfApplyList = 54;
	/// <summary>
	/// 自身の招待一覧
	/// </summary>
	public 
	const int GuildSelfInviteList = 55;
	/// <summary>
	/// ギルド設定
	/// </summary>
	public 
	const int GuildSetting = 56;
	/// <summary>
	/// ギルドTOP
	/// </summary>
	public 
	const int GuildTop = 57;
	/// <summary>
	/// ギルド検索待機画面
	/// </summary>
	public 
	const int GuildTopPre = 58;
	/// <summary>
	/// ヘルパー一覧
	/// </summary>
	public 
	const int HelperList = 59;
	/// <summary>
	/// ホーム
	/// </summary>
	public 
	const int Home = 60;
	/// <summary>
	/// アイテム所持一覧
	/// </summary>
	public 
	const int ItemHavePage = 61;
	/// <summary>
	/// アイテム売却画面
	/// </summary>
	public 
	const int ItemSellPage = 62;
	/// <summary>
	/// メール一覧
	/// </summary>
	public 
	const int MailList = 63;
	/// <summary>
	/// ミッション
	/// </summary>
	public 
	const int MissionList = 64;
	/// <summary>
	/// その他メニューリスト
	/// </summary>
	public 
	const int OtherMenuList = 65;
	/// <summary>
	/// クエスト結果
	/// </summary>
	public 
	const int QuestResult = 66;
	/// <summary>
	/// レビュー一覧
	/// </summary>
	public 
	const int ReviewList = 67;
	/// <summary>
	/// スプラッシュ
	/// </summary>
	public 
	const int Splash = 68;
	/// <summary>
	/// Tapナビゲーター
	/// </summary>
	public 
	const int TapNavigator = 69;
	/// <summary>
	/// タイトル
	/// </summary>
	public 
	const int Title = 70;
	/// <summary>
	/// タイトルの確認画面(新規のみ)
	/// </summary>
	public 
	const int TitleConfirm = 71;
	/// <summary>
	/// 街TOP
	/// </summary>
	public 
	const int TownTop = 72;
	/// <summary>
	/// チュートリアル　ネーム入力
	/// </summary>
	public 
	const int TutorialName = 73;
	/// <summary>
	/// ユニット編成一覧
	/// </summary>
	public 
	const int UnitEditPageList = 74;
	/// <summary>
	/// ユニット装備
	/// </summary>
	public 
	const int UnitEquipPage = 75;
	/// <summary>
	/// ユニット画面一覧
	/// </summary>
	public 
	const int UnitPageList = 76;
	/// <summary>
	/// ユニット売却画面一覧
	/// </summary>
	public 
	const int UnitSellPageList = 77;
	/// <summary>
	/// ユニットトップ
	/// </summary>
	public 
	const int UnitTop = 78;
	/// <summary>
	/// VideoPlayer
	/// </summary>
	public 
	const int VideoPlayer = 79;
	/// <summary>
	/// イベント一覧
	/// </summary>
	public 
	const int WorldEventList = 80;
	/// <summary>
	/// エクストラ一覧
	/// </summary>
	public 
	const int WorldExList = 81;
	/// <summary>
	/// ワールド一覧
	/// </summary>
	public 
	const int WorldList = 82;
}
