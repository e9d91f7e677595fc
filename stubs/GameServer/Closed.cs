// Stand-in for the game's server: the parts that need other players (coop battles, guilds).
// This server has one player, so they answer plainly: coop battles closed, guilds for the player
// alone (Guild.cs); the arena is in Arena.cs.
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
			"battle_server/entry", "battle_server/retry", "battle_server/search_room",
			"battle_server/send_help",
		};

		/// <summary>Adds the plain answers to the dispatcher.</summary>
		void AddClosedScenes(Dictionary<string, Func<Req, JObj>> d)
		{
			foreach (var s in CoopScenes) d[s] = r => Error(1100, "Coop battles are closed.");
			AddGuildScenes(d);
		}
	}
}
