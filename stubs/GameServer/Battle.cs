// Stand-in for the game's server: quests and dungeons. battle/execute starts a quest (a dungeon
// is one quest per section; its AP is paid at the first section, AP stones making up what AP lacks),
// battle/get_quiz_data hands out the dungeon's questions (is_review: the ones the player has answered),
// battle/result adds exp and the quest's drops, dungeon/end clears it; both note the answered questions
// and count them, right or wrong, by major category.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using JArr = System.Text.Json.Nodes.JsonArray;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		JObj QuestAction => Obj("user_quest_action");
		JObj DungeonAction => Obj("user_dungeon_action");

		JObj BattleExecute(Req r)
		{
			var quest = MasterRow("master_quest", r.I("master_quest_id"));
			if (quest == null) return Error(500, "No such quest.");
			int dungeonId = Int(quest, "master_dungeon_id");
			var dungeon = MasterRow("master_dungeon", dungeonId);
			int party = r.I("select_number", 1);
			var reply = Ok();
			if (Int(DungeonAction, "master_dungeon_id") != dungeonId && !StartDungeon(reply, dungeon, party)) return Error(501, "Not enough AP.");
			// one enemy per phase (the quest's master_enemy_id); the last phase drops the quest's item and unit
			int phases = Math.Max(1, Int(quest, "battle_count", 1));
			var enemy = MasterRow("master_enemy", Int(quest, "master_enemy_id"));
			int money = 10 * Math.Max(1, Int(enemy, "level", 1));
			var troops = new List<string>(); var moneys = new List<string>(); var items = new List<string>(); var units = new List<string>();
			for (int i = 1; i <= phases; i++)
			{
				bool last = i == phases;
				troops.Add(Int(quest, "master_enemy_id").ToString());
				moneys.Add(money.ToString());
				items.Add(last && Str(quest, "drop_item") != "" ? Str(quest, "drop_item") : "0:0");
				units.Add(last && Int(quest, "drop_unit") > 0 ? Int(quest, "drop_unit") + ":1" : "0");
			}
			U["user_quest_action"] = new JObj
			{
				["master_quest_id"] = Int(quest, "id"), ["token"] = "quest-" + Int(quest, "id") + "-" + rng.Next(100000, 999999),
				["party_number"] = party, ["troops"] = string.Join(",", troops), ["moneys"] = string.Join(",", moneys),
				["items"] = string.Join(",", items), ["units"] = string.Join(",", units),
			};
			Touch("user_quest_action", "user_dungeon_action", "user_status");
			return reply;
		}

		/// <summary>Starts a dungeon: pays its AP, the AP short in AP stones (MASTER_ITEM_ID_AP_STONE, one per AP);
		/// a review world's start counts today's reviews. Its sections are then played with battle/execute.</summary>
		bool StartDungeon(JObj reply, JObj dungeon, int party)
		{
			int ap = Int(dungeon, "ap"), lack = ap - StatusInt("now_ap");
			if (lack > 0 && !Pay(reply, 1, DefineInt("MASTER_ITEM_ID_AP_STONE", 0), lack)) return false;
			AddStatus("now_ap", -Math.Min(ap, StatusInt("now_ap")));
			Status["last_ap_heal"] = Now();
			if (Int(MasterRow("master_world", Int(dungeon, "master_world_id")), "type") == 7)
			{
				if (!Str(Status, "last_review_date").StartsWith(Now().Substring(0, 10))) Status["review_count"] = 0;
				AddStatus("review_count", 1);
				Status["last_review_date"] = Now();
			}
			U["user_dungeon_action"] = new JObj
			{
				["master_dungeon_id"] = Int(dungeon, "id"), ["party_number"] = party, ["quest_clear_count"] = 0, ["continue_count"] = 0,
				["reserve_continue_status"] = 0, ["stone_rate"] = 100, ["is_all_right"] = 0,
			};
			EndQuest();
			Touch("user_quest_action", "user_dungeon_action", "user_status");
			return true;
		}

		JObj DungeonExecute(Req r)
		{
			var dungeon = MasterRow("master_dungeon", r.I("master_dungeon_id"));
			if (dungeon == null) return Error(503, "No such dungeon.");
			var reply = Ok();
			if (!StartDungeon(reply, dungeon, r.I("select_number", 1))) return Error(501, "Not enough AP.");
			return reply;
		}

		/// <summary>The helpers (NPC units of helpers.json) offered for a dungeon.</summary>
		JObj DungeonGetHelper(Req r)
		{
			var reply = Ok();
			reply["helper_list"] = Copy(H["helper_list"] as JArr ?? new JArr());
			return reply;
		}

		/// <summary>The questions of the current dungeon's categories (quiz.json dungeon_category), shuffled; all of them when none match.
		/// is_review 1: the questions the player has answered (user_answer, kept by battle/result and dungeon/end), none when none.</summary>
		JObj BattleGetQuizData(Req r)
		{
			int dungeonId = Int(DungeonAction, "master_dungeon_id");
			var cats = Rows(Q["dungeon_category"] as JArr ?? new JArr(), "master_dungeon_id", dungeonId).Select(x => Int(x, "master_question_category_id")).ToList();
			var all = (Q["master_question"] as JArr ?? new JArr()).OfType<JObj>().ToList();
			List<JObj> pick;
			if (r.I("is_review") == 1)
			{
				var answered = Sec("user_answer").OfType<JObj>().Select(x => Int(x, "master_question_id")).ToList();
				pick = all.Where(x => answered.Contains(Int(x, "id"))).ToList();
			}
			else
			{
				pick = all.Where(x => cats.Contains(Int(x, "master_question_category_id"))).ToList();
				if (pick.Count == 0) pick = all;
			}
			var list = new JArr();
			foreach (var q in pick.OrderBy(x => rng.Next())) list.Add(Copy(q));
			var reply = Ok();
			reply["master_question"] = list;
			return reply;
		}

		/// <summary>Every question of quiz.json, shuffled (the arena's and the co-op battles').</summary>
		JObj AllQuizData(Req r)
		{
			var list = new JArr();
			foreach (var q in (Q["master_question"] as JArr ?? new JArr()).OfType<JObj>().OrderBy(x => rng.Next())) list.Add(Copy(q));
			var reply = Ok();
			reply["master_question"] = list;
			return reply;
		}

		JObj AdminAnimations(Req r)
		{
			var reply = Ok();
			reply["master_animation"] = Copy(Master("master_animation"));
			return reply;
		}

		/// <summary>The questions named in master_question_id_list_json.</summary>
		JObj AdminQuizData(Req r)
		{
			var ids = r.Ints("master_question_id_list_json");
			var list = new JArr();
			foreach (var q in (Q["master_question"] as JArr ?? new JArr()).OfType<JObj>().Where(x => ids.Contains(Int(x, "id")))) list.Add(Copy(q));
			var reply = Ok();
			reply["master_question"] = list;
			return reply;
		}

		JObj BattleResult(Req r)
		{
			var reply = Ok();
			bool clear = false;
			try
			{
				var data = JsonNode.Parse(AESCryption.Decrypt(r.S("r_data")));
				clear = Int(data, "is_clear") == 1;
			}
			catch (Exception) { }
			NoteAnswers(r, reply);
			var quest = MasterRow("master_quest", Int(QuestAction, "master_quest_id"));
			var addUnits = new JArr();
			int userExp = 0, unitExp = 0;
			if (clear && quest != null)
			{
				int phases = Math.Max(1, Int(quest, "battle_count", 1));
				userExp = 10 * phases;
				unitExp = 20 * phases;
				AddUserExp(userExp);
				var party = Row(Sec("user_party"), "number", Int(QuestAction, "party_number", 1));
				for (int m = 1; m <= 4; m++)
				{
					var unit = ById(Sec("user_unit"), Int(party, "member_" + m));
					if (unit != null) AddUnitExp(reply, unit, unitExp);
				}
				// drops: moneys per phase, items "id:count", units "id:n"
				foreach (var phase in Str(QuestAction, "moneys").Split(','))
					foreach (var m in phase.Split('_'))
						if (int.TryParse(m, out var g)) AddStatus("game_money", g);
				foreach (var phase in Str(QuestAction, "items").Split(','))
					foreach (var it in phase.Split('_'))
					{
						var col = it.Split(':');
						if (col.Length == 2 && int.TryParse(col[0], out var id) && id > 0 && int.TryParse(col[1], out var n)) GiveItem(reply, id, n);
					}
				foreach (var phase in Str(QuestAction, "units").Split(','))
					foreach (var u in phase.Split('_'))
						if (int.TryParse(u.Split(':')[0], out var uid) && uid > 0) addUnits.Add(Int(GiveUnit(reply, uid), "id"));
				var uq = Row(Sec("user_quest"), "master_quest_id", Int(quest, "id")) ?? AddRow("user_quest", new JObj { ["master_quest_id"] = Int(quest, "id") });
				uq["clear"] = 1;
				Changed(reply, "user_quest", uq);
				DungeonAction["quest_clear_count"] = Int(DungeonAction, "quest_clear_count") + 1;
				MissionProgress(reply, 2, 1);
			}
			else
			{
				// a lost quest ends the dungeon (the client goes straight home)
				EndActions();
			}
			Touch("user_quest_action", "user_dungeon_action", "user_status");
			reply["add_user_exp"] = userExp;
			reply["add_unit_exp"] = unitExp;
			reply["add_user_unit_id"] = addUnits;
			reply["info_tips"] = null;
			return reply;
		}

		/// <summary>a_data, sent with battle/result and dungeon/end: the answered questions ({question id: [first right, time, ...]}),
		/// kept for the review quiz and counted, right (first right) or wrong, into the user_question_major_category_aggregate row
		/// of the question's major category (master_question_category's master_question_major_category_id); the changed rows are sent.</summary>
		void NoteAnswers(Req r, JObj reply)
		{
			const string aggregate = "user_question_major_category_aggregate";
			var changed = new List<JObj>();
			try
			{
				if (JsonNode.Parse(AESCryption.Decrypt(r.S("a_data"))) is JObj answers)
					foreach (var kv in answers)
					{
						if (!int.TryParse(kv.Key, out var qid)) continue;
						if (Row(Sec("user_answer"), "master_question_id", qid) == null)
							Sec("user_answer").Add(new JObj { ["master_question_id"] = qid });
						var question = ById(Q["master_question"] as JArr ?? new JArr(), qid);
						int major = Int(MasterRow("master_question_category", Int(question, "master_question_category_id")), "master_question_major_category_id");
						if (major <= 0) continue;
						var row = Row(Sec(aggregate), "master_question_major_category_id", major)
							?? AddRow(aggregate, new JObj { ["master_question_major_category_id"] = major, ["right_count"] = 0, ["wrong_count"] = 0 });
						string count = kv.Value is JArr a && a.Count > 0 && (int)a[0] == 1 ? "right_count" : "wrong_count";
						row[count] = Int(row, count) + 1;
						if (!changed.Contains(row)) changed.Add(row);
					}
			}
			catch (Exception) { }
			foreach (var row in changed) Changed(reply, aggregate, row);
		}

		/// <summary>Ends the dungeon: cleared when every section was won; first clear gives master_dungeon_option's reward,
		/// a new best score the score rewards up to it.
		/// The player's user_dungeon row is sent either way (made, uncleared, at the first try).</summary>
		JObj DungeonEnd(Req r)
		{
			var reply = Ok();
			// the answers come on a loss as on a win (a lost quest sends no battle/result)
			NoteAnswers(r, reply);
			int dungeonId = Int(DungeonAction, "master_dungeon_id");
			var dungeon = MasterRow("master_dungeon", dungeonId);
			int sections = Rows(Master("master_quest"), "master_dungeon_id", dungeonId).Count;
			bool clear = dungeon != null && sections > 0 && Int(DungeonAction, "quest_clear_count") >= sections;
			bool first = false;
			var firstRewards = new JArr();
			// the player's row of the dungeon, cleared or not
			var ud = dungeon == null ? null : Row(Sec("user_dungeon"), "master_dungeon_id", dungeonId);
			if (dungeon != null && ud == null) ud = AddRow("user_dungeon", new JObj { ["master_dungeon_id"] = dungeonId, ["clear"] = 0, ["s_clear"] = 0, ["score"] = 0 });
			if (clear)
			{
				first = Int(ud, "clear") == 0;
				ud["clear"] = 1;
				// a new best score gives the score rewards (master_challenge_dungeon_reward type 2) it passes
				int best = Int(ud, "score");
				ud["score"] = Math.Max(best, r.I("score"));
				foreach (var reward in Rows(Master("master_challenge_dungeon_reward"), "master_dungeon_id", dungeonId))
					if (Int(reward, "type") == 2 && Int(reward, "value") > best && Int(reward, "value") <= Int(ud, "score"))
						Give(reply, Int(reward, "reward_type"), Int(reward, "reward_id"), Int(reward, "reward_value"));
				if (first)
				{
					var opt = Row(Master("master_dungeon_option"), "master_dungeon_id", dungeonId);
					if (opt != null && Int(opt, "clear_reward_type") > 0)
					{
						Give(reply, Int(opt, "clear_reward_type"), Int(opt, "clear_reward_id"), Int(opt, "clear_reward_value"));
						firstRewards.Add(Reward(Int(opt, "clear_reward_type"), Int(opt, "clear_reward_id"), Int(opt, "clear_reward_value")));
					}
				}
				MissionProgress(reply, 1, 1);
			}
			if (ud != null) Changed(reply, "user_dungeon", ud);
			reply["clear_flag"] = clear;
			reply["first_clear_flag"] = first;
			reply["first_clear_reward"] = firstRewards;
			reply["first_clear_stone"] = firstRewards.OfType<JObj>().Where(x => Int(x, "reward_type") == 3).Sum(x => Int(x, "reward_value"));
			reply["normal_add_stone"] = 0;
			reply["s_clear_flag"] = false;
			reply["a_clear_flag"] = false;
			reply["s_clear_reward"] = new JArr();
			reply["s_clear_reward_first"] = false;
			reply["treasure_reward"] = new JArr();
			reply["use_ap"] = Int(dungeon, "ap");
			reply["info_tips"] = null;
			if (reply["replace-user_dungeon"] == null) reply["replace-user_dungeon"] = new JArr();
			EndActions();
			Touch("user_quest_action", "user_dungeon_action", "user_status");
			return reply;
		}

		void EndQuest()
		{
			U["user_quest_action"] = new JObj { ["master_quest_id"] = -1, ["token"] = "", ["party_number"] = -1, ["troops"] = "", ["moneys"] = "", ["items"] = "", ["units"] = "" };
		}

		/// <summary>No quest and no dungeon under way.</summary>
		void EndActions()
		{
			EndQuest();
			U["user_dungeon_action"] = new JObj { ["master_dungeon_id"] = -1, ["party_number"] = -1, ["quest_clear_count"] = 0, ["continue_count"] = 0, ["reserve_continue_status"] = -1, ["stone_rate"] = 100, ["is_all_right"] = 0 };
		}

		/// <summary>Continuing after a loss costs CONSUME_REVIVE_BATTLE stones.</summary>
		JObj BattleRevive(Req r)
		{
			var reply = Ok();
			if (!Pay(reply, 3, 1, DefineInt("CONSUME_REVIVE_BATTLE", 1))) return Error(502, "Not enough stones.");
			DungeonAction["continue_count"] = Int(DungeonAction, "continue_count") + 1;
			DungeonAction["reserve_continue_status"] = 0;
			Touch("user_dungeon_action");
			return reply;
		}

		JObj BattleReserveRevive(Req r)
		{
			DungeonAction["reserve_continue_status"] = 1;
			Touch("user_dungeon_action");
			return Ok();
		}
	}
}
