// Stand-in for the game's server: mail, missions, friends (the other players are the NPC helpers' players), the
// stone shop (payments always fail as unpaid) and the daily rewards of the packages the player holds.
using System;
using System.Collections.Generic;
using System.Linq;
using JArr = System.Text.Json.Nodes.JsonArray;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		JObj MailReload(Req r)
		{
			Touch("user_mail");
			return Ok();
		}

		JObj MailOpen(Req r)
		{
			var mail = ById(Sec("user_mail"), r.I("user_mail_id"));
			if (mail == null) return Error(900, "No such mail.");
			var reply = Ok();
			mail["mail_status"] = 1;
			Changed(reply, "user_mail", mail);
			return reply;
		}

		/// <summary>Receives the present of one mail (user_mail_id) or of every mail, and deletes those mails.</summary>
		JObj MailReceive(Req r)
		{
			var reply = Ok();
			var mails = r.Has("user_mail_id")
				? Sec("user_mail").OfType<JObj>().Where(m => Int(m, "id") == r.I("user_mail_id")).ToList()
				: Sec("user_mail").OfType<JObj>().Where(m => Int(m, "temp_type") > 0).ToList();
			if (mails.Count == 0) return Error(901, "No such mail.");
			var ok = new JArr();
			var rewards = new JArr();
			foreach (var m in mails)
			{
				if (Int(m, "temp_type") > 0 && Int(m, "temp_status") == 0)
				{
					Give(reply, Int(m, "temp_type"), Int(m, "temp_id"), Int(m, "temp_value"));
					rewards.Add(Reward(Int(m, "temp_type"), Int(m, "temp_id"), Int(m, "temp_value")));
				}
				ok.Add(Int(m, "id"));
				// only the diff: the client looks the received mails up in its list before JunctionForUser deletes them
				Replace(reply, "user_mail", RemoveRow("user_mail", m));
			}
			reply["success_user_mail_id_list"] = ok;
			reply["failure_user_mail_id_list"] = new JArr();
			reply["reward_list"] = rewards;
			return reply;
		}

		/// <summary>The NPC helpers' players the player sent a friend request to.</summary>
		readonly HashSet<int> friendRequests = new HashSet<int>();

		/// <summary>A friend request: param 1 (sent) to an NPC helper's player, 0 (already sent) to one requested
		/// before, -1 (failed) to anyone else.</summary>
		JObj MailFriend(Req r)
		{
			var reply = Ok();
			bool npc = Helpers.OfType<JObj>().Any(h => Int(h, "user_id") == r.I("to_user_id"));
			reply["param"] = !npc ? -1 : friendRequests.Add(r.I("to_user_id")) ? 1 : 0;
			return reply;
		}

		/// <summary>The mails the player sent (to_user_id, text). Tests read them.</summary>
		public JArr SentMail { get; } = new JArr();

		JObj MailSend(Req r)
		{
			SentMail.Add(new JObj { ["to_user_id"] = r.I("to_user_id"), ["text"] = Unescape(r.S("text")) });
			return Ok();
		}

		JObj MissionDataLoad(Req r)
		{
			// the login mission is done by being here
			var reply = Ok();
			MissionProgress(reply, 3, 1);
			Touch("user_mission");
			return reply;
		}

		/// <summary>Gives a cleared mission's reward once.</summary>
		JObj MissionReceive(Req r)
		{
			var mission = ById(Sec("user_mission"), r.I("user_mission_id"));
			if (mission == null) return Error(910, "No such mission.");
			if (Int(mission, "clear") != 1 || Int(mission, "receive_flag") == 1) return Error(911, "This mission's reward can't be received.");
			var master = MasterRow("master_mission", Int(mission, "master_mission_id"));
			var reply = Ok();
			Give(reply, Int(master, "reward_type"), Int(master, "reward_id"), Int(master, "reward_value"));
			mission["receive_flag"] = 1;
			Changed(reply, "user_mission", mission);
			return reply;
		}

		/// <summary>The NPC helpers' players that are not friends yet and sent no request.</summary>
		JObj FriendRecommend(Req r)
		{
			var reply = Ok();
			var list = new JArr();
			foreach (var h in Helpers.OfType<JObj>().Where(h => Row(Sec("user_friend"), "friend_user_id", Int(h, "user_id")) == null && Row(Sec("user_mail"), "user_id", Int(h, "user_id")) == null))
				list.Add(new JObj
				{
					["user_id"] = Int(h, "user_id"), ["name"] = Str(h, "player_name"), ["user_level"] = Int(h, "lv"), ["last_login"] = Now(),
					["front_master_title_id"] = Int(h, "front_master_title_id"), ["back_master_title_id"] = Int(h, "back_master_title_id"), ["unit"] = Copy(h),
				});
			reply["recommend_list"] = list;
			return reply;
		}

		/// <summary>failure_type 4: the player's own id; 0: an NPC helper's player, in "search"; 1: nobody.</summary>
		JObj FriendSearch(Req r)
		{
			var reply = Ok();
			var h = Helpers.OfType<JObj>().FirstOrDefault(x => Str(x, "friend_id") == r.S("friend_id"));
			reply["failure_type"] = r.S("friend_id") == Str(U["user"], "friend_id") ? 4 : h != null ? 0 : 1;
			if (h != null) reply["search"] = Found(h);
			return reply;
		}

		/// <summary>A helper's player as a found player (search): a friend row's fields.</summary>
		JObj Found(JObj h) => new JObj
		{
			["user_id"] = Int(h, "user_id"), ["name"] = Str(h, "player_name"), ["rank"] = Int(h, "lv"), ["date"] = Now(),
			["front_master_title_id"] = Int(h, "front_master_title_id"), ["back_master_title_id"] = Int(h, "back_master_title_id"), ["unit"] = Copy(h),
		};

		/// <summary>Friend requests: the type 2 mails from friend_user_id.</summary>
		List<JObj> Requests(Req r) => Sec("user_mail").OfType<JObj>().Where(m => Int(m, "type") == 2 && Int(m, "user_id") == r.I("friend_user_id")).ToList();

		/// <summary>Accepts a friend request: its sender becomes a friend and the request mail goes.</summary>
		JObj FriendApply(Req r)
		{
			var reply = Ok();
			var requests = Requests(r);
			reply["recieved"] = requests.Count > 0;
			foreach (var m in requests)
			{
				var friend = (JObj)m.DeepClone();
				friend.Remove("id");
				friend["friend_user_id"] = Int(m, "user_id");
				friend["friend_status"] = 1;
				AddRow("user_friend", friend);
				RemoveRow("user_mail", m);
			}
			Touch("user_friend", "user_mail");
			return reply;
		}

		/// <summary>Removes a friend, or refuses a friend request (its mail goes).</summary>
		JObj FriendRemove(Req r)
		{
			var reply = Ok();
			foreach (var m in Requests(r)) RemoveRow("user_mail", m);
			Touch("user_mail");
			foreach (var f in Sec("user_friend").OfType<JObj>().Where(f => Int(f, "friend_user_id") == r.I("friend_user_id")).ToList())
				Changed(reply, "user_friend", RemoveRow("user_friend", f));
			Touch("user_friend");
			return reply;
		}

		/// <summary>Sets a friend's friend_status: 2 favorite, 1 not.</summary>
		JObj FriendFavorite(Req r, int status)
		{
			var friend = Row(Sec("user_friend"), "friend_user_id", r.I("friend_user_id"));
			if (friend == null) return Error(921, "That player is not a friend.");
			var reply = Ok();
			friend["friend_status"] = status;
			Changed(reply, "user_friend", friend);
			return reply;
		}

		/// <summary>The player of the helper that fought (from_user_id), offered as a friend after the dungeon: an NPC
		/// helper's player (search, as a friend row has it); nobody else is found.</summary>
		JObj FriendBattle(Req r)
		{
			var h = Helpers.OfType<JObj>().FirstOrDefault(x => Int(x, "user_id") == r.I("from_user_id"));
			if (h == null) return Error(920, "That player was not found.");
			var reply = Ok();
			reply["search"] = Found(h);
			return reply;
		}

		JObj ShopStoneData(Req r)
		{
			var reply = Ok();
			reply["master_stone"] = Copy(Master("master_stone"));
			reply["master_payment_bonus"] = Copy(Master("master_payment_bonus"));
			Touch("user_stone", "user_status");
			return reply;
		}

		JObj ShopPackageData(Req r)
		{
			var reply = Ok();
			reply["master_package"] = Copy(Master("master_package"));
			reply["master_package_reward"] = Copy(Master("master_package_reward"));
			Touch("user_package");
			return reply;
		}

		JObj ShopBonusData(Req r)
		{
			var reply = Ok();
			reply["master_payment_bonus"] = Copy(Master("master_payment_bonus"));
			Touch("user_status");
			return reply;
		}

		int orders;

		JObj ShopGenerateOrder(Req r)
		{
			var reply = Ok();
			reply["order_id"] = ++orders;
			return reply;
		}

		/// <summary>Payments always fail: the stand-in takes no money.</summary>
		JObj ShopPayment(Req r) => Error(407, "The payment was not completed.");

		/// <summary>
		/// Each user_package in its days (from start_receive_date, day_count times extension_count + 1 days) and not
		/// yet received today gives the master_package_reward rows of its day number; last_receive_date becomes now.
		/// </summary>
		JObj ShopReceivePackage(Req r)
		{
			var reply = Ok();
			var rewards = new JArr();
			var today = Date(Now()).Date;
			int received = 0;
			foreach (var package in Sec("user_package").OfType<JObj>())
			{
				var master = ById(Master("master_package"), Int(package, "master_package_id"));
				int days = (today - Date(Str(package, "start_receive_date")).Date).Days;
				if (master == null || days < 0 || days >= Int(master, "day_count") * (Int(package, "extension_count") + 1)
					|| Date(Str(package, "last_receive_date")).Date >= today) continue;
				foreach (var rw in Rows(Master("master_package_reward"), "master_package_id", Int(master, "id"))
					.Where(x => Int(x, "day_number") == days % Int(master, "day_count") + 1))
				{
					Give(reply, Int(rw, "reward_type"), Int(rw, "reward_id"), Int(rw, "reward_value"));
					rewards.Add(Reward(Int(rw, "reward_type"), Int(rw, "reward_id"), Int(rw, "reward_value")));
				}
				package["last_receive_date"] = Now();
				Changed(reply, "user_package", package);
				received++;
			}
			if (received == 0) return Error(408, "There is no package to receive.");
			reply["add_reward_list"] = rewards;
			return reply;
		}
	}
}
