// Stand-in for the game's server: the parts that need other players. This server has one player, so guilds
// are the player's and the NPC helpers' players' (Guild.cs); the arena (Arena.cs) and co-op battles (Coop.cs)
// are played against NPC users made from the helpers.
using System;
using System.Collections.Generic;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>Adds the plain answers to the dispatcher.</summary>
		void AddClosedScenes(Dictionary<string, Func<Req, JObj>> d)
		{
			AddGuildScenes(d);
		}
	}
}
