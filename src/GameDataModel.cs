/*
 * Applies server JSON responses to the game's static and singleton model stores. Each Set method
 * reads named keys from one JsonObject and passes every non-null value to its model's Set or
 * SetData, so a key that is absent leaves that model unchanged. The IEnumerator methods pass
 * "replace-" keyed data to each model's Replace enumerator, so they must be driven as Unity
 * coroutines. SetDataForUser and SetDataForMaster call their coop counterparts themselves.
 * SetDataForMaster finishes by rebuilding the purchasable product list from the stone and package
 * tables. CheckMasterData can then report whether the core master tables hold enough rows.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds no state of its own; every member is static and writes into model singletons, so the order
/// of calls decides which response's data wins.
/// </summary>
public class GameDataModel {
	/// <summary>
	/// replaceデータの適用を一括で行う.
	/// </summary>
	public static IEnumerator ReplaceForMaster(JsonObject jsonObject)
	{
		// マスター
		yield return MasterItemShopModels.Instance.Replace(jsonObject.GetObject("replace-master_item_shop"));
	}

	/// <summary>
	/// 毎回Replaceされるデータの適用を一括で行う.
	/// </summary>
	public static IEnumerator EverySet(JsonObject jsonObject)
	{
		// user
		yield return UserMissionModels.Instance.Replace(jsonObject.GetObject("replace-user_mission"));
	}

	/// <summary>
	/// インフォデータの登録.
	/// </summary>
	public static void SetDataForInfo(JsonObject jsonObject)
	{
		// One variable is reused for every key. Each Set runs only when its key yields a non-null
		// value, so info blocks missing from this response keep whatever an earlier response
		// stored.
		object info = null;
		info = jsonObject.GetObject("info_gacha");
		if(info != null){ InfoGachaModels.Instance.Set(info); }
		
		info = jsonObject.GetObject("info_home_banner");
		if(info != null){ InfoHomeBannerModels.Instance.Set(info); }
		
		info = jsonObject.GetObject("info_footer_menu");
		if(info != null){ InfoFooterMenuModels.Instance.Set(info); }
		
		info = jsonObject.GetObject("info_campaign_multi");
		if(info != null){ InfoCampaignMultiModels.Instance.Set(info); }

		info = jsonObject.GetObject("info_campaign_unit");
		if (info != null) { InfoCampaignUnitModels.Instance.Set(info); }

		info = jsonObject.GetObject("info_table_version");
		if (info != null) { InfoTableVersionModels.Instance.Set(info); }
	}

	/// <summary>
	/// ユーザーデータの登録.
	/// </summary>
	public static void SetDataForUser(JsonObject jsonObject)
	{
		//user
		object user = jsonObject.GetObject("user");
		// Each block below follows the same rule: a null result skips the model, and the model
		// keeps its earlier contents. The current user record takes several sections through its
		// own SetUser, SetUserStatus or SetData members rather than through a models collection.
		if(user != null){ UserModel.myUser.SetUser(user); }

		//user_status
		object user_status = jsonObject.GetObject("user_status");
		if(user_status != null){ UserModel.myUser.SetUserStatus(user_status); }
		
		//user_login
		object user_login = jsonObject.GetObject("user_login");
		// Login, extension, quest action, dungeon action, arena status and video-ad sections all
		// write into members of UserModel.myUser, not into list models.
		if(user_login != null){ UserModel.myUser.UserLogin.SetData(user_login); }
		
		//user_extension
		object user_extension = jsonObject.GetObject("user_extension");
		if(user_extension != null){ UserModel.myUser.UserExtension.SetData(user_extension); }
		
		//user_flag
		object user_flag = jsonObject.GetObject("user_flag");
		if(user_flag != null){ UserFlagModels.Instance.Set(user_flag); }
		
		//user_unit
		object user_unit = jsonObject.GetObject("user_unit");
		if(user_unit != null){ UserUnitModels.Instance.Set(user_unit); }
		
		//user_party
		object user_party = jsonObject.GetObject("user_party");
		if(user_party != null){ UserPartyModels.Instance.Set(user_party); }
		
		//user_item
		if(jsonObject.CheckKey("user_item"))
		{
			// Unlike most sections, user_item is checked for presence first. If the key exists but
			// yields null, Reset is called instead of keeping old data. For example, a response
			// that carries user_item with no value clears the stored items, while a response
			// without the key leaves them untouched.
			object user_item = jsonObject.GetObject("user_item");
			if(user_item != null){ UserItemModels.Instance.Set(user_item); }
			else { UserItemModels.Instance.Reset(); }
		}
		
		//user_item_shop
		object user_item_shop = jsonObject.GetObject("user_item_shop");
		if(user_item_shop != null){ UserItemShopModels.Instance.Set(user_item_shop); }
		
		//user_quest_action
		object user_quest_action = jsonObject.GetObject("user_quest_action");
		if(user_quest_action != null){ UserModel.myUser.UserQuestAction.SetData(user_quest_action); }
		
		//user_quest
		object user_quest = jsonObject.GetObject("user_quest");
		if(user_quest != null){ UserQuestModels.Instance.Set(user_quest); }
		
		//user_dungeon
		object user_dungeon = jsonObject.GetObject("user_dungeon");
		if(user_dungeon != null){ UserDungeonModels.Instance.Set(user_dungeon); }
		
		//user_gacha
		object user_gacha = jsonObject.GetObject("user_gacha");
		if(user_gacha != null){ UserGachaModels.Instance.Set(user_gacha); }
		
		//user_mail
		if(jsonObject.CheckKey("user_mail"))
		{
			// Same present-but-null rule as user_item: mail is reset when the key exists with no
			// usable value.
			object user_mail = jsonObject.GetObject("user_mail");
			if(user_mail != null){ UserMailModels.Instance.Set(user_mail); }
			else { UserMailModels.Instance.Reset(); }
		}
		
		//user_friend
		object user_friend = jsonObject.GetObject("user_friend");
		if(user_friend != null){ UserFriendModels.Instance.Set(user_friend); }
		
		//user_unit_book
		object user_unit_book = jsonObject.GetObject("user_unit_book");
		if(user_unit_book != null){ UserUnitBookModels.Instance.Set(user_unit_book); }
		
		//user_dungeon_action
		object user_dungeon_action = jsonObject.GetObject("user_dungeon_action");
		if(user_dungeon_action != null){ UserModel.myUser.UserDungeonAction.SetData(user_dungeon_action); }
		
		//user_mission
		object user_mission = jsonObject.GetObject("user_mission");
		if(user_mission != null){ UserMissionModels.Instance.Set(user_mission); }
		
		//user_stone
		object user_stone = jsonObject.GetObject("user_stone");
		if(user_stone != null){ UserStoneModels.Instance.Set(user_stone); }
		
		//user_campaign
		object user_campaign = jsonObject.GetObject("user_campaign");
		if(user_campaign != null){ UserCampaignModels.Instance.Set(user_campaign); }
		//user_package
		object user_package = jsonObject.GetObject("user_package");
		if (user_package != null) { UserPackageModels.Instance.Set(user_package); }
		//user_arena_status
		object user_arena_status = jsonObject.GetObject("user_arena_status");
		if(user_arena_status != null){ UserModel.myUser.UserArenaStatus.SetData(user_arena_status); }

		//cache_user_ranking
		object cache_user_ranking = jsonObject.GetObject("cache_user_ranking");
		// The ranking caches for the user and for the guild are kept in separate singletons and
		// are updated independently.
		if (cache_user_ranking != null) { MyUserRankingModels.Instance.Set(cache_user_ranking); }

		//cache_guild_ranking
		object cache_guild_ranking = jsonObject.GetObject("cache_guild_ranking");
		if (cache_guild_ranking != null) { MyGuildRankingModels.Instance.Set(cache_guild_ranking); }

		//user_question_major_category_aggregate
		object user_question_major_category_aggregate = jsonObject.GetObject("user_question_major_category_aggregate");
		if (user_question_major_category_aggregate != null) { UserQuestionMajorCategoryAggregateModels.Instance.Set(user_question_major_category_aggregate); }

		//user_nend_video_ad
		object user_nend_video_ad = jsonObject.GetObject("user_nend_video_ad");
		if(user_nend_video_ad != null){ UserModel.myUser.UserVideoAd.SetData(user_nend_video_ad); }

		//user_title
		object user_title = jsonObject.GetObject("user_title");
		if (user_title != null) { UserTitleModels.Instance.Set(user_title); }

		//master_daily_ap
		object user_strength_take = jsonObject.GetObject("master_daily_ap");
		// The master_daily_ap table is stored in UserStrengthTakeModels. This is the same store
		// that the next step updates from user_daily_log through SetLastTake, and Set runs before
		// SetLastTake when both keys are present.
		if (user_strength_take != null) { UserStrengthTakeModels.Instance.Set(user_strength_take); }

		//user_daily_log
		object user_daily_log = jsonObject.GetObject("user_daily_log");
		if (user_daily_log != null) { UserStrengthTakeModels.Instance.SetLastTake(user_daily_log); }



		// Coop user data is applied on every SetDataForUser call, so callers get it from the same
		// payload without a separate SetDataForCoopUser call.
		SetDataForCoopUser(jsonObject);
	}

	/// <summary>
	/// ログインボーナスのデータの登録.
	/// </summary>
	public static void SetDataForLoginBonus(JsonObject jsonObject)
	{
		// The login bonus state and its two master tables are each optional; only keys with
		// non-null values reach their model.
		object data = jsonObject.GetObject("user_login_bonus");
		if(data != null){ UserLoginBonusModels.Instance.Set(data); }
		
		data = jsonObject.GetObject("master_login_bonus");
		if(data != null){ MasterLoginBonusModels.Instance.Set(data); }

		data = jsonObject.GetObject("master_login_bonus_reward");
		if(data != null){ MasterLoginBonusRewardModels.Instance.Set(data); }
	}

	/// <summary>
	/// 協力バトル関係のUserデータの登録.
	/// </summary>
	public static void SetDataForCoopUser(JsonObject jsonObject)
	{
		// ユーザーステータス
		var coop_user_status = jsonObject.GetObject("coop_user_status");
		// Coop status and action go to members of the current user, while events, match history
		// and help records go to their own model singletons.
		if(coop_user_status != null){ UserModel.myUser.CoopUserStatus.SetData(coop_user_status); }

		// ユーザーアクション
		var coop_user_action = jsonObject.GetObject("coop_user_action");
		if(coop_user_action != null){ UserModel.myUser.CoopUserAction.SetData(coop_user_action); }

		// ユーザーイベント
		var coop_user_event = jsonObject.GetObject("coop_user_event");
		if(coop_user_event != null){ CoopUserEventModels.Instance.Set(coop_user_event); }

		// 交流戦参加記録
		var game_history = jsonObject.GetObject("game_history");
		if(game_history != null){ CoopHistoryModels.Instance.Set(game_history); }

		// 助太刀記録
		var game_help = jsonObject.GetObject("game_help");
		if(game_help != null){ CoopHelpModels.Instance.Set(game_help); }
	}

	/// <summary>
	/// When init is true, the item-shop table is skipped here; ReplaceForMaster applies shop data
	/// separately from its replace- key.
	/// </summary>
	public static void SetDataForMaster(JsonObject jsonObject, bool init=false)
	{
		// 現在の日付を初期化する
		if(jsonObject.CheckKey("now_date")){
			// The clock is initialized before any table is stored, and only when now_date is
			// present; without it, XDate.Init is not called.
			XDate.Init(jsonObject.GetString("now_date"));
		}
		
		object master = null;

		//マスタ定数
		master = jsonObject.GetObject("master_define");
		// MasterDefineModel is set through a static method, not a singleton instance; its values
		// also serve lookups such as the asset bundle and gift code URLs.
		if(master != null) { MasterDefineModel.Set(master); }
		//ユニット
		master = jsonObject.GetObject("master_unit");
		if(master != null){ MasterUnitModels.Instance.Set(master); }
		//ユニット進化前
		master = jsonObject.GetObject("master_unit_evolution");
		if(master != null){ MasterUnitEvolutionModels.Instance.Set(master); }
		//レベル
		master = jsonObject.GetObject("master_level");
		if(master != null){ MasterLevelModels.Instance.Set(master); }
		//レベルユニット
		master = jsonObject.GetObject("master_level_unit");
		if(master != null){ MasterLevelUnitModels.Instance.Set(master); }
		//アイテム
		master = jsonObject.GetObject("master_item");
		if(master != null){ MasterItemModels.Instance.Set(master); }
		//ワールド
		master = jsonObject.GetObject("master_world");
		if(master != null){ MasterWorldModels.Instance.Set(master); }
		//ダンジョン
		master = jsonObject.GetObject("master_dungeon");
		if(master != null){ MasterDungeonModels.Instance.Set(master); }
		//スキル
		master = jsonObject.GetObject("master_skill");
		if(master != null){MasterSkillModels.Instance.Set(master);}
		//エフェクト
		master = jsonObject.GetObject("master_effect");
		if(master != null){MasterEffectModels.Instance.Set(master);}
		//エフェクトステータス
		master = jsonObject.GetObject("master_effect_status");
		if(master != null){MasterEffectStatusModels.Instance.Set(master);}
		//マスタークエストデータ
		master = jsonObject.GetObject("master_quest");
		if(master != null){MasterQuestModels.Instance.Set(master);}
		//マスター敵データ
		master = jsonObject.GetObject("master_enemy");
		if(master != null){MasterEnemyModels.Instance.Set(master);}
		//マスターミッションデータ
		master = jsonObject.GetObject("master_mission");
		if(master != null){MasterMissionModels.Instance.Set(master);}
		//マスター敵ルーチン
		master = jsonObject.GetObject("master_enemy_routine");
		if(master != null){MasterEnemyRoutineModels.Instance.Set(master);}
		//マスターアニメーション
		master = jsonObject.GetObject("master_animation");
		if(master != null){MasterAnimationModels.Instance.Set(master);}
		//マスタータウン
		master = jsonObject.GetObject("master_town");
		if(master != null){MasterTownModels.Instance.Set(master);}
		//マスター合成
		master = jsonObject.GetObject("master_compose_item");
		if (master != null) { MasterComposeItemModels.Instance.Set(master); }
		//マスター合成条件
		master = jsonObject.GetObject("master_compose_item_condition");
		if (master != null) { MasterComposeItemConditionModels.Instance.Set(master); }

		//マスター石
		master = jsonObject.GetObject("master_stone");
		if(master != null){MasterStoneModels.Instance.Set(master);}

		//ダンジョンオプション
		master = jsonObject.GetObject("master_dungeon_option");
		if(master != null){ MasterDungeonOptionModels.Instance.Set(master); }

		//クエストメッセージ
		master = jsonObject.GetObject("master_quest_message");
		if(master != null){ MasterQuestMessageModels.Instance.Set(master); }

		//キャンペーン,キャンペーングループ
		master = jsonObject.GetObject("master_campaign");
		// A campaign and its group table are each applied independently; either may arrive without
		// the other.
		if(master != null){ MasterCampaignModels.Instance.Set(master); }
		master = jsonObject.GetObject("master_campaign_group");
		if(master != null){ MasterCampaignGroupModels.Instance.Set(master); }

		//master_challenge_dungeon_score
		master = jsonObject.GetObject("master_challenge_dungeon_score");
		if(master != null) MasterChallengeDungeonScoreModels.Instance.Set(master);

		//master_challenge_dungeon_reward
		master = jsonObject.GetObject("master_challenge_dungeon_reward");
		if(master != null) MasterChallengeDungeonRewardModels.Instance.Set(master);

		//ガシャーショップ
		if (!init)
		{
			master = jsonObject.GetObject("master_item_shop");
			if (master != null) { MasterItemShopModels.Instance.Set(master); }
		}

		//マスタークエスト問題カテゴリ
		master = jsonObject.GetObject("master_question_category");
		if(master != null){ MasterQuestionCategoryModels.Instance.Set(master); }

		//パッケージ関連
		master = jsonObject.GetObject("master_package");
		if (master != null) { MasterPackageModels.Instance.Set(master); }
		master = jsonObject.GetObject("master_package_reward");
		if (master != null) { MasterPackageRewardModels.Instance.Set(master); }

		//支払い時のボーナス
		master = jsonObject.GetObject("master_payment_bonus");
		if (master != null) { MasterPaymentBonusModels.Instance.Set(master); }

		//マスター問題テンプレート
		master = jsonObject.GetObject("master_question_template");
		if (master != null) { MasterQuestionTemplateModels.Instance.Set(master); }

		//ユニットボイス
		master = jsonObject.GetObject("master_unit_voice");
		if (master != null) { MasterUnitVoiceModels.Instance.Set(master); }

		//闘技場
		master = jsonObject.GetObject("master_arena_event");
		if (master != null) { MasterArenaEventModels.Instance.Set(master); }
		master = jsonObject.GetObject("master_arena_rank");
		if (master != null) { MasterArenaRankModels.Instance.Set(master); }
		master = jsonObject.GetObject("master_arena_reward");
		if (master != null) { MasterArenaRewardModels.Instance.Set(master); }

		//マスター問題大カテゴリ
		master = jsonObject.GetObject("master_question_major_category");
		if (master != null) { MasterQuestionMajorCategoryModels.Instance.Set(master); }

		//マスター称号
		master = jsonObject.GetObject("master_title");
		if (master != null) { MasterTitleModels.Instance.Set(master); }

		// Coop master data and the product list come last. InitSdkProductsInfo reads the stone and
		// package tables, so it must run after they are stored above. It also runs when neither
		// key was in this response, using whatever those tables already hold.
		SetDataForCoopMaster(jsonObject);

		// Sdk用の商品情報初期化
		GameDataModel.InitSdkProductsInfo();
	}


	/// <summary>
	/// Sdk用の商品情報初期化（sdk側でなくこちらで取得するように修正）
	/// </summary>
	public static void InitSdkProductsInfo()
	{
		// Builds one product entry per stone shop row, then one per listed package. The entry is a
		// value type, so each Add stores a copy and reusing one variable does not alias earlier
		// entries. Example: 3 shop stones and 2 listed packages give 5 entries, each id being the
		// row's id as text.
		var productList = new List<Zenvalor.SDKProductInfo>();
		Zenvalor.SDKProductInfo product;
		foreach(var stone in MasterStoneModels.Instance.Shops) {
			product.productId = stone.id.ToString();
			product.price = stone.sell;
			product.name = stone.name;
			product.valid = true;
			productList.Add(product);
		}
		foreach(var stone in MasterPackageModels.Instance.ShowList()) {
			product.productId = stone.id.ToString();
			product.price = stone.sell;
			product.name = stone.name;
			product.valid = true;
			productList.Add(product);
		}

		// The finished list goes to the SDK manager in one call; when both sources are empty, an
		// empty list is passed.
		Zenvalor.LANLAVEX_Mgr.InitProductsInfo(productList);
	}


	/// <summary>
	/// 協力バトル関係のMasterデータの登録.
	/// </summary>
	public static void SetDataForCoopMaster(JsonObject jsonObject)
	{
		// 協力バトルイベント
		var coop_master_event = jsonObject.GetObject("coop_master_event");
		// Only the coop event table is read here, and it is applied only when present.
		if(coop_master_event != null){ CoopMasterEventModels.Instance.Set(coop_master_event); }
	}

	/// <summary>
	/// 差分取得してきたreplaceデータの適用を一括で行う.
	/// </summary>
	public static IEnumerator JunctionForUser(JsonObject jsonObject)
	{
		// user

		var corDungeon = GameCore.instance.StartCoroutine(UserDungeonModels.Instance.Replace(jsonObject.GetObject("replace-user_dungeon")));
		var corUnit = GameCore.instance.StartCoroutine(UserUnitModels.Instance.Replace(jsonObject.GetObject("replace-user_unit")));
		var corItem = GameCore.instance.StartCoroutine(UserItemModels.Instance.Replace(jsonObject.GetObject("replace-user_item")));
		var corBook = GameCore.instance.StartCoroutine(UserUnitBookModels.Instance.Replace(jsonObject.GetObject("replace-user_unit_book")));
		var corShop = GameCore.instance.StartCoroutine(UserItemShopModels.Instance.Replace(jsonObject.GetObject("replace-user_item_shop")));
		var corUserFlag = GameCore.instance.StartCoroutine(UserFlagModels.Instance.Replace(jsonObject.GetObject("replace-user_flag")));
		// The first six Replace coroutines start in this frame, and their first steps run
		// synchronously inside StartCoroutine. Yielding null delays starting the rest until at
		// least the next frame. Once started, the coroutines run alongside each other rather than
		// one after another.
		yield return null;

		var corQuest = GameCore.instance.StartCoroutine(UserQuestModels.Instance.Replace(jsonObject.GetObject("replace-user_quest")));
		var corMission = GameCore.instance.StartCoroutine(UserMissionModels.Instance.Replace(jsonObject.GetObject("replace-user_mission")));
		var corStone = GameCore.instance.StartCoroutine(UserStoneModels.Instance.Replace(jsonObject.GetObject("replace-user_stone")));
		var corMail = GameCore.instance.StartCoroutine(UserMailModels.Instance.Replace(jsonObject.GetObject("replace-user_mail")));
		var corGacha = GameCore.instance.StartCoroutine(UserGachaModels.Instance.Replace(jsonObject.GetObject("replace-user_gacha")));
		var corCampaign = GameCore.instance.StartCoroutine(UserCampaignModels.Instance.Replace(jsonObject.GetObject("replace-user_campaign")));
		var corUserParty = GameCore.instance.StartCoroutine(UserPartyModels.Instance.Replace(jsonObject.GetObject("replace-user_party")));
		var corUserPackage = GameCore.instance.StartCoroutine(UserPackageModels.Instance.Replace(jsonObject.GetObject("replace-user_package")));

		// The major-category aggregate and title replacements start together with the second
		// group; they are not separated by any frame wait.
		var corUserMajorCategory = GameCore.instance.StartCoroutine(UserQuestionMajorCategoryAggregateModels.Instance.Replace(jsonObject.GetObject("replace-user_question_major_category_aggregate")));
		var corUserTitle = GameCore.instance.StartCoroutine(UserTitleModels.Instance.Replace(jsonObject.GetObject("replace-user_title")));

		// Each handle is yielded in turn, so the method waits for that coroutine to end. All of
		// them were already running, so the total wait tracks the slowest one, not the sum.
		// JunctionForUser completes only after every Replace has finished.
		yield return corDungeon;
		yield return corUnit;
		yield return corItem;
		yield return corBook;
		yield return corShop;
		yield return corUserFlag;

		yield return corQuest;
		yield return corMission;
		yield return corStone;
		yield return corMail;
		yield return corGacha;
		yield return corCampaign;
		yield return corUserParty;
		yield return corUserPackage;

		yield return corUserMajorCategory;
		yield return corUserTitle;
	}
	
	/// <summary>
	/// Returns 1 when every core master table meets its minimum row count. Otherwise it returns a
	/// negative code for the first failing table, in this order: -1 level, -2 unit, -3 level-unit,
	/// -4 item, -5 skill, -6 mission. Example: 12 levels but 4 units returns -2 without checking
	/// the rest.
	/// </summary>
	public static int CheckMasterData()
	{
		if(MasterLevelModels.Instance.List().Count < 10){ return -1; }
		if(MasterUnitModels.Instance.List().Count < 10){ return -2; }
		if(MasterLevelUnitModels.Instance.List().Count < 10){ return -3; }
		if(MasterItemModels.Instance.List().Count < 10){ return -4; }
		if(MasterSkillModels.Instance.List().Count < 10){ return -5; }
		// Missions need only 1 row, while the five tables above each need at least 10.
		if(MasterMissionModels.Instance.List().Count < 1){ return -6; }
		return 1;
	}

}
