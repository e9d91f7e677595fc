// Stand-in for the game's server: the parts that need other players (coop battles, guilds).
// This server has one player, so they answer plainly: no guild, nothing to search, and the
// coop battles closed.
using System;
using System.Collections.Generic;
using JArr = System.Text.Json.Nodes.JsonArray;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		static readonly string[] CoopScenes =
		{
			"battle_server/begin", "battle_server/end", "battle_server/entry", "battle_server/execute", "battle_server/get_quiz_data",
			"battle_server/recovery_cp", "battle_server/result", "battle_server/retry", "battle_server/search_room",
			"battle_server/send_help", "battle_server/sync",
		};

		static readonly string[] GuildScenes =
		{
			"guild/accept_apply_user", "guild/accept_invite_guild", "guild/add_apply_guild", "guild/add_invite_user", "guild/cancel_apply_guild",
			"guild/cancel_invite_user", "guild/create_guild", "guild/destroy_guild", "guild/edit_guild_setting", "guild/get_apply_list",
			"guild/get_guild_chat", "guild/get_guild_members", "guild/get_invite_list", "guild/get_self_apply_list", "guild/get_self_invite_list",
			"guild/join_guild", "guild/leave_guild", "guild/reject_apply_user", "guild/reject_invite_guild", "guild/remove_guild_member",
			"guild/search_guild", "guild/search_guild_by_name", "guild/search_invite_users", "guild/send_guild_chat", "guild/update_guild_member_job",
		};

		/// <summary>Adds the plain answers to the dispatcher.</summary>
		void AddClosedScenes(Dictionary<string, Func<Req, JObj>> d)
		{
			foreach (var s in CoopScenes) d[s] = r => Error(1100, "Coop battles are closed.");
			d["battle_server/data_load"] = r => Ok();
			foreach (var s in GuildScenes) d[s] = r => Error(1200, "Guilds are not open.");
			d["guild/get_guild_top"] = r =>
			{
				var reply = Ok();
				reply["is_joined"] = false;
				return reply;
			};
		}
	}
}
