// Stand-in for the game's server: the scene dispatcher and the helpers the handlers share
// (giving rewards, the user sections a reply carries).
using System;
using System.Collections.Generic;
using System.Linq;
using JArr = System.Text.Json.Nodes.JsonArray;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		Dictionary<string, Func<Req, JObj>> handlers;

		/// <summary>One handler per scene.</summary>
		Dictionary<string, Func<Req, JObj>> Handlers
		{
			get
			{
				if (handlers == null)
				{
					handlers = Scenes();
					AddClosedScenes(handlers);
					AddArenaScenes(handlers);
					AddCoopScenes(handlers);
				}
				return handlers;
			}
		}

		Dictionary<string, Func<Req, JObj>> Scenes() => new Dictionary<string, Func<Req, JObj>>
		{
			// title to Home
			["user/create"] = UserCreate,
			["game/data"] = GameData,
			["user/check_total_login"] = CheckTotalLogin,
			["user/read_login_bonus"] = ReadLoginBonus,
			["user/user_daily_receive"] = UserDailyReceive,
			["user/get_active_data"] = GetActiveData,
			["user/rename"] = Rename,
			["user/set_title"] = SetTitle,
			["user/set_key_value"] = SetKeyValue,
			["tutorial/next"] = TutorialNext,
			["tutorial/end"] = TutorialEnd,
			["kpi/app_log"] = r => Ok(),
			["game/check_sns_link_click"] = r => Ok(),
			["game/add_question_report"] = r => Ok(),
			["game/get_pr_sns_url"] = GetPrSnsUrl,
			["game/watch_nend_video_Ad"] = WatchVideoAd,
			// battle
			["battle/execute"] = BattleExecute,
			["battle/get_quiz_data"] = BattleGetQuizData,
			["battle/result"] = BattleResult,
			["battle/reserve_revive"] = BattleReserveRevive,
			["battle/revive"] = BattleRevive,
			["dungeon/end"] = DungeonEnd,
			["dungeon/execute"] = DungeonExecute,
			["dungeon/get_helper"] = DungeonGetHelper,
			// gacha
			["gacha/info_data"] = GachaInfoData,
			["gacha/get_goods_data"] = GachaGoodsData,
			["gacha/execute"] = GachaExecute,
			// units and parties
			["unit/sell"] = UnitSell,
			["unit/compose"] = UnitCompose,
			["unit/evolution"] = UnitEvolution,
			["unit/limit_break"] = UnitLimitBreak,
			["unit/favorite"] = UnitFavorite,
			["unit/organize_party"] = OrganizeParty,
			// items
			["item/use_for_user"] = ItemUseForUser,
			["item/sell"] = ItemSell,
			["item/compose"] = ItemCompose,
			["extend/execute_unit"] = r => Extend(r, "unit"),
			["extend/execute_item"] = r => Extend(r, "item"),
			["extend/execute_friend"] = r => Extend(r, "friend"),
			// mail and missions
			["mail/reload"] = MailReload,
			["mail/open"] = MailOpen,
			["mail/receive_mail_reward_and_delete_mail"] = MailReceive,
			["mail/send"] = MailSend,
			["mail/friend"] = MailFriend,
			["mission/data_load"] = MissionDataLoad,
			["mission/receive_reward"] = MissionReceive,
			// friends
			["friend/get_recommend_list"] = FriendRecommend,
			["friend/search"] = FriendSearch,
			["friend/apply"] = FriendApply,
			["friend/remove"] = FriendRemove,
			["friend/reject"] = FriendRemove,
			["friend/add_favorite"] = r => FriendFavorite(r, 2),
			["friend/remove_favorite"] = r => FriendFavorite(r, 1),
			["friend/battle"] = FriendBattle,
			// shop
			["shop/get_stone_data"] = ShopStoneData,
			["shop/get_package_data"] = ShopPackageData,
			["shop/get_bonus_data"] = ShopBonusData,
			["shop/generateOrder"] = ShopGenerateOrder,
			["shop/payment"] = ShopPayment,
			["shop/receive_package_reward"] = ShopReceivePackage,
			["coin_shop/data_load"] = CoinShopDataLoad,
			["coin_shop/execute"] = CoinShopExecute,
			["campaign/recieve_code"] = r => Error(300, "This code is not valid."),
			["convert/game_convert"] = r => Error(400, "No account to take over on this server."),
			["convert/update_password"] = UpdatePassword,
			// debug screens
			["admin/get_master_animation_list"] = AdminAnimations,
			["admin/get_quiz_data"] = AdminQuizData,
		};

		/// <summary>The user sections a request changed; Api copies each whole into the reply.</summary>
		readonly HashSet<string> touched = new HashSet<string>();

		/// <summary>A row of a user list changed: it goes into "replace-SECTION" and the whole section is sent.</summary>
		void Changed(JObj reply, string section, JObj row)
		{
			Replace(reply, section, row);
			touched.Add(section);
		}

		void Touch(params string[] sections)
		{
			foreach (var s in sections) touched.Add(s);
		}

		JObj Status => Obj("user_status");

		int StatusInt(string key) => Int(Status, key);

		void AddStatus(string key, int value)
		{
			Status[key] = StatusInt(key) + value;
			Touch("user_status");
		}

		/// <summary>Reward types as the client reads them: 1 item, 2 gold, 3 stone, 4 paid stone, 5 unit, 7 arena medals, 8 friend points.</summary>
		void Give(JObj reply, int type, int id, int value)
		{
			switch (type)
			{
				case 1: GiveItem(reply, id, value); break;
				case 2: AddStatus("game_money", value); break;
				case 3: AddStatus("free_stone", value); break;
				case 4: AddStatus("pay_stone", value); break;
				case 5: for (int i = 0; i < Math.Max(1, value); i++) GiveUnit(reply, id); break;
				case 8: AddStatus("friend_point", value); break;
				case 7: AddStatus("arena_medal", value); break;
			}
		}

		/// <summary>A reward as JSON, under both names a client may read.</summary>
		static JObj Reward(int type, int id, int value)
		{
			return new JObj
			{
				["type"] = type, ["id"] = id, ["value"] = value,
				["reward_type"] = type, ["reward_id"] = id, ["reward_value"] = value,
			};
		}

		JObj GiveItem(JObj reply, int masterItemId, int count)
		{
			var row = Row(Sec("user_item"), "master_item_id", masterItemId);
			if (row == null) row = AddRow("user_item", new JObj { ["master_item_id"] = masterItemId, ["count"] = 0 });
			row["count"] = Int(row, "count") + count;
			if (Int(row, "count") <= 0)
			{
				Changed(reply, "user_item", RemoveRow("user_item", row));
				return null;
			}
			Changed(reply, "user_item", row);
			return row;
		}

		JObj GiveUnit(JObj reply, int masterUnitId)
		{
			var unit = AddRow("user_unit", new JObj
			{
				["master_unit_id"] = masterUnitId, ["lv"] = 1, ["exp"] = 0, ["plus"] = 0, ["up_count"] = 0, ["favorite"] = 0,
				["add_hp"] = 0, ["add_atk"] = 0, ["add_def"] = 0, ["add_spd"] = 0, ["add_mat"] = 0, ["add_mdf"] = 0,
			});
			Changed(reply, "user_unit", unit);
			var book = Row(Sec("user_unit_book"), "master_unit_id", masterUnitId);
			if (book == null) book = AddRow("user_unit_book", new JObj { ["master_unit_id"] = masterUnitId, ["get_flg"] = 2 });
			book["get_flg"] = 2;
			Changed(reply, "user_unit_book", book);
			return unit;
		}

		/// <summary>Takes a cost (type, id, value); false when the player has too little.</summary>
		bool Pay(JObj reply, int type, int id, int value)
		{
			if (value <= 0) return true;
			switch (type)
			{
				case 1:
					var row = Row(Sec("user_item"), "master_item_id", id);
					if (row == null || Int(row, "count") < value) return false;
					GiveItem(reply, id, -value);
					return true;
				case 2: return PayStatus("game_money", value);
				case 3:
					// free stones first, then paid ones
					int free = StatusInt("free_stone"), paid = StatusInt("pay_stone");
					if (free + paid < value) return false;
					int fromFree = Math.Min(free, value);
					AddStatus("free_stone", -fromFree);
					AddStatus("pay_stone", -(value - fromFree));
					return true;
				case 4: return PayStatus("pay_stone", value);
				case 6: return PayStatus("crystal", value);
				case 8: return PayStatus("friend_point", value);
				case 7: return PayStatus("arena_medal", value);
			}
			return false;
		}

		bool PayStatus(string key, int value)
		{
			if (StatusInt(key) < value) return false;
			AddStatus(key, -value);
			return true;
		}

		/// <summary>Adds user exp and raises the level by master_level's need_exp (the level's AP refills).</summary>
		void AddUserExp(int exp)
		{
			AddStatus("exp", exp);
			while (true)
			{
				int level = StatusInt("level");
				var next = Row(Master("master_level"), "level", level + 1);
				var now = Row(Master("master_level"), "level", level);
				if (next == null || now == null || StatusInt("exp") < TotalUserExp(level)) break;
				Status["level"] = level + 1;
				Status["now_ap"] = Math.Max(StatusInt("now_ap"), Int(next, "ap"));
			}
		}

		/// <summary>Exp needed to leave `level` (the sum of need_exp up to it).</summary>
		int TotalUserExp(int level) => Master("master_level").OfType<JObj>().Where(x => Int(x, "level") <= level).Sum(x => Int(x, "need_exp"));

		/// <summary>Adds exp to a user unit and raises its lv by master_level_unit (rare, level, need_exp), up to the rare's max level.</summary>
		void AddUnitExp(JObj reply, JObj unit, int exp)
		{
			var master = MasterRow("master_unit", Int(unit, "master_unit_id"));
			int rare = Int(master, "rare", 1);
			int maxLv = DefineInt("USER_UNIT_LEVEL_MAX_RARE_" + rare, 99);
			unit["exp"] = Int(unit, "exp") + exp;
			while (Int(unit, "lv") < maxLv)
			{
				// the exp from lv to lv + 1 is level lv + 1's need_exp, as the client reads it (BaseUnitModel.nextLevel)
				var row = Master("master_level_unit").OfType<JObj>().FirstOrDefault(x => Int(x, "rare") == rare && Int(x, "level") == Int(unit, "lv") + 1);
				if (row == null || Int(unit, "exp") < Int(row, "need_exp")) break;
				unit["exp"] = Int(unit, "exp") - Int(row, "need_exp");
				unit["lv"] = Int(unit, "lv") + 1;
			}
			Changed(reply, "user_unit", unit);
		}

		int DefineInt(string key, int def)
		{
			var row = Master("master_define").OfType<JObj>().FirstOrDefault(x => Str(x, "key") == key);
			return row != null && int.TryParse(Str(row, "value"), out var v) ? v : def;
		}

		bool CheckUnit(int userUnitId) => ById(Sec("user_unit"), userUnitId) != null;

		/// <summary>Advances mission values of a type and marks them cleared at value1.</summary>
		void MissionProgress(JObj reply, int type, int add)
		{
			foreach (var master in Rows(Master("master_mission"), "type", type))
			{
				var row = Row(Sec("user_mission"), "master_mission_id", Int(master, "id"));
				if (row == null || Int(row, "clear") == 1) continue;
				row["value"] = Int(row, "value") + add;
				if (int.TryParse(Str(master, "value1"), out var goal) && Int(row, "value") >= goal) row["clear"] = 1;
				Changed(reply, "user_mission", row);
			}
		}
	}
}
