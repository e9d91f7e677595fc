/*
 * Gathers UI draw depths, sprite names and asset-key builders in one static table. The depth
 * constants are plain ints kept together for comparison, and several coincide: DepthWarningWindow
 * and DepthWU2 at 7000, DepthMaintenanceWindow and DepthWU3 at 8000, and DepthTitleBackWindow and
 * DepthWE1 at 10000. The key builders only format strings, except CreateAtlas, which passes the
 * computed item atlas key to GameCore to build an atlas.
 */
using UnityEngine;

/// <summary>
/// ゲームUI定義
/// </summary>
public static class GameUIDefine {

    //各ウィンドウの深度はここに記録して一覧的に見れるように管理する。
    public const int DepthWebView = 30000;	// WebView
	public const int DepthTitleBackWindow = 10000;// タイトル初期化前窓
	public const int DepthMaintenanceWindow = 8000;// メンテナンスウィンドウ
	public const int DepthMissionWindow = 7100;	// ミッション最上部
	public const int DepthWarningWindow = 7000;	// 警告ウィンドウ
	public const int DepthWarningWindowDown = 6500;	// 警告ウィンドウ下
	public const int DepthUnitDetail = 1005;	// ユニット詳細
	public const int DepthDetail = 505;		// ユニット詳細
	public const int DepthReleaseWorldWindow = 450;
	/// <summary>
	/// Sits five above DepthWD1 (905 against 900) and still below DepthW1 at 1000.
	/// </summary>
	public const int DepthArenaConfirm = 900 + 5;
	public const int DepthWD1 = 900;	// ワールド 詳細(ワールド用)
	public const int DepthW1 = 1000;	// メニュー
	public const int DepthW2 = 2000;	// 各画面
	public const int DepthW3 = 3000;
	public const int DepthW4 = 4000;	// MyPage
	public const int DepthW5 = 5000;	// Home
	public const int DepthWU1 = 6000;	// Generic
	public const int DepthWU2 = 7000;	// NetworkInfo
	public const int DepthWU3 = 8000;	// LoadingWindow
	public const int DepthWU4 = 9000;
	public const int DepthWE1 = 10000;	// TutorialWindow

	public const string SpriteButtonOn ="btn_01_on";
	public const string SpriteButtonOff = "btn_01_off";

	public const string SpriteQuestButtonOn ="quest_btn_select";
	public const string SpriteQuestButtonOff = "quest_btn_1_shadow";

	public const string SpriteBpOn ="header_bp_on";
	public const string SpriteBpOff ="header_bp_off";

	public const string SpriteRankStarOn5 = "rank_star_on_5";
	public const string SpriteRankStarOn = "rank_star_on";
	public const string SpriteRankStarOff = "rank_star_off";

	public static string BgArenaAtlasKey { get { return BgAtlasKey(37); } }
	public static string BgLaboAtlasKey { get { return BgAtlasKey(31); } }
	public static string BgShopAtlasKey { get { return BgAtlasKey(32); } }
	public static string BgUnitExecuteAtlasKey { get { return BgAtlasKey(33); } }
	public static string BgGachaAtlasKey { get { return BgAtlasKey(34); } }
	public static string BgGuildAtlasKey { get { return BgAtlasKey(39); } }
	public static string BgArenaBattleAtlasKey { get { return BgAtlasKey(1); } }
	public static string BgCoopAtlasKey { get { return BgAtlasKey(40); } }
	public static string BgCoopBattleAtlasKey { get { return BgAtlasKey(11); } }
    public const int BgBattleDefaultId = 1;
    /// <summary>
    /// Reuses the medal icon number 41 as a background ID, giving "bg_41".
    /// </summary>
    public static string BgLoginBonusAtlasKey { get { return BgAtlasKey(SpriteIconMedal); } }

