// Stand-in for the game's server: co-op battles (battle_server/*), played over HTTP with polling. The server
// holds one player, so a room's other members are NPC users made from the helpers of data/helpers.json:
// battle_server/begin makes a room for an event (coop_master_event) with the player as host and the helpers
// beside, up to the event's max_entries; on each sync every helper deals its unit's attack to the boss;
// execute adds the player's damage and stamps; result gives a won room's rewards, end closes a lost one.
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
				// entry_status 2: a room the player fought in (CoopHistoryModels lists these)
				row["entry_status"] = 2;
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

		static List<JObj> Members(JObj room) => (room["members"] as JArr).OfType<JObj>().ToList();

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

		static string AddSeconds(string date, int seconds) => DateTime.Parse(date).AddSeconds(seconds).ToString("yyyy-MM-dd HH:mm:ss");

		/// <summary>A new room for the event: the player hosts it, the helpers fill the other places; the event's cp is paid.</summary>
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
			int hp = BossHp(boss);
			var members = new JArr(new JObj { ["user_id"] = UserId, ["user_name"] = Str(Status, "name"), ["user_mode"] = 1, ["damage"] = 0 });
			foreach (var h in Helpers.OfType<JObj>().Take(Math.Max(0, Int(ev, "max_entries", 1) - 1)))
				members.Add(new JObj
				{
					["user_id"] = Int(h, "user_id"), ["user_name"] = Str(h, "player_name"), ["user_mode"] = 2, ["damage"] = 0,
					["attack"] = Int(MasterRow("master_unit", Int(h, "master_unit_id")), "atk"), ["last_access_date"] = Now(),
				});
			var room = AddRow("coop_room", new JObj
			{
				["room_key"] = key, ["coop_master_event_id"] = Int(ev, "id"), ["help_team_name"] = Str(Status, "name"),
				["max_hp"] = hp, ["now_hp"] = hp, ["start_date"] = Now(), ["end_date"] = AddSeconds(Now(), Int(ev, "time")),
				["valid_date"] = AddSeconds(Now(), Int(ev, "time") + 86400), ["help_mode"] = 0, ["in_history"] = false, ["rewarded"] = false,
				["members"] = members, ["actions"] = new JArr(),
			});
			EnterRoom(room, r.I("select_number", 1));
			return CoopReply();
		}

		/// <summary>The boss's hp: its unit's hp at its level, for a full room.</summary>
		int BossHp(JObj boss) => Int(MasterRow("master_unit", Int(boss, "master_unit_id")), "hp") * Math.Max(1, Int(boss, "level", 1));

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
