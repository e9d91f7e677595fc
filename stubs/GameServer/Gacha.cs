// Stand-in for the game's server: gacha. A draw pays the info_gacha's cost and picks from its goods
// (gacha.json, by weight); a draw of a gacha with bonus_reward_list_json also gives those rewards.
using System;
using System.Linq;
using JArr = System.Text.Json.Nodes.JsonArray;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		JObj GachaInfoData(Req r)
		{
			var reply = Ok();
			foreach (var kv in I) reply[kv.Key] = Copy(kv.Value);
			return reply;
		}

		JArr Goods(int infoGachaId)
		{
			var list = new JArr();
			foreach (var g in Rows(G["info_gacha_goods"] as JArr ?? new JArr(), "info_gacha_id", infoGachaId)) list.Add(Copy(g));
			return list;
		}

		JObj GachaGoodsData(Req r)
		{
			var reply = Ok();
			reply["info_gacha_goods"] = Goods(r.I("info_gacha_id"));
			return reply;
		}

		JObj GachaExecute(Req r)
		{
			int gachaId = r.I("info_gacha_id");
			var info = ById(I["info_gacha"] as JArr ?? new JArr(), gachaId);
			if (info == null) return Error(600, "No such gacha.");
			int count = Math.Max(1, r.I("count", 1));
			var reply = Ok();
			var ug = Row(Sec("user_gacha"), "info_gacha_id", gachaId)
				?? AddRow("user_gacha", new JObj { ["info_gacha_id"] = gachaId, ["count"] = 0, ["free_count"] = 0, ["pay_count"] = 0, ["multi_count"] = 0, ["draw_date"] = "" });
			bool free = r.I("is_free") == 1 && Int(ug, "free_count") < Int(info, "free_count");
			if (free) ug["free_count"] = Int(ug, "free_count") + 1;
			else if (r.I("is_pay") == 1)
			{
				if (!Pay(reply, 4, 1, Int(info, "consume_pay_stone") * count)) return Error(601, "Not enough paid stones.");
				ug["pay_count"] = Int(ug, "pay_count") + 1;
			}
			else if (!Pay(reply, Int(info, "consume_reward_type"), Int(info, "consume_reward_id"), Int(info, "consume_reward_value") * count))
				return Error(602, "You do not have enough to draw.");
			// a multi draw gives multi_add_count extra goods
			int draws = count + (count >= 10 ? Int(info, "multi_add_count") : 0);
			var goods = Goods(gachaId).OfType<JObj>().ToList();
			if (goods.Count == 0) return Error(603, "This gacha has no goods.");
			if (r.I("info_gacha_goods_id") > 0)
			{
				var chosen = goods.Where(x => Int(x, "id") == r.I("info_gacha_goods_id")).ToList();
				if (chosen.Count > 0) goods = chosen;
			}
			// the sure-rare 10-draw (decision_multi_count; each such count when is_decision_loop): its last draw is the rarest goods
			int sure = Int(info, "decision_multi_count"), multi = Int(ug, "multi_count") + 1;
			bool decided = count >= 10 && sure > 0 && (Int(info, "is_decision_loop") == 1 ? multi % sure == 0 : multi == sure);
			var rewards = new JArr(); var effects = new JArr(); var unitIds = new JArr();
			for (int i = 0; i < draws; i++)
			{
				var g = decided && i == draws - 1 ? goods.OrderBy(x => Int(x, "weight")).First() : PickWeighted(goods);
				int type = Int(g, "gift_type"), id = Int(g, "gift_id"), value = Math.Max(1, Int(g, "gift_value"));
				rewards.Add(Reward(type, id, value));
				if (type == 5)
				{
					var unit = GiveUnit(reply, id);
					unitIds.Add(Int(unit, "id"));
					// 1: the result screen gives this reward a cut-in (rare 4 and up)
					effects.Add(Int(MasterRow("master_unit", id), "rare") >= 4 ? 1 : 0);
				}
				else
				{
					Give(reply, type, id, value);
					effects.Add(0);
				}
			}
			ug["count"] = Int(ug, "count") + 1;
			if (count >= 10) ug["multi_count"] = Int(ug, "multi_count") + 1;
			ug["draw_date"] = Now();
			Changed(reply, "user_gacha", ug);
			reply["reward"] = rewards;
			var bonus = new JArr();
			foreach (var b in RewardList(info, "bonus_reward_list_json"))
			{
				Give(reply, Int(b, "reward_type"), Int(b, "reward_id"), Int(b, "reward_value"));
				bonus.Add(Reward(Int(b, "reward_type"), Int(b, "reward_id"), Int(b, "reward_value")));
			}
			reply["bonus_reward"] = bonus;
			reply["effect_type"] = effects;
			reply["user_unit_id"] = unitIds;
			return reply;
		}

		JObj PickWeighted(System.Collections.Generic.List<JObj> goods)
		{
			int total = goods.Sum(x => Math.Max(1, Int(x, "weight", 1)));
			int roll = rng.Next(total);
			foreach (var g in goods)
			{
				roll -= Math.Max(1, Int(g, "weight", 1));
				if (roll < 0) return g;
			}
			return goods[goods.Count - 1];
		}
	}
}