	/// <summary>
	/// Only types 1 and 2 have icons; any other value returns an empty string.
	/// </summary>
	public static string AttackTypeIconSpriteKey(int type) {
		switch (type) {
		case 1:
			return SpriteIconAttackTypeAtk;
		case 2:
			return SpriteIconAttackTypeMat;
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Ranks 1 to 3 map to icons; 0, negatives and ranks above 3 return an empty string.
	/// </summary>
	public static string RankingIconSpriteKey(int rankingNum) {
		if (rankingNum == 1) {
			return "icon_ranking_01";
		} else if (rankingNum == 2) {
			return "icon_ranking_02";
		} else if (rankingNum == 3) {
			return "icon_ranking_03";
		}

		return string.Empty;
	}

	public const string SpriteIconAttackTypeAtk = "icon_type_01";
	public const string SpriteIconAttackTypeMat = "icon_type_02";
	public const string SpriteIconLockOff= "unit_lock_off";
	public const string SpriteIconLockOn= "unit_lock";
	public const string SpriteIconTownButton1 = "icon_equip_create";
	public const string SpriteIconTownButton2 = "icon_equip_sozai";
	public const string SpriteIconTownButton3 = "icon_equip_kyouka";
    
	public const string SpriteIconPointOn = "slidericon_on";
	public const string SpriteIconPointOff = "slidericon_off";

	public const string SpriteAreaRankingYou = "arena_ranking_you";
	public const string SpriteAreaRanking = "arena_ranking";

	public const string SpritePlusOn = "equip_plus_on";
	public const string SpritePlusOff = "equip_plus_off";


	/// <summary>
	/// D2 pads to at least two digits: type 3 gives "boost_icon_03", and type 123 gives
	/// "boost_icon_123".
	/// </summary>
	public static string PanelBoostIconSpriteKey(int type) {
		return CustomString.Formats("boost_icon_{0:D2}", type);
	}

	public static string BgAtlasKey(int id) {
		return CustomString.Formats("bg_{0}", id);
	}

	public static string BgSpriteKey() {
		return "main";
	}

	public static string UnitElementFrameSpriteKey(int element){
		return string.Format("unit_frame_{0:D2}", element);
	}

	public const string SpriteNightBtnAdd = "_night";

	public const int SpriteIconFp = 45;
	public const int SpriteIconGold = 46;
	public const int SpriteIconPayCoin = 47;
	public const int SpriteIconUnit = 48;
	public const int SpriteIconMedal = 41;
	public const int SpriteIconCasinoCoin = 50;
    public const int SpriteIconCampaign = 63;
    public const int SpriteIconCrystal = 65;
    public const int SpriteIconEnegyStone = 52;
	public const int SpriteIconTitle = 70;
    
	public const int EnableUserLevel = 20;
        
	/// <summary>
	/// Elements 1 and below have no icon and return an empty string; element 5 gives
	/// "zokusei_min_05".
	/// </summary>
	public static string IconElementSpriteKey(int element) {
		if(element <= 1) { return string.Empty; }
		return string.Format("zokusei_min_{0:D2}", element);
	}
		
	public static string UnitSpriteKey(int id) {
		return CustomString.Formats("unit_{0}",id);
	}

	public static string UnitFullSpriteKey(int id) {
		return CustomString.Formats("unitfull_{0}",id);
	}
	
	/// <summary>
	/// The item sprite name is the bare ID, so 1234 gives "1234".
	/// </summary>
	public static string ItemSpriteKey(int id) {
        return id.ToString();
	}

	/// <summary>
	/// A hundred IDs share one key. Since id / 100 is already integer division, 99 gives "unit_1"
	/// and 250 gives 2 + 1, so "unit_3"; a negative id above -100 also truncates to 0 and gives
	/// "unit_1".
	/// </summary>
	public static string UnitAssetKey(int id) {
		string key = string.Empty;
		key = CustomString.Formats("unit_{0}", Mathf.FloorToInt(id / 100) + 1);
		return key;
	}

	public static string UnitFullAssetKey(int id) {
		string key = string.Empty;
		key = CustomString.Formats("unitfull_{0}", id);
		return key;
	}
	
	public static string ItemAssetKey(int id) {
		return string.Format("item_{0}", id);
	}

	/// <summary>
	/// Uses the same grouping as UnitAssetKey: item 1234 gives 12 + 1 = 13 and so "item_13", while
	/// ItemAssetKey(1234) would give "item_1234".
	/// </summary>
	public static string ItemCalcAssetKey(int id) {
		return ItemAssetKey(Mathf.FloorToInt(id / 100) + 1);
	}

	/// <summary>
	/// ItemアトラスKeyを生成.
	/// </summary>
	public static INGUIAtlas CreateAtlas(int itemId) {
		// The atlas is built from the grouped key, so items 1200 through 1299 all map to
		// "item_13".
		return GameCore.instance.CreateUIAtlas(ItemCalcAssetKey(itemId),true);
	}

	/// <summary>
	/// アイテム背景のSpriteNameを生成する.
	/// </summary>
	public static string GetFrameNameForRare(int rare) {
		// Only rarities 5 and 4 have their own frame; every other value, including 6 and 0, falls
		// back to "item_bg_3".
		switch(rare) {
		case 5 : return "item_bg_5";
		case 4 : return "item_bg_4";
		default : return "item_bg_3";
		}
	}

	/// <summary>
	/// バナーのAssetKey.
	/// </summary>
	public static string BannerAssetKey(int id) {
		return CustomString.Formats("banner_{0}", id);
	}
}
