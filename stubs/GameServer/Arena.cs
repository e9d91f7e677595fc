// Stand-in for the game's server: the arena. The server holds one player, so the opponents are
// NPC users made from the helpers of data/helpers.json: arena/begin picks one for the chosen rank,
// arena/end adds rank points, event points and the rank's medals, the rankings list the player
// among the helpers, and the guilds (the player's and the NPC guilds) by their members' event points;
// the last season's rankings are the rows that data/helpers.json and data/guilds.json hold (arena_ranking).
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
		JObj ArenaStatus => Obj("user_arena_status");
		/// <summary>The opponent of the arena battle under way (the reply fields of arena/begin), null when none.</summary>
		JObj arenaRival;
		int arenaRankId;

		void AddArenaScenes(Dictionary<string, Func<Req, JObj>> d)
		{
			d["arena/begin"] = ArenaBegin;
			d["arena/get_battle_data"] = ArenaGetBattleData;
			d["arena/get_quiz_data"] = AllQuizData;
			d["arena/end"] = ArenaEnd;
			d["arena/get_user_ranking"] = r => ArenaUserRanking(r, false);
			d["arena/get_rank_point_user_ranking"] = r => ArenaUserRanking(r, true);
			d["arena/get_guild_ranking"] = ArenaGuildRanking;
		}

		/// <summary>The helpers as NPC users: user_id, name, level, titles and their one unit.</summary>
		List<JObj> ArenaNpcs() => Helpers.OfType<JObj>().ToList();

		JObj NpcStatus(JObj h) => new JObj
		{
			["user_id"] = Int(h, "user_id"), ["name"] = Str(h, "player_name"), ["level"] = Int(h, "lv", 1),
			["front_master_title_id"] = Int(h, "front_master_title_id"), ["back_master_title_id"] = Int(h, "back_master_title_id"),
		};

		JObj NpcParty(JObj h) => new JObj
		{
			["user_id"] = Int(h, "user_id"), ["type"] = 1, ["user_unit_npc_id_1"] = Int(h, "id"), ["user_unit_npc_id_2"] = 0,
			["user_unit_npc_id_3"] = 0, ["user_unit_npc_id_4"] = 0, ["master_item_id_list_json"] = "[]",
		};

		/// <summary>An NPC's points: fixed by its place among the helpers.</summary>
		static int NpcPoint(int index) => 50 * (index + 1);

		JObj ArenaBegin(Req r)
		{
			var rank = MasterRow("master_arena_rank", r.I("master_arena_rank_id"));
			if (rank == null) return Error(1001, "No such arena rank.");
			if (!PayStatus("bp", 1)) return Error(1002, "Not enough BP.");
			var npcs = ArenaNpcs();
			if (npcs.Count == 0) return Error(1003, "No opponent.");
			int index = (Int(rank, "rank", 1) - 1) % npcs.Count;
			var h = npcs[index];
			if (Int(ArenaStatus, "master_arena_rank_id") <= 0) ArenaStatus["master_arena_rank_id"] = Int(rank, "id");
			ArenaStatus["user_party_id"] = r.I("user_party_id");
			arenaRankId = Int(rank, "id");
			arenaRival = new JObj
			{
				["rival_user_party_npc"] = new JArr(NpcParty(h)),
				["rival_user_unit_npc"] = new JArr(Copy(h)),
				["rival_user_status"] = new JArr(NpcStatus(h)),
				["rival_user_arena_status"] = new JArr(new JObj { ["user_id"] = Int(h, "user_id"), ["rank_point"] = NpcPoint(index), ["event_point"] = NpcPoint(index), ["master_arena_rank_id"] = Int(rank, "id") }),
			};
			Touch("user_arena_status", "user_status");
			return ArenaGetBattleData(r);
		}

		JObj ArenaGetBattleData(Req r)
		{
			if (arenaRival == null) return Error(1004, "No arena battle under way.");
			var reply = Ok();
			foreach (var kv in arenaRival) reply[kv.Key] = Copy(kv.Value);
			return reply;
		}

		/// <summary>A win adds 30 rank and event points, a loss takes 10 rank points; the challenged rank's rewards and the event-point rewards passed are given.</summary>
		JObj ArenaEnd(Req r)
		{
			var reply = Ok();
			bool win = false;
			try { win = Int(JsonNode.Parse(AESCryption.Decrypt(r.S("r_data"))), "is_clear") == 1; }
			catch (Exception) { }
			var rank = MasterRow("master_arena_rank", arenaRankId) ?? MasterRow("master_arena_rank", Int(ArenaStatus, "master_arena_rank_id"));
			var a = ArenaStatus;
			int prevEvent = Int(a, "event_point");
			int point = Math.Max(0, Int(a, "rank_point") + (win ? 30 : -10));
			a["rank_point"] = point;
			a["max_rank_point"] = Math.Max(Int(a, "max_rank_point"), point);
			if (win) a["event_point"] = prevEvent + 30;
			a["term_battle_count"] = Int(a, "term_battle_count") + 1;
			int eventId = Int(rank, "master_arena_event_id");
			var reached = Rows(Master("master_arena_rank"), "master_arena_event_id", eventId).Where(x => Int(x, "need_rank_point") <= point).OrderBy(x => Int(x, "rank")).LastOrDefault();
			if (reached != null) a["master_arena_rank_id"] = Int(reached, "id");
			var rewards = new List<JsonNode>();
			if (rank != null) rewards.AddRange(RewardList(rank, win ? "win_reward_list_json" : "lose_reward_list_json"));
			foreach (var rw in Rows(Master("master_arena_reward"), "master_arena_event_id", eventId).Where(x => Int(x, "type") == 13 && Int(x, "value") > prevEvent && Int(x, "value") <= Int(a, "event_point")))
				rewards.AddRange(RewardList(rw, "reward_list_json"));
			foreach (var rw in rewards) Give(reply, Int(rw, "reward_type"), Int(rw, "reward_id"), Int(rw, "reward_value"));
			arenaRival = null;
			Touch("user_arena_status", "user_status");
			return reply;
		}

		/// <summary>The rows of a ranking from the asked rank on (count of them; all when no rank and count are asked).</summary>
		static List<JObj> RankingPage(Req r, IEnumerable<JObj> rows) =>
			rows.Where(x => Int(x, "rank") >= r.I("rank", 1)).OrderBy(x => Int(x, "rank")).Take(r.I("count", int.MaxValue)).ToList();

		/// <summary>The guilds (Guild.cs) ordered by event points, the sum of their members' (the player's and the NPCs' as in the
		/// user ranking); the client joins the ranking rows (type 3: this season) to the guilds by guild_id. is_old 1: the last
		/// season's rows (type 4) of data/guilds.json.</summary>
		JObj ArenaGuildRanking(Req r)
		{
			var all = new List<JObj>();
			if (r.I("is_old") == 1)
				all.AddRange(guildArenaRanking.OfType<JObj>().Where(x => Int(x, "type") == 4).Select(x => (JObj)Copy(x)));
			else
			{
				var npcs = ArenaNpcs();
				int Point(int userId) => userId == UserId ? Int(ArenaStatus, "event_point") : NpcPoint(npcs.FindIndex(h => Int(h, "user_id") == userId));
				int n = 0;
				foreach (var g in guilds.Select(g => (id: Int(g, "id"), point: Members(g).Sum(m => Point(Int(m, "user_id"))))).OrderByDescending(x => x.point))
					all.Add(new JObj { ["guild_id"] = g.id, ["type"] = 3, ["rank"] = ++n, ["is_active"] = 1, ["value"] = g.point });
			}
			var ranking = new JArr(); var rows = new JArr();
			foreach (var row in RankingPage(r, all))
			{
				ranking.Add(row);
				var g = GuildById(Int(row, "guild_id"));
				if (g != null) rows.Add(GuildRow(g));
			}
			var reply = Ok();
			reply["ranking_cache_guild_ranking"] = ranking;
			reply["ranking_guild"] = rows;
			return reply;
		}

		/// <summary>The player (with the first party) and the NPCs ordered by event points (or by rank points); type 1: this season.
		/// is_old 1: the last season's rows (type 2) of data/helpers.json.</summary>
		JObj ArenaUserRanking(Req r, bool byRankPoint)
		{
			string key = byRankPoint ? "rank_point" : "event_point";
			var npcs = ArenaNpcs();
			var me = new JObj
			{
				["user_id"] = UserId, ["name"] = Str(Status, "name"), ["level"] = Int(Status, "level", 1),
				["front_master_title_id"] = Int(Status, "front_master_title_id"), ["back_master_title_id"] = Int(Status, "back_master_title_id"),
			};
			var all = new List<JObj>();
			if (r.I("is_old") == 1)
				all.AddRange((H["arena_ranking"] as JArr ?? new JArr()).OfType<JObj>().Where(x => Int(x, "type") == 2).Select(x => (JObj)Copy(x)));
			else
			{
				var points = npcs.Select((h, i) => (userId: Int(h, "user_id"), point: NpcPoint(i))).ToList();
				points.Add((Int(me, "user_id"), Int(ArenaStatus, key)));
				int n = 0;
				foreach (var x in points.OrderByDescending(x => x.point))
					all.Add(new JObj { ["user_id"] = x.userId, ["type"] = 1, ["rank"] = ++n, ["is_active"] = 1, ["value"] = x.point, ["data"] = x.point });
			}
			var ranking = new JArr(); var statuses = new JArr(); var parties = new JArr(); var units = new JArr();
			foreach (var row in RankingPage(r, all))
			{
				ranking.Add(row);
				int userId = Int(row, "user_id");
				if (userId == Int(me, "user_id"))
				{
					statuses.Add(me);
					// the player's first party, as an NPC user's
					var party = Row(Sec("user_party"), "number", 1);
					var myParty = new JObj { ["user_id"] = userId, ["type"] = 1, ["master_item_id_list_json"] = "[]" };
					for (int m = 1; m <= 4; m++)
					{
						myParty["user_unit_npc_id_" + m] = Int(party, "member_" + m);
						var unit = ById(Sec("user_unit"), Int(party, "member_" + m));
						if (unit != null) { var u = (JObj)Copy(unit); u["is_active"] = 1; units.Add(u); }
					}
					parties.Add(myParty);
					continue;
				}
				var h = npcs.FirstOrDefault(x => Int(x, "user_id") == userId);
				if (h == null) continue;
				statuses.Add(NpcStatus(h));
				parties.Add(NpcParty(h));
				units.Add(Copy(h));
			}
			var reply = Ok();
			reply["ranking_cache_user_ranking"] = ranking;
			reply["ranking_user_status"] = statuses;
			reply["ranking_user_party_npc"] = parties;
			reply["ranking_user_unit_npc"] = units;
			return reply;
		}
	}
}
