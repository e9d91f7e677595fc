// Stand-in for the game's server: the scenes from the title to Home (user/create, game/data,
// user/check_total_login, login bonus, tutorial steps) and small user settings.
using System;
using System.Linq;
using JArr = System.Text.Json.Nodes.JsonArray;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>The user sections game/data and the login carry (GameDataModel.SetDataForUser).</summary>
		static readonly string[] UserSections =
		{
			"user", "user_status", "user_login", "user_extension", "user_flag", "user_unit", "user_party", "user_item",
			"user_item_shop", "user_quest_action", "user_quest", "user_dungeon", "user_gacha", "user_mail", "user_friend",
			"user_unit_book", "user_dungeon_action", "user_mission", "user_stone", "user_campaign", "user_package",
			"user_arena_status", "user_question_major_category_aggregate", "user_nend_video_ad", "user_title",
		};

		bool created;

		JObj UserCreate(Req r)
		{
			var reply = Ok();
			var user = (JObj)Copy(U["user"]);
			user["game_key"] = Str(S, "game_key");
			reply["user"] = user;
			reply["user_token"] = Str(S, "user_token");
			reply["is_new"] = created ? 0 : 1;
			created = true;
			return reply;
		}

		/// <summary>Everything the client caches: master tables (inline), info tables, the version list, and the user's data.</summary>
		JObj GameData(Req r)
		{
			var reply = Ok();
			reply["now_date"] = Now();
			var versions = new JArr();
			foreach (var kv in M)
			{
				reply[kv.Key] = Copy(kv.Value);
				// type 2: the client saves the table and sends its version next time
				versions.Add(new JObj { ["name"] = kv.Key, ["version"] = 1, ["type"] = 2 });
			}
			foreach (var kv in I) reply[kv.Key] = Copy(kv.Value);
			reply["info_table_version"] = versions;
			PutUser(reply);
			// version_status as AppVersionWindowAction reads it: 0 forced update, 2 optional, 1 up to date
			reply["version_status"] = 1;
			reply["app_version"] = "1.2.4";
			reply["app_url"] = "";
			return reply;
		}

		void PutUser(JObj reply)
		{
			Put(reply, UserSections);
			reply["master_daily_ap"] = Copy(Master("master_daily_ap"));
			reply["user_daily_log"] = Copy(Sec("user_daily_log"));
		}

		JObj CheckTotalLogin(Req r)
		{
			var reply = Ok();
			string today = Now().Substring(0, 10);
			var login = Obj("user_login");
			if (Int(login, "total_count") == 0 || Str(login, "last_bonus_date") != today)
			{
				login["total_count"] = Int(login, "total_count") + 1;
				login["dayfirst_date"] = Now();
				login["last_bonus_date"] = today;
				int interval = Math.Max(1, DefineInt("LOGIN_BONUS_INTERVAL_COUNT", 7));
				foreach (var b in Sec("user_login_bonus").OfType<JObj>())
					b["day_count"] = Int(b, "day_count") % interval + 1;
			}
			// the day's first login has dayfirst_date == last_login_date (UserLoginModel.isDayFirst)
			login["last_login_date"] = Now();
			PutUser(reply);
			PutLoginBonus(reply);
			reply["pay_callback_url"] = BaseUrl + "pay";
			reply["user_token"] = Str(S, "user_token");
			reply["login_info"] = new JObj { ["helper_friend_point"] = 0, ["helper_count"] = 0, ["is_reset_arena_status"] = 0 };
			reply["helper_friend_point"] = 0;
			reply["helper_count"] = 0;
			reply["is_reset_arena_status"] = 0;
			reply["news_version"] = (int?)S["news_version"] ?? 1;
			reply["now_date"] = Now();
			return reply;
		}

		void PutLoginBonus(JObj reply)
		{
			reply["user_login_bonus"] = Copy(Sec("user_login_bonus"));
			reply["master_login_bonus"] = Copy(Master("master_login_bonus"));
			reply["master_login_bonus_reward"] = Copy(Master("master_login_bonus_reward"));
		}

		/// <summary>Gives the day's login bonus once (read_count catches up with total_count).</summary>
		JObj ReadLoginBonus(Req r)
		{
			var reply = Ok();
			var login = Obj("user_login");
			login["read_count"] = Int(login, "total_count");
			Touch("user_login");
			var rewards = new JArr();
			foreach (var b in Sec("user_login_bonus").OfType<JObj>())
			{
				int day = Int(b, "day_count");
				if (Int(b, "day_read_count") >= day) continue;
				b["day_read_count"] = day;
				var rw = Master("master_login_bonus_reward").OfType<JObj>()
					.FirstOrDefault(x => Int(x, "master_login_bonus_id") == Int(b, "master_login_bonus_id") && Int(x, "day_count") == day);
				if (rw == null) continue;
				Give(reply, Int(rw, "reward_type"), Int(rw, "reward_id"), Int(rw, "reward_value"));
				var now = new JObj { ["present_type"] = Int(rw, "reward_type"), ["present_id"] = Int(rw, "reward_id"), ["present_value"] = Int(rw, "reward_value") };
				reply["now_login"] = now;
				var item = Reward(Int(rw, "reward_type"), Int(rw, "reward_id"), Int(rw, "reward_value"));
				item["day_count"] = day;
				item["master_login_bonus_id"] = Int(b, "master_login_bonus_id");
				rewards.Add(item);
			}
			reply["login_bonus"] = rewards;
			PutLoginBonus(reply);
			return reply;
		}

		/// <summary>Takes a daily AP/BP handout from master_daily_ap.</summary>
		JObj UserDailyReceive(Req r)
		{
			int id = r.I("daily_id");
			var daily = ById(Master("master_daily_ap"), id);
			if (daily == null) return Error(100, "No such handout.");
			// open from start_time until before end_time, each day
			string time = Now().Substring(11);
			if (string.CompareOrdinal(time, Str(daily, "start_time")) < 0 || string.CompareOrdinal(time, Str(daily, "end_time")) >= 0) return Error(102, "Not open now.");
			var log = Sec("user_daily_log");
			var row = ById(log, id);
			if (row != null && Str(row, "user_daily").StartsWith(Now().Substring(0, 10))) return Error(101, "Already taken today.");
			if (row == null) { row = new JObj { ["id"] = id }; log.Add(row); }
			row["user_daily"] = Now();
			int type = Int(daily, "type"), num = Int(daily, "num");
			string key = type == 2 ? "bp" : "now_ap";
			AddStatus(key, num);
			if (type == 2) Status["bp_update_date"] = Now(); else Status["last_ap_heal"] = Now();
			var reply = Ok();
			reply["data"] = new JObj { ["receive_time"] = Now(), ["type"] = type, ["user_num"] = StatusInt(key), ["receive_num"] = num };
			reply["user_daily_log"] = Copy(log);
			return reply;
		}

		JObj GetActiveData(Req r)
		{
			var reply = Ok();
			reply["is_coop_help"] = false;
			reply["is_guild_chat_unread"] = false;
			return reply;
		}

		JObj Rename(Req r)
		{
			// the client escapes the name itself before the form does
			string name = Unescape(r.S("name")).Trim();
			if (name.Length == 0) return Error(200, "Please enter a name.");
			Status["name"] = name;
			Touch("user_status");
			return Ok();
		}

		JObj SetTitle(Req r)
		{
			Status["front_master_title_id"] = r.I("front_master_title_id");
			Status["back_master_title_id"] = r.I("back_master_title_id");
			Touch("user_status");
			return Ok();
		}

		JObj SetKeyValue(Req r)
		{
			var reply = Ok();
			int key = r.I("key");
			var row = Row(Sec("user_flag"), "key", key) ?? AddRow("user_flag", new JObj { ["key"] = key });
			row["value"] = r.I("value");
			Changed(reply, "user_flag", row);
			return reply;
		}

		/// <summary>Issues the player's transfer password: a new random one each time, kept in its state (user_converter).</summary>
		JObj UpdatePassword(Req r)
		{
			Obj("user_converter")["password"] = System.Security.Cryptography.RandomNumberGenerator.GetString("abcdefghijkmnpqrstuvwxyz23456789", 8);
			Touch("user_converter");
			return Ok();
		}

		/// <summary>Moves the tutorial on: to tutorial_point when sent, else one step; past 10 it is done (0).</summary>
		JObj TutorialNext(Req r)
		{
			int point = r.Has("tutorial_point") ? r.I("tutorial_point") : StatusInt("tutorial") + 1;
			if (point > 10) point = 0;
			Status["tutorial"] = point;
			Touch("user_status");
			return Ok();
		}

		JObj TutorialEnd(Req r)
		{
			Status["tutorial"] = 0;
			Touch("user_status");
			return Ok();
		}

		JObj GetPrSnsUrl(Req r)
		{
			var reply = Ok();
			reply["url"] = "";
			return reply;
		}

		/// <summary>A watched video gives server.json video_ad_stone stones, once in NEND_VIDEO_AD_WAIT_TIME seconds.</summary>
		JObj WatchVideoAd(Req r)
		{
			var ad = Obj("user_nend_video_ad");
			if (Date(Str(ad, "last_watch_date")).AddSeconds(DefineInt("NEND_VIDEO_AD_WAIT_TIME", 0)) >= Date(Now()))
				return Error(110, "The next video is not ready yet.");
			ad["last_watch_date"] = Now();
			Touch("user_nend_video_ad");
			var reply = Ok();
			int stone = Int(S, "video_ad_stone");
			Give(reply, 3, 1, stone);
			reply["add_stone"] = stone;
			return reply;
		}
	}
}
