// Stand-in for the game's server: the player's units and parties (sale, compose, evolution, limit
// break, favorite, party set), each applied to the in-memory state.
using System;
using System.Collections.Generic;
using System.Linq;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		int Rare(JObj unit) => Int(MasterRow("master_unit", Int(unit, "master_unit_id")), "rare", 1);

		bool InParty(int userUnitId) => Sec("user_party").OfType<JObj>().Any(p => Enumerable.Range(1, 4).Any(m => Int(p, "member_" + m) == userUnitId));

		/// <summary>Materials must exist, not be the base, and not stand in a party.</summary>
		List<JObj> Materials(Req r, string key, int baseId, out string error)
		{
			error = null;
			var list = new List<JObj>();
			foreach (var id in r.Ints(key).Distinct())
			{
				var u = ById(Sec("user_unit"), id);
				if (u == null || id == baseId) { error = "No such unit."; return null; }
				if (InParty(id)) { error = "A unit in a party can't be used."; return null; }
				list.Add(u);
			}
			if (list.Count == 0) error = "No unit was chosen.";
			return list;
		}

		/// <summary>Sells units: each gives SELL_UNIT_MONEY_rare * (1 + (lv-1) * 0.05) + plus * 500 gold, and its master unit's
		/// crystal * (1 + up_count) crystals, as the client shows.</summary>
		JObj UnitSell(Req r)
		{
			var units = Materials(r, "user_unit_id_list_json", 0, out var error);
			if (units == null) return Error(700, error);
			var reply = Ok();
			int gold = 0, crystals = 0;
			foreach (var u in units)
			{
				gold += (int)MathF.Floor(DefineInt("SELL_UNIT_MONEY_" + Rare(u), 0) * (1.0f + (Int(u, "lv", 1) - 1) * 0.05f) + Int(u, "plus") * 500);   // in float, as the client's UserUnitModel.Sell
				crystals += Int(MasterRow("master_unit", Int(u, "master_unit_id")), "crystal") * (1 + Int(u, "up_count"));   // as the client's UnitSellWindow.GetTotalCrystalCount
				Changed(reply, "user_unit", RemoveRow("user_unit", u));
			}
			AddStatus("game_money", gold);
			AddStatus("crystal", crystals);
			reply["add_money"] = gold;
			return reply;
		}

		/// <summary>Feeds units to a base: (a fifth of its total exp + FUSION_UNIT_EXP_rare + bonus_exp) each (x FUSION_SAME_ELEMENT_EXP_MAG% when elements match), for exp * COMPOSE_UNIT_CONSUME% gold.</summary>
		JObj UnitCompose(Req r)
		{
			var baseUnit = ById(Sec("user_unit"), r.I("user_unit_id"));
			if (baseUnit == null) return Error(710, "No such unit.");
			var mats = Materials(r, "material_user_unit_id_list_json", Int(baseUnit, "id"), out var error);
			if (mats == null) return Error(711, error);
			int element = Int(MasterRow("master_unit", Int(baseUnit, "master_unit_id")), "element");
			int exp = 0;
			foreach (var m in mats)
			{
				var mu = MasterRow("master_unit", Int(m, "master_unit_id"));
				int mag = Int(mu, "element") == element
					? DefineInt("FUSION_SAME_ELEMENT_EXP_MAG", 100) : DefineInt("FUSION_DIFFERENT_ELEMENT_EXP_MAG", 100);
				// as the client shows it (UserUnitModel.GetFusionExp): a fifth of the material's total exp is kept
				int total = Master("master_level_unit").OfType<JObj>().Where(x => Int(x, "rare") == Rare(m) && Int(x, "level") <= Int(m, "lv")).Sum(x => Int(x, "need_exp")) + Int(m, "exp");
				exp += (int)Math.Floor((Math.Floor(total * 0.2) + DefineInt("FUSION_UNIT_EXP_" + Rare(m), 0) + Int(mu, "bonus_exp")) * (mag / 100.0));
			}
			var reply = Ok();
			if (!PayStatus("game_money", exp * DefineInt("COMPOSE_UNIT_CONSUME", 100) / 100)) return Error(712, "Not enough gold.");
			foreach (var m in mats) Changed(reply, "user_unit", RemoveRow("user_unit", m));
			AddUnitExp(reply, baseUnit, exp);
			reply["success_type"] = 1;
			return reply;
		}

		/// <summary>Evolves a unit by master_unit_evolution: pays its items and EVOLUTION_UNIT_CONSUME_rare gold; back to lv 1.</summary>
		JObj UnitEvolution(Req r)
		{
			var unit = ById(Sec("user_unit"), r.I("user_unit_id"));
			var evo = MasterRow("master_unit_evolution", r.I("master_unit_evolution_id"));
			if (unit == null || evo == null || Int(evo, "master_unit_id") != Int(unit, "master_unit_id")) return Error(720, "This unit can't evolve that way.");
			for (int i = 1; i <= 4; i++)
			{
				int item = Int(evo, "item_id_" + i), n = Int(evo, "item_count_" + i);
				var have = Row(Sec("user_item"), "master_item_id", item);
				if (item > 0 && n > 0 && (have == null || Int(have, "count") < n)) return Error(721, "Not enough materials.");
			}
			if (StatusInt("game_money") < DefineInt("EVOLUTION_UNIT_CONSUME_" + Rare(unit), 0)) return Error(722, "Not enough gold.");
			var reply = Ok();
			PayStatus("game_money", DefineInt("EVOLUTION_UNIT_CONSUME_" + Rare(unit), 0));
			for (int i = 1; i <= 4; i++) Pay(reply, 1, Int(evo, "item_id_" + i), Int(evo, "item_count_" + i));
			int to = Int(evo, "evolution_unit_id");
			unit["master_unit_id"] = to;
			unit["lv"] = 1;
			unit["exp"] = 0;
			Changed(reply, "user_unit", unit);
			var book = Row(Sec("user_unit_book"), "master_unit_id", to) ?? AddRow("user_unit_book", new JObj { ["master_unit_id"] = to });
			book["get_flg"] = 2;
			Changed(reply, "user_unit_book", book);
			return reply;
		}

		/// <summary>Limit break: materials raise up_count (up to USER_UNIT_UP_COUNT_MAX) for LIMIT_BREAK_MONEY_rare gold each.</summary>
		JObj UnitLimitBreak(Req r)
		{
			var unit = ById(Sec("user_unit"), r.I("user_unit_id"));
			if (unit == null) return Error(730, "No such unit.");
			var mats = Materials(r, "material_user_unit_id_list_json", Int(unit, "id"), out var error);
			if (mats == null) return Error(731, error);
			int max = DefineInt("USER_UNIT_UP_COUNT_MAX", 5);
			if (Int(unit, "up_count") + mats.Count > max) return Error(732, "The limit can't go higher.");
			var reply = Ok();
			if (!PayStatus("game_money", DefineInt("LIMIT_BREAK_MONEY_" + Rare(unit), 0) * mats.Count)) return Error(733, "Not enough gold.");
			foreach (var m in mats) Changed(reply, "user_unit", RemoveRow("user_unit", m));
			unit["up_count"] = Int(unit, "up_count") + mats.Count;
			Changed(reply, "user_unit", unit);
			return reply;
		}

		JObj UnitFavorite(Req r)
		{
			var unit = ById(Sec("user_unit"), r.I("user_unit_id"));
			if (unit == null) return Error(740, "No such unit.");
			var reply = Ok();
			// as the client toggles it (UnitController.Favorite): 2 is a favourite, 0 is not
			unit["favorite"] = Int(unit, "favorite") == 2 ? 0 : 2;
			Changed(reply, "user_unit", unit);
			return reply;
		}

		/// <summary>Sets a party's members (user unit ids in slot order) and/or its equipment list.</summary>
		JObj OrganizeParty(Req r)
		{
			int number = r.I("number", 1), type = r.I("type", 1);
			var party = Sec("user_party").OfType<JObj>().FirstOrDefault(p => Int(p, "number") == number && Int(p, "type", 1) == type)
				?? AddRow("user_party", new JObj { ["number"] = number, ["type"] = type, ["member_1"] = 0, ["member_2"] = 0, ["member_3"] = 0, ["member_4"] = 0, ["user_item_id_list_json"] = "[]" });
			if (r.Has("user_unit_id_list_json"))
			{
				var ids = r.Ints("user_unit_id_list_json");
				if (ids.Any(id => id > 0 && !CheckUnit(id))) return Error(750, "No such unit.");
				for (int m = 1; m <= 4; m++) party["member_" + m] = m <= ids.Count && ids[m - 1] > 0 ? ids[m - 1] : 0;
			}
			if (r.Has("user_item_id_list_json"))
			{
				var items = r.Ints("user_item_id_list_json");
				if (items.Any(id => id > 0 && ById(Sec("user_item"), id) == null)) return Error(751, "No such item.");
				party["user_item_id_list_json"] = "[" + string.Join(",", items) + "]";
			}
			var reply = Ok();
			Changed(reply, "user_party", party);
			return reply;
		}
	}
}
