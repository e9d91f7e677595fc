// Stand-in for the game's server: guilds. Besides the one player, the guilds' members are the NPC helper
// players of data/helpers.json: data/guilds.json seeds NPC guilds of them (guild_list, each with its
// members and their jobs: 2 master, 1 sub-master, 0 member), the NPC guilds' invites to the player
// (guild_invite) and the helpers' applications to whatever guild the player leads (guild_apply). The player
// can search guilds, apply, join, accept an invite, leave; make a guild of their own (as its master), edit it,
// chat in it (only their own messages), invite helpers, accept applicants, change members' jobs, remove
// members and destroy it. The NPC players do nothing by themselves.
using System.Collections.Generic;
using System.Linq;
using JArr = System.Text.Json.Nodes.JsonArray;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>Every guild: its "guild_info" fields and "members" (user_id, job_id).</summary>
		List<JObj> guilds = new List<JObj>();
		/// <summary>The guilds the player applied to and the guilds that invited the player (ids).</summary>
		List<int> guildApplies = new List<int>(), guildInvites = new List<int>();
		/// <summary>The helpers the player's guild invited, and those who applied to it (user ids).</summary>
		List<int> guildInvited = new List<int>(), guildApplicants = new List<int>();
		readonly List<JObj> guildChat = new List<JObj>();
		/// <summary>The last guild and chat message ids given: ids are not given twice (the client keeps the messages it has read).</summary>
		int lastGuildId, lastChatId;
		/// <summary>The guilds' arena ranking rows of past seasons (the seed's arena_ranking; type 4: the last season).</summary>
		JArr guildArenaRanking = new JArr();

		/// <summary>The seed (data/guilds.json), read at Load.</summary>
		void LoadGuilds(JObj seed)
		{
			guilds = (seed["guild_list"] as JArr ?? new JArr()).OfType<JObj>().Select(g => (JObj)g.DeepClone()).ToList();
			lastGuildId = guilds.Select(g => Int(g, "id")).DefaultIfEmpty(0).Max();
			guildInvites = (seed["guild_invite"] as JArr ?? new JArr()).OfType<JObj>().Select(x => Int(x, "guild_id")).ToList();
			guildApplicants = (seed["guild_apply"] as JArr ?? new JArr()).OfType<JObj>().Select(x => Int(x, "user_id")).ToList();
			guildArenaRanking = seed["arena_ranking"] as JArr ?? new JArr();
			guildApplies = new List<int>();
			guildInvited = new List<int>();
		}

		void AddGuildScenes(Dictionary<string, System.Func<Req, JObj>> d)
		{
			d["guild/get_guild_top"] = GuildTop;
			d["guild/create_guild"] = GuildCreate;
			d["guild/edit_guild_setting"] = GuildEdit;
			d["guild/get_guild_members"] = r => GuildList("member_list",
				OwnGuild == null ? new JArr() : new JArr(Members(OwnGuild).Select(m => GuildUser(Int(m, "user_id"), Int(m, "job_id"))).ToArray()));
			d["guild/search_guild"] = r => GuildList("guild_list", GuildRows(guilds.Where(g =>
				Matches(r, g, "is_join_free") && Matches(r, g, "active_type") && Matches(r, g, "mood_type") && Matches(r, g, "core_time_type"))));
			d["guild/search_guild_by_name"] = r => GuildList("guild_list", GuildRows(guilds.Where(g => Str(g, "guild_name").Contains(r.S("name")))));
			d["guild/get_self_invite_list"] = r => GuildList("guild_list", GuildRows(guildInvites.Select(GuildById).Where(g => g != null)));
			d["guild/get_self_apply_list"] = r => GuildList("guild_list", GuildRows(guildApplies.Select(GuildById).Where(g => g != null)));
			d["guild/get_invite_list"] = r => GuildList("user_list", OwnGuild == null ? new JArr() : GuildUsers(guildInvited));
			d["guild/get_apply_list"] = r => GuildList("user_list", OwnGuild == null ? new JArr() : GuildUsers(guildApplicants));
			d["guild/search_invite_users"] = r => GuildList("user_list",
				GuildUsers(Helpers.OfType<JObj>().Select(h => Int(h, "user_id")).Where(id => OwnGuild == null || Member(OwnGuild, id) == null)));
			d["guild/add_apply_guild"] = GuildApply;
			d["guild/cancel_apply_guild"] = r => { guildApplies.Remove(r.I("guild_id")); return Ok(); };
			d["guild/join_guild"] = r => GuildJoin(r, g => Int(g, "is_join_free") == 0);
			d["guild/accept_invite_guild"] = r => GuildJoin(r, g => guildInvites.Remove(Int(g, "id")));
			d["guild/reject_invite_guild"] = r => { guildInvites.Remove(r.I("guild_id")); return Ok(); };
			d["guild/add_invite_user"] = GuildInvite;
			d["guild/cancel_invite_user"] = r => { guildInvited.Remove(r.I("user_id")); return Ok(); };
			d["guild/accept_apply_user"] = GuildAcceptApply;
			d["guild/reject_apply_user"] = r => { guildApplicants.Remove(r.I("user_id")); return Ok(); };
			d["guild/update_guild_member_job"] = GuildUpdateJob;
			d["guild/remove_guild_member"] = GuildRemoveMember;
			d["guild/leave_guild"] = GuildLeave;
			d["guild/destroy_guild"] = GuildDestroy;
			d["guild/get_guild_chat"] = r => OwnGuild == null ? Error(1201, "Not in a guild.") : GuildList("chat_list", new JArr(guildChat.Select(c => Copy(c)).ToArray()));
			d["guild/send_guild_chat"] = GuildSendChat;
		}

		/// <summary>The player's guild, or null when not in one.</summary>
		JObj OwnGuild => guilds.FirstOrDefault(g => Member(g, UserId) != null);

		JObj GuildById(int id) => guilds.FirstOrDefault(g => Int(g, "id") == id);

		/// <summary>A guild's or a co-op room's members.</summary>
		static List<JObj> Members(JObj g) => (g["members"] as JArr ?? new JArr()).OfType<JObj>().ToList();

		static JObj Member(JObj g, int userId) => Members(g).FirstOrDefault(m => Int(m, "user_id") == userId);

		JObj Helper(int userId) => Row(Helpers, "user_id", userId);

		/// <summary>The player's job in their guild (2 master, 1 sub-master, 0 member), -1 when not in one.</summary>
		int SelfJob => OwnGuild == null ? -1 : Int(Member(OwnGuild, UserId), "job_id");

		JObj GuildTop(Req r)
		{
			var reply = Ok();
			reply["is_joined"] = OwnGuild != null;
			if (OwnGuild != null)
			{
				reply["guild_info"] = GuildRow(OwnGuild);
				reply["self_info"] = GuildUser(UserId, SelfJob);
			}
			return reply;
		}

		/// <summary>A guild as the client reads it: its fields, its master's name and unit, its member count.</summary>
		JObj GuildRow(JObj g)
		{
			var row = (JObj)g.DeepClone();
			row.Remove("members");
			var members = Members(g);
			int master = Int(members.FirstOrDefault(m => Int(m, "job_id") == 2), "user_id");
			row["master_user_name"] = master == UserId ? Str(Status, "name") : Str(Helper(master), "player_name");
			if (Helper(master) != null) row["unit"] = Copy(Helper(master));
			row["member_count"] = members.Count;
			return row;
		}

		JArr GuildRows(IEnumerable<JObj> list) => new JArr(list.Select(g => (System.Text.Json.Nodes.JsonNode)GuildRow(g)).ToArray());

		/// <summary>A user (the player or a helper's player) as a guild list row, with a job when one is given.</summary>
		JObj GuildUser(int userId, int job = -1)
		{
			var h = Helper(userId);
			var row = userId == UserId
				? new JObj
				{
					["user_id"] = UserId, ["user_name"] = Str(Status, "name"), ["user_lv"] = Int(Status, "level"), ["last_login"] = Now(),
					["front_master_title_id"] = Int(Status, "front_master_title_id"), ["back_master_title_id"] = Int(Status, "back_master_title_id"),
				}
				: new JObj
				{
					["user_id"] = userId, ["user_name"] = Str(h, "player_name"), ["user_lv"] = Int(h, "lv"), ["last_login"] = Now(),
					["front_master_title_id"] = Int(h, "front_master_title_id"), ["back_master_title_id"] = Int(h, "back_master_title_id"), ["unit"] = Copy(h),
				};
			if (job >= 0) row["job_id"] = job;
			return row;
		}

		JArr GuildUsers(IEnumerable<int> userIds) => new JArr(userIds.Select(id => (System.Text.Json.Nodes.JsonNode)GuildUser(id)).ToArray());

		static JObj GuildList(string key, JArr list)
		{
			var reply = Ok();
			reply[key] = list;
			return reply;
		}

		/// <summary>A search option matches when it is -1 (no preference), missing, or the guild's.</summary>
		static bool Matches(Req r, JObj g, string key) => r.I(key, -1) == -1 || r.I(key) == Int(g, key);

		/// <summary>Writes the request's settings into the guild row.</summary>
		void GuildSettings(JObj g, Req r)
		{
			foreach (var k in new[] { "is_join_free", "active_type", "mood_type", "core_time_type", "emblem_id" }) g[k] = r.I(k);
			foreach (var k in new[] { "guild_name", "guild_summary", "guild_message" }) g[k] = r.S(k);
		}

		JObj GuildCreate(Req r)
		{
			if (OwnGuild != null) return Error(1202, "Already in a guild.");
			if (r.S("guild_name").Trim().Length == 0) return Error(1203, "The guild needs a name.");
			var g = new JObj { ["id"] = ++lastGuildId, ["members"] = new JArr(new JObj { ["user_id"] = UserId, ["job_id"] = 2 }) };
			GuildSettings(g, r);
			guilds.Add(g);
			guildChat.Clear();
			return Ok();
		}

		JObj GuildEdit(Req r)
		{
			if (OwnGuild == null) return Error(1201, "Not in a guild.");
			if (r.S("guild_name").Trim().Length == 0) return Error(1203, "The guild needs a name.");
			GuildSettings(OwnGuild, r);
			return Ok();
		}

		/// <summary>An application to a guild that takes applications (is_join_free 1).</summary>
		JObj GuildApply(Req r)
		{
			var g = GuildById(r.I("guild_id"));
			if (g == null) return Error(1205, "No such guild.");
			if (OwnGuild != null) return Error(1202, "Already in a guild.");
			if (Int(g, "is_join_free") != 1) return Error(1206, "This guild takes no applications.");
			if (!guildApplies.Contains(Int(g, "id"))) guildApplies.Add(Int(g, "id"));
			return Ok();
		}

		/// <summary>Joins the guild (guild_id) as a member (job 0) when may(guild) allows it.</summary>
		JObj GuildJoin(Req r, System.Func<JObj, bool> may)
		{
			var g = GuildById(r.I("guild_id"));
			if (g == null) return Error(1205, "No such guild.");
			if (OwnGuild != null) return Error(1202, "Already in a guild.");
			if (!may(g)) return Error(1207, "This guild can't be joined so.");
			AddMember(g, UserId, 0);
			guildApplies.Remove(Int(g, "id"));
			guildChat.Clear();
			return Ok();
		}

		/// <summary>A user joins g with a job, leaving the guild they were in (an NPC guild left with no one goes).</summary>
		void AddMember(JObj g, int userId, int job)
		{
			foreach (var other in guilds.Where(x => x != g && Member(x, userId) != null).ToList()) RemoveMember(other, userId);
			((JArr)g["members"]).Add(new JObj { ["user_id"] = userId, ["job_id"] = job });
		}

		void RemoveMember(JObj g, int userId)
		{
			((JArr)g["members"]).Remove(Member(g, userId));
			if (Members(g).Count == 0) guilds.Remove(g);
		}

		/// <summary>An invite from the player's guild (master or sub-master) to a helper's player not in it.</summary>
		JObj GuildInvite(Req r)
		{
			if (SelfJob <= 0) return Error(1208, "Only the master and sub-masters may do this.");
			int userId = r.I("user_id");
			if (Helper(userId) == null || Member(OwnGuild, userId) != null) return Error(1209, "That player can't be invited.");
			if (!guildInvited.Contains(userId)) guildInvited.Add(userId);
			return Ok();
		}

		/// <summary>An applicant joins the player's guild as a member.</summary>
		JObj GuildAcceptApply(Req r)
		{
			if (SelfJob <= 0) return Error(1208, "Only the master and sub-masters may do this.");
			int userId = r.I("user_id");
			if (!guildApplicants.Remove(userId)) return Error(1210, "No such application.");
			AddMember(OwnGuild, userId, 0);
			guildInvited.Remove(userId);
			return Ok();
		}

		/// <summary>The master sets a member's job; making one master hands them the player's place (the player takes their old job).</summary>
		JObj GuildUpdateJob(Req r)
		{
			if (SelfJob != 2) return Error(1208, "Only the master may do this.");
			var m = Member(OwnGuild, r.I("user_id"));
			int job = r.I("job_id");
			if (m == null || Int(m, "user_id") == UserId || job < 0 || job > 2) return Error(1211, "No such member or job.");
			if (job == 2) Member(OwnGuild, UserId)["job_id"] = Int(m, "job_id");
			m["job_id"] = job;
			return Ok();
		}

		JObj GuildRemoveMember(Req r)
		{
			if (SelfJob != 2) return Error(1208, "Only the master may do this.");
			int userId = r.I("user_id");
			if (userId == UserId || Member(OwnGuild, userId) == null) return Error(1211, "No such member.");
			RemoveMember(OwnGuild, userId);
			return Ok();
		}

		/// <summary>Leaving: the master destroys the guild instead.</summary>
		JObj GuildLeave(Req r)
		{
			if (OwnGuild == null) return Error(1201, "Not in a guild.");
			if (SelfJob == 2) return Error(1212, "The master can't leave the guild.");
			RemoveMember(OwnGuild, UserId);
			guildChat.Clear();
			return Ok();
		}

		/// <summary>The master destroys the guild: its members are without one, its invites go.</summary>
		JObj GuildDestroy(Req r)
		{
			if (OwnGuild == null) return Error(1201, "Not in a guild.");
			if (SelfJob != 2) return Error(1208, "Only the master may do this.");
			guilds.Remove(OwnGuild);
			guildInvited.Clear();
			guildChat.Clear();
			return Ok();
		}

		JObj GuildSendChat(Req r)
		{
			if (OwnGuild == null) return Error(1201, "Not in a guild.");
			string message = r.S("message");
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
