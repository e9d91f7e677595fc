// Stand-in for the game's server: items (use, sell, compose in the town), box extensions, and the
// gold/points shop (coin_shop).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using JArr = System.Text.Json.Nodes.JsonArray;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>Uses one recovery item (category 98): the AP item refills AP to the level's max, the BP item refills BP.</summary>
		JObj ItemUseForUser(Req r)
		{
			int masterItemId = r.I("master_item_id");
			var item = MasterRow("master_item", masterItemId);
			if (item == null || Int(item, "category") != 98) return Error(800, "This item can't be used here.");
			var reply = Ok();
			if (!Pay(reply, 1, masterItemId, 1)) return Error(801, "You have none of this item.");
			string message;
			if (masterItemId == DefineInt("BP_RECOVERY_ITEM_ID", 0))
			{
				Status["bp"] = DefineInt("MAX_BP", 5);
				Status["bp_update_date"] = Now();
				message = "BP was restored.";
			}
			else
			{
				int maxAp = Int(Row(Master("master_level"), "level", StatusInt("level")), "ap");
				Status["now_ap"] = StatusInt("now_ap") + maxAp;
				Status["last_ap_heal"] = Now();
				message = "AP was restored.";
			}
			Touch("user_status");
			reply["message_list"] = new JArr(message);
			return reply;
		}

		/// <summary>Sells items: user_item_count_hash_json maps user item ids (or master item ids) to counts; each gives half its master_item.sell in gold (the price the client shows).</summary>
		JObj ItemSell(Req r)
		{
			JsonNode hash;
			try { hash = JsonNode.Parse(r.S("user_item_count_hash_json")); } catch (Exception) { return Error(810, "Bad item list."); }
			if (hash is not JObj map || map.Count == 0) return Error(810, "Bad item list.");
			var reply = Ok();
			int gold = 0;
			foreach (var kv in map)
			{
				int key = int.TryParse(kv.Key, out var k) ? k : 0;
				int count = int.TryParse(kv.Value?.ToString(), out var c) ? c : 0;
				var row = ById(Sec("user_item"), key) ?? Row(Sec("user_item"), "master_item_id", key);
				if (row == null || count <= 0 || Int(row, "count") < count) return Error(811, "You don't have that many.");
				gold += Int(MasterRow("master_item", Int(row, "master_item_id")), "sell") / 2 * count;
				GiveItem(reply, Int(row, "master_item_id"), -count);
			}
			AddStatus("game_money", gold);
			return reply;
		}

		/// <summary>Crafts count of a master_compose_item from its conditions' items and need_money.</summary>
		JObj ItemCompose(Req r)
		{
			var compose = MasterRow("master_compose_item", r.I("master_compose_item_id"));
			int count = Math.Max(1, r.I("count", 1));
			if (compose == null) return Error(820, "No such recipe.");
			var conds = Rows(Master("master_compose_item_condition"), "master_compose_item_id", Int(compose, "id"));
			foreach (var c in conds)
			{
				var have = Row(Sec("user_item"), "master_item_id", Int(c, "master_item_id"));
				if (have == null || Int(have, "count") < Int(c, "count") * count) return Error(821, "Not enough materials.");
			}
			var reply = Ok();
			if (!PayStatus("game_money", Int(compose, "need_money") * count)) return Error(822, "Not enough gold.");
			foreach (var c in conds) Pay(reply, 1, Int(c, "master_item_id"), Int(c, "count") * count);
			GiveItem(reply, Int(compose, "master_item_id"), count);
			return reply;
		}

		/// <summary>Adds 5 to the unit/item/friend box for 1 stone.</summary>
		JObj Extend(Req r, string kind)
		{
			var reply = Ok();
			if (!Pay(reply, 3, 1, 1)) return Error(830, "Not enough stones.");
			var ext = Obj("user_extension");
			ext[kind] = Int(ext, kind) + 5;
			Touch("user_extension");
			return reply;
		}

		JObj CoinShopDataLoad(Req r)
		{
			var reply = Ok();
			reply["master_item_shop"] = Copy(Master("master_item_shop"));
			Replace(reply, "user_item_shop", Sec("user_item_shop").OfType<JObj>());
			return reply;
		}

		/// <summary>Buys a master_item_shop entry with its consume reward; count (when above 0) limits the buys.</summary>
		JObj CoinShopExecute(Req r)
		{
			var shop = MasterRow("master_item_shop", r.I("master_item_shop_id"));
			if (shop == null) return Error(840, "No such goods.");
			var bought = Row(Sec("user_item_shop"), "master_item_shop_id", Int(shop, "id"));
			if (Int(shop, "count") > 0 && bought != null && Int(bought, "count") >= Int(shop, "count")) return Error(841, "Sold out.");
			var reply = Ok();
			if (!Pay(reply, Int(shop, "consume_reward_type"), Int(shop, "consume_reward_id"), Int(shop, "consume_reward_value")))
				return Error(842, "You do not have enough to buy this.");
			Give(reply, Int(shop, "reward_type"), Int(shop, "reward_id"), Int(shop, "reward_value"));
			bought ??= AddRow("user_item_shop", new JObj { ["master_item_shop_id"] = Int(shop, "id"), ["count"] = 0 });
			bought["count"] = Int(bought, "count") + 1;
			bought["lastdate"] = Now();
			Changed(reply, "user_item_shop", bought);
			return reply;
		}
	}
}
