// Stand-in for the game's server: guilds, for the one player this server holds. The player can create
// one guild (as its master, job 2), see it, edit it, chat in it (only their own messages), find it in a
// search, and leave or destroy it. Scenes that need another player (invites, applications, members
// joining or being removed) stay refused; the lists of them are empty.
using System.Collections.Generic;
using System.Linq;
using JArr = System.Text.Json.Nodes.JsonArray;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		static readonly string[] GuildScenes =
		{
			"guild/accept_apply_user", "guild/accept_invite_guild", "guild/add_apply_guild", "guild/add_invite_user", "guild/cancel_apply_guild",
			"guild/cancel_invite_user", "guild/join_guild", "guild/reject_apply_user", "guild/reject_invite_guild", "guild/remove_guild_member",
			"guild/search_invite_users", "guild/update_guild_member_job",
		};

		/// <summary>The player's guild (its "guild_info" row), or null when not in one.</summary>
		JObj guild;
		readonly List<JObj> guildChat = new List<JObj>();
		/// <summary>The last guild and chat message ids given: ids are not given twice (the client keeps the messages it has read).</summary>
		int lastGuildId, lastChatId;

		void AddGuildScenes(Dictionary<string, System.Func<Req, JObj>> d)
		{
			foreach (var s in GuildScenes) d[s] = r => Error(1200, "Guilds need other players.");
			d["guild/get_guild_top"] = GuildTop;
			d["guild/create_guild"] = GuildCreate;
			d["guild/edit_guild_setting"] = GuildEdit;
			d["guild/get_guild_members"] = r => GuildList("member_list", guild == null ? new JArr() : new JArr(GuildSelf()));
			d["guild/search_guild"] = r => GuildList("guild_list", GuildFound(g =>
				Matches(r, g, "is_join_free") && Matches(r, g, "active_type") && Matches(r, g, "mood_type") && Matches(r, g, "core_time_type")));
			d["guild/search_guild_by_name"] = r => GuildList("guild_list", GuildFound(g => Str(g, "guild_name").Contains(Unescape(r.S("name")))));
			d["guild/get_self_invite_list"] = r => GuildList("guild_list", new JArr());
			d["guild/get_self_apply_list"] = r => GuildList("guild_list", new JArr());
			d["guild/get_invite_list"] = r => GuildList("user_list", new JArr());
			d["guild/get_apply_list"] = r => GuildList("user_list", new JArr());
			d["guild/leave_guild"] = GuildLeave;
			d["guild/destroy_guild"] = GuildLeave;
			d["guild/get_guild_chat"] = r => guild == null ? Error(1201, "Not in a guild.") : GuildList("chat_list", new JArr(guildChat.Select(c => Copy(c)).ToArray()));
			d["guild/send_guild_chat"] = GuildSendChat;
		}

		JObj GuildTop(Req r)
		{
			var reply = Ok();
			reply["is_joined"] = guild != null;
			if (guild != null)
			{
				reply["guild_info"] = Copy(guild);
				reply["self_info"] = GuildSelf();
			}
			return reply;
		}

		/// <summary>The player as a member of their guild: its master.</summary>
		JObj GuildSelf() => new JObj
		{
			["user_id"] = UserId, ["user_name"] = Str(Status, "name"), ["user_lv"] = Int(Status, "level"), ["last_login"] = Now(),
			["front_master_title_id"] = Int(Status, "front_master_title_id"), ["back_master_title_id"] = Int(Status, "back_master_title_id"),
			["job_id"] = 2,
		};

		static JObj GuildList(string key, JArr list)
		{
			var reply = Ok();
			reply[key] = list;
			return reply;
		}

		/// <summary>A search option matches when it is -1 (no preference), missing, or the guild's.</summary>
		static bool Matches(Req r, JObj g, string key) => r.I(key, -1) == -1 || r.I(key) == Int(g, key);

		JArr GuildFound(System.Func<JObj, bool> match) => guild != null && match(guild) ? new JArr(Copy(guild)) : new JArr();

		/// <summary>Writes the request's settings into the guild row.</summary>
		void GuildSettings(Req r)
		{
			foreach (var k in new[] { "is_join_free", "active_type", "mood_type", "core_time_type", "emblem_id" }) guild[k] = r.I(k);
			foreach (var k in new[] { "guild_name", "guild_summary", "guild_message" }) guild[k] = Unescape(r.S(k));
		}

		JObj GuildCreate(Req r)
		{
			if (guild != null) return Error(1202, "Already in a guild.");
			if (Unescape(r.S("guild_name")).Trim().Length == 0) return Error(1203, "The guild needs a name.");
			guild = new JObj { ["id"] = ++lastGuildId, ["master_user_name"] = Str(Status, "name"), ["member_count"] = 1 };
			GuildSettings(r);
			guildChat.Clear();
			return Ok();
		}

		JObj GuildEdit(Req r)
		{
			if (guild == null) return Error(1201, "Not in a guild.");
			if (Unescape(r.S("guild_name")).Trim().Length == 0) return Error(1203, "The guild needs a name.");
			GuildSettings(r);
			return Ok();
		}

		/// <summary>Leaving or destroying: the player is the only member, so the guild goes.</summary>
		JObj GuildLeave(Req r)
		{
			if (guild == null) return Error(1201, "Not in a guild.");
			guild = null;
			guildChat.Clear();
			return Ok();
		}

		JObj GuildSendChat(Req r)
		{
			if (guild == null) return Error(1201, "Not in a guild.");
			string message = Unescape(r.S("message"));
			if (message.Trim().Length == 0) return Error(1204, "Nothing to send.");
			guildChat.Add(new JObj
			{
				["id"] = ++lastChatId, ["user_id"] = UserId, ["user_name"] = Str(Status, "name"),
				["message"] = message, ["chat_type"] = r.I("chat_type"), ["date"] = Now(),
			});
			return Ok();
		}
	}
}
