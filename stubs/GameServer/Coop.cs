// Stand-in for the game's server: co-op battles (battle_server/*), played over HTTP with polling. The server
// holds one player, so a room's other members are NPC users made from the helpers of data/helpers.json:
// battle_server/begin makes a room for an event (coop_master_event) with the player as host and the helpers
// in it, up to the event's max_entries; on each sync every helper hits the boss (its unit's attack less the
// boss's defence); execute adds the player's damage and stamps; result gives a won room's rewards; end leaves
// a room that is not won; search_room, entry and retry find a room and go (back) into it.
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
		/// <summary>The rooms, kept by the server only: the room's fields, its "members" and its "actions".</summary>
		JArr CoopRooms => Sec("coop_room");
		JObj CoopStatus => Obj("coop_user_status");

		void AddCoopScenes(Dictionary<string, Func<Req, JObj>> d)
		{
			d["battle_server/data_load"] = r => CoopReply();
			d["battle_server/begin"] = CoopBegin;
			d["battle_server/recovery_cp"] = CoopRecoveryCp;
			d["battle_server/sync"] = CoopSync;
			d["battle_server/execute"] = CoopExecute;
			d["battle_server/get_quiz_data"] = AllQuizData;
			d["battle_server/result"] = CoopResult;
			d["battle_server/end"] = CoopEnd;
			d["battle_server/search_room"] = CoopSearchRoom;
			d["battle_server/entry"] = CoopEntry;
			d["battle_server/retry"] = CoopRetry;
			d["battle_server/send_help"] = CoopSendHelp;
		}

		/// <summary>The player's co-op sections: status, room under way, events cleared, history and help requests.</summary>
		JObj CoopReply()
		{
			var reply = Ok();
			Touch("coop_user_status", "coop_user_action", "coop_user_event");
			if (U["coop_user_action"] == null) LeaveRoom();
			Sec("coop_user_event");
			var history = new JArr();
			var help = new JArr();
			foreach (var room in CoopRooms.OfType<JObj>())
			{
				if ((bool?)room["in_history"] == true) history.Add(RoomRow(room, true));
				if (Int(room, "help_mode") > 0 && Int(room, "now_hp") > 0) help.Add(RoomRow(room, false));
			}
			reply["game_history"] = history;
			reply["game_help"] = help;
			return reply;
		}

		/// <summary>A room as a history row (CoopHistoryModel) or a help row (CoopHelpModel).</summary>
		JObj RoomRow(JObj room, bool history)
		{
			var row = new JObj
			{
				["id"] = Int(room, "id"), ["user_id"] = Int(room, "user_id"), ["now_hp"] = Int(room, "now_hp"), ["max_hp"] = Int(room, "max_hp"),
				["coop_master_event_id"] = Int(room, "coop_master_event_id"), ["entry_count"] = Members(room).Count,
				["now_entry_count"] = Members(room).Count, ["help_team_name"] = Str(room, "help_team_name"), ["room_key"] = Str(room, "room_key"),
				["start_date"] = Str(room, "start_date"), ["end_date"] = Str(room, "end_date"),
			};
			if (history)
			{
				// entry_status 1: a room the player joined (CoopHistoryModels lists these)
				row["entry_status"] = 1;
				row["valid_date"] = Str(room, "valid_date");
				row["help_mode"] = Int(room, "user_id") == UserId ? Int(room, "help_mode") : -1;
			}
			else
			{
				row["is_friend"] = 0;
				row["is_guild_member"] = 0;
			}
			return row;
		}


		/// <summary>No room under way.</summary>
		void LeaveRoom()
		{
			U["coop_user_action"] = new JObj
			{
				["room_id"] = 0, ["user_room_id"] = 0, ["room_key"] = "", ["party_number"] = 0, ["troops"] = "", ["master_event_id"] = 0,
				["help_mode"] = -1, ["valid_room"] = false, ["end_date"] = "",
			};
			Touch("coop_user_action");
		}

		/// <summary>The player goes into a room: it becomes the room under way (the room's id is also the player's user_room_id).</summary>
		void EnterRoom(JObj room, int party)
		{
			var player = Members(room).FirstOrDefault(m => Int(m, "user_id") == UserId);
			if (player == null)
				(room["members"] as JArr).Add(player = new JObj { ["user_id"] = UserId, ["user_name"] = Str(Status, "name"), ["user_mode"] = 2, ["damage"] = 0 });
			player["last_access_date"] = Now();
			U["coop_user_action"] = new JObj
			{
				["room_id"] = Int(room, "id"), ["user_room_id"] = Int(room, "id"), ["room_key"] = Str(room, "room_key"), ["party_number"] = party,
				["troops"] = Int(CoopEvent(room), "master_enemy_troop_id").ToString(), ["master_event_id"] = Int(room, "coop_master_event_id"),
				["help_mode"] = Int(player, "user_mode") == 1 ? Int(room, "help_mode") : -1, ["valid_room"] = true, ["end_date"] = Str(room, "end_date"),
			};
			Touch("coop_user_action", "coop_user_status");
		}

		JObj CoopEvent(JObj room) => MasterRow("coop_master_event", Int(room, "coop_master_event_id"));

		static string AddSeconds(string date, int seconds) => Date(date).AddSeconds(seconds).ToString("yyyy-MM-dd HH:mm:ss");

		/// <summary>
		/// A new room for the event: the player hosts it, the helpers join it up to max_entries (each hits the boss with
		/// its unit's attack less the boss's defence); the boss's hp is its unit's hp for each place; the event's cp is paid.
		/// </summary>
		JObj CoopBegin(Req r)
		{
			var ev = MasterRow("coop_master_event", r.I("coop_master_event_id"));
			if (ev == null) return Error(1101, "No such co-op event.");
			var boss = MasterRow("master_enemy", Int(ev, "master_enemy_troop_id"));
			if (boss == null) return Error(1102, "No such enemy.");
			if (Int(CoopStatus, "now_cp") < Int(ev, "cp")) return Error(1103, "Not enough CP.");
			CoopStatus["now_cp"] = Int(CoopStatus, "now_cp") - Int(ev, "cp");
			CoopStatus["cp_lastdate"] = Now();
			CoopStatus["all_entry_count"] = Int(CoopStatus, "all_entry_count") + 1;
			string key;
			do key = rng.Next(10000, 100000).ToString(); while (CoopRooms.OfType<JObj>().Any(x => Str(x, "room_key") == key));
			var bossUnit = MasterRow("master_unit", Int(boss, "master_unit_id"));
			int hp = Int(bossUnit, "hp") * Math.Max(1, Int(ev, "max_entries", 1));
			var members = new JArr(new JObj { ["user_id"] = UserId, ["user_name"] = Str(Status, "name"), ["user_mode"] = 1, ["damage"] = 0 });
			foreach (var h in Helpers.OfType<JObj>().Take(Math.Max(0, Int(ev, "max_entries", 1) - 1)))
				members.Add(new JObj
				{
					["user_id"] = Int(h, "user_id"), ["user_name"] = Str(h, "player_name"), ["user_mode"] = 2, ["damage"] = 0,
					["hit"] = Math.Max(1, Int(MasterRow("master_unit", Int(h, "master_unit_id")), "atk") - Int(bossUnit, "def")), ["last_access_date"] = Now(),
				});
			var room = AddRow("coop_room", new JObj
			{
				["room_key"] = key, ["coop_master_event_id"] = Int(ev, "id"), ["help_team_name"] = Str(Status, "name"),
				["max_hp"] = hp, ["now_hp"] = hp, ["start_date"] = Now(), ["end_date"] = AddSeconds(Now(), Int(ev, "time")),
				["valid_date"] = AddSeconds(Now(), Int(ev, "time") + 86400), ["help_mode"] = 0, ["in_history"] = false,
				["members"] = members, ["actions"] = new JArr(),
			});
			EnterRoom(room, r.I("select_number", 1));
			return CoopReply();
		}

		/// <summary>The room under way, null when none.</summary>
		JObj PlayerRoom() => ById(CoopRooms, Int(U["coop_user_action"], "room_id"));

		/// <summary>An action in the room (1 damage, 101 stamp); damage lowers the boss's hp and adds to the member's damage.</summary>
		void RoomAction(JObj room, JObj member, int type, int value)
		{
			var actions = room["actions"] as JArr;
			actions.Add(new JObj { ["id"] = actions.Count + 1, ["user_id"] = Int(member, "user_id"), ["action_type"] = type, ["value_1"] = value, ["create_date"] = Now() });
			if (type != 1 || Int(room, "now_hp") <= 0) return;
			room["now_hp"] = Math.Max(0, Int(room, "now_hp") - value);
			member["damage"] = Int(member, "damage") + value;
			if (Int(room, "now_hp") == 0) room["clear_date"] = Now();
		}

		/// <summary>The members, each with their damage rank (1: the most damage, the MVP).</summary>
		JArr RoomUserInfo(JObj room)
		{
			var list = new JArr();
			var byDamage = Members(room).OrderByDescending(m => Int(m, "damage")).ToList();
			foreach (var m in Members(room))
				list.Add(new JObj
				{
					["user_id"] = Int(m, "user_id"), ["user_name"] = Str(m, "user_name"), ["user_mode"] = Int(m, "user_mode"),
					["last_access_date"] = Str(m, "last_access_date"), ["damage"] = Int(m, "damage"), ["damage_rank"] = byDamage.IndexOf(m) + 1,
				});
			return list;
		}

		/// <summary>
		/// The room as the battle sees it: while the boss lives each helper hits it (its "hit"); then the members,
		/// the actions after coop_user_room_action_id (in id order) and the boss's hp (the battle's enemy 1).
		/// </summary>
		JObj CoopSync(Req r)
		{
			var room = PlayerRoom();
			if (room == null) return Error(1105, "No co-op battle under way.");
			foreach (var m in Members(room))
			{
				if (Int(m, "user_id") == UserId) m["last_access_date"] = Now();
				else if (Int(room, "now_hp") > 0) RoomAction(room, m, 1, Int(m, "hit"));
			}
			var reply = Ok();
			Touch("coop_user_action");
			reply["coop_user_info"] = RoomUserInfo(room);
			var actions = new JArr();
			foreach (var a in (room["actions"] as JArr).OfType<JObj>().Where(a => Int(a, "id") > r.I("coop_user_room_action_id"))) actions.Add(Copy(a));
			reply["coop_user_room_action"] = actions;
			reply["enemies_status"] = new JArr(new JObj { ["id"] = 1, ["now_hp"] = Int(room, "now_hp"), ["max_hp"] = Int(room, "max_hp") });
			return reply;
		}

		/// <summary>The player's actions (data: the encrypted list of {type, id, value}): damage to the boss and stamps (id).</summary>
		JObj CoopExecute(Req r)
		{
			var room = PlayerRoom();
			var me = room == null ? null : Members(room).FirstOrDefault(m => Int(m, "user_id") == UserId);
			if (me == null) return Error(1105, "No co-op battle under way.");
			JArr list;
			try { list = JsonNode.Parse(AESCryption.Decrypt(Uri.UnescapeDataString(r.S("data")))) as JArr; }
			catch (Exception) { return Error(1106, "Bad action data."); }
			foreach (var a in list.OfType<JObj>())
				RoomAction(room, me, Int(a, "type"), Int(a, "type") == 1 ? Int(a, "value") : Int(a, "id"));
			me["last_access_date"] = Now();
			return Ok();
		}

		/// <summary>
		/// The room's result (room_id): a won room lists its host and MVP rewards (modes 1 and 3; the result names
		/// their winners) and the player's damage reward (2, by the player's damage rank: the event's damage rewards
		/// from the last one for rank 1), and gives the player those the player won, once; the room goes into the
		/// history and the battle is over.
		/// </summary>
		JObj CoopResult(Req r)
		{
			var room = ById(CoopRooms, r.I("room_id"));
			var me = room == null ? null : Members(room).FirstOrDefault(m => Int(m, "user_id") == UserId);
			if (me == null) return Error(1107, "No such room.");
			var reply = Ok();
			var info = RoomUserInfo(room);
			if (Int(room, "now_hp") <= 0 && room["rewards"] == null)
			{
				var ev = CoopEvent(room);
				int rank = Int(info.OfType<JObj>().First(x => Int(x, "user_id") == UserId), "damage_rank");
				var rewards = new JArr();
				void Add(int mode, JsonNode rw, bool won = true)
				{
					if (won) Give(reply, Int(rw, "reward_type"), Int(rw, "reward_id"), Int(rw, "reward_value"));
					var row = Reward(Int(rw, "reward_type"), Int(rw, "reward_id"), Int(rw, "reward_value"));
					row["mode"] = mode;
					row["rank"] = mode == 2 ? rank : 0;
					rewards.Add(row);
				}
				foreach (var rw in RewardList(ev, "host_reward_data")) Add(1, rw, Int(me, "user_mode") == 1);
				var damage = RewardList(ev, "damage_reward_data");
				if (rank <= damage.Count) Add(2, damage[damage.Count - rank]);
				foreach (var rw in RewardList(ev, "mvp_reward_data")) Add(3, rw, rank == 1);
				room["rewards"] = rewards;
				var userEvent = Row(Sec("coop_user_event"), "coop_master_event_id", Int(ev, "id"))
					?? AddRow("coop_user_event", new JObj { ["coop_master_event_id"] = Int(ev, "id"), ["clear"] = 0, ["mvp_clear"] = 0 });
				userEvent["clear"] = Int(userEvent, "clear") + 1;
				if (rank == 1) userEvent["mvp_clear"] = Int(userEvent, "mvp_clear") + 1;
			}
			return EndBattle(reply, room, info);
		}

		/// <summary>The player leaves the battle (a loss, time up or giving up): the room goes into the history and stays open.</summary>
		JObj CoopEnd(Req r)
		{
			var room = PlayerRoom();
			if (room == null) return Error(1105, "No co-op battle under way.");
			return EndBattle(Ok(), room, RoomUserInfo(room));
		}

		/// <summary>The reply of result and end: the room in the history, no battle under way, the members and the room's rewards.</summary>
		JObj EndBattle(JObj reply, JObj room, JArr info)
		{
			room["in_history"] = true;
			if (Int(U["coop_user_action"], "room_id") == Int(room, "id")) LeaveRoom();
			foreach (var kv in CoopReply()) if (reply[kv.Key] == null) reply[kv.Key] = Copy(kv.Value);
			reply["coop_user_info"] = info;
			reply["coop_reward"] = Copy(room["rewards"] ?? new JArr());
			string end = room["clear_date"] != null ? Str(room, "clear_date") : Now();
			reply["coop_result_info"] = new JObj
			{
				["coop_master_event_id"] = Int(room, "coop_master_event_id"),
				["time"] = (int)(Date(end) - Date(Str(room, "start_date"))).TotalSeconds,
			};
			return reply;
		}

		/// <summary>The rooms with the key, as help rows (game_help2).</summary>
		JObj CoopSearchRoom(Req r)
		{
			var reply = Ok();
			var list = new JArr();
			foreach (var room in CoopRooms.OfType<JObj>().Where(x => Str(x, "room_key") == r.S("key"))) list.Add(RoomRow(room, false));
			reply["game_help2"] = list;
			return reply;
		}

		/// <summary>The room is over: its boss beaten or its time up.</summary>
		bool RoomEnded(JObj room) => Int(room, "now_hp") <= 0 || Date(Now()) >= Date(Str(room, "end_date"));

		/// <summary>Joins a room (room_id): error_mode 0 joined, 1 the room is over (or gone), 2 it is full.</summary>
		JObj CoopEntry(Req r)
		{
			var room = ById(CoopRooms, r.I("room_id"));
			int mode = 0;
			if (room == null || RoomEnded(room)) mode = 1;
			else if (!Members(room).Any(m => Int(m, "user_id") == UserId) && Members(room).Count >= Int(CoopEvent(room), "max_entries", 1)) mode = 2;
			if (mode == 0) EnterRoom(room, r.I("select_number", 1));
			var reply = CoopReply();
			reply["error_mode"] = mode;
			return reply;
		}

		/// <summary>Goes back into a room of the history that is not over, for the event's retry_cp.</summary>
		JObj CoopRetry(Req r)
		{
			var room = ById(CoopRooms, r.I("room_id"));
			if (room == null || RoomEnded(room) || !Members(room).Any(m => Int(m, "user_id") == UserId)) return Error(1108, "This room is over.");
			int cp = Int(CoopEvent(room), "retry_cp");
			if (Int(CoopStatus, "now_cp") < cp) return Error(1103, "Not enough CP.");
			CoopStatus["now_cp"] = Int(CoopStatus, "now_cp") - cp;
			CoopStatus["cp_lastdate"] = Now();
			EnterRoom(room, r.I("select_number", 1));
			return CoopReply();
		}

		/// <summary>The host asks for help (type: 1 friends, 2 guild, 4 all) for a room: the room is listed in game_help.</summary>
		JObj CoopSendHelp(Req r)
		{
			var room = ById(CoopRooms, r.I("room_id"));
			if (room == null || Int(room, "user_id") != UserId) return Error(1107, "No such room.");
			room["help_mode"] = Int(room, "help_mode") | r.I("type");
			if (Int(U["coop_user_action"], "room_id") == Int(room, "id")) U["coop_user_action"]["help_mode"] = Int(room, "help_mode");
			return CoopReply();
		}

		/// <summary>CP back to MAX_CP for RECOVERY_CP_STONE stones.</summary>
		JObj CoopRecoveryCp(Req r)
		{
			var reply = CoopReply();
			if (!Pay(reply, 3, 1, DefineInt("RECOVERY_CP_STONE", 1))) return Error(1104, "Not enough stones.");
			CoopStatus["now_cp"] = Math.Max(Int(CoopStatus, "now_cp"), DefineInt("MAX_CP", 5));
			CoopStatus["cp_heal_count"] = Int(CoopStatus, "cp_heal_count") + 1;
			CoopStatus["cp_lastdate"] = Now();
			return reply;
		}
	}
}
