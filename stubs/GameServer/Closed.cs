// Stand-in for the game's server: the parts that need other players (arena, coop battles, guilds).
// This server has one player, so they answer plainly: the arena and coop battles closed, and guilds
// for the player alone (Guild.cs).
using System;
using System.Collections.Generic;
using JArr = System.Text.Json.Nodes.JsonArray;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		static readonly string[] ArenaScenes =
		{
			"arena/begin", "arena/end", "arena/get_battle_data", "arena/get_quiz_data", "arena/get_user_ranking",
			"arena/get_guild_ranking", "arena/get_rank_point_user_ranking",
		};

		static readonly string[] CoopScenes =
		{
			"battle_server/begin", "battle_server/end", "battle_server/entry", "battle_server/execute", "battle_server/get_quiz_data",
			"battle_server/recovery_cp", "battle_server/result", "battle_server/retry", "battle_server/search_room",
			"battle_server/send_help", "battle_server/sync",
		};

		/// <summary>Adds the plain answers to the dispatcher.</summary>
		void AddClosedScenes(Dictionary<string, Func<Req, JObj>> d)
		{
			foreach (var s in ArenaScenes) d[s] = r => Error(1000, "The arena is closed.");
			foreach (var s in CoopScenes) d[s] = r => Error(1100, "Coop battles are closed.");
			d["battle_server/data_load"] = r => Ok();
			AddGuildScenes(d);
		}
	}
}
