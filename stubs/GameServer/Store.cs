// Stand-in for the game's server: the one player's state in memory, seeded from the JSON files in
// data/ (server.json settings, master.json tables, info.json, user.json, quiz.json, gacha.json,
// helpers.json, guilds.json), and the files the client downloads (data/download).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JArr = System.Text.Json.Nodes.JsonArray;
using JNode = System.Text.Json.Nodes.JsonNode;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>Settings (data/server.json).</summary>
		JObj S;
		/// <summary>Master tables by name, as the client reads them (data/master.json).</summary>
		JObj M;
		/// <summary>Info tables (data/info.json).</summary>
		JObj I;
		/// <summary>The player's sections (data/user.json), changed by the requests.</summary>
		JObj U;
		/// <summary>The player's sections as they stand now (tests read them).</summary>
		public JObj UserData => U;
		/// <summary>Quiz questions (data/quiz.json).</summary>
		JObj Q;
		/// <summary>Gacha goods by info_gacha id (data/gacha.json).</summary>
		JObj G;
		/// <summary>NPC helpers (data/helpers.json).</summary>
		JObj H;
		/// <summary>The NPC helpers: the units dungeons offer, and their players (friend requests, arena opponents, co-op room members).</summary>
		JArr Helpers => H["helper_list"] as JArr ?? new JArr();
		Random rng;

		void Load()
		{
			S = Read("server.json");
			M = Read("master.json");
			I = Read("info.json");
			U = Read("user.json");
			Q = Read("quiz.json");
			G = Read("gacha.json");
			H = Read("helpers.json");
			LoadGuilds(Read("guilds.json"));
			rng = new Random((int?)S["seed"] ?? 1);
			if (TutorialDone || ((bool?)S["tutorial_done"] ?? false))
			{
				U["user_status"]["tutorial"] = 0;
				if ((string)U["user_status"]["name"] == "") U["user_status"]["name"] = "Player";
			}
			if (!(LoginBonus ?? (bool?)S["login_bonus"] ?? true))
			{
				M.Remove("master_login_bonus");
				M.Remove("master_login_bonus_reward");
				U.Remove("user_login_bonus");
				S["news_version"] = -1;
			}
		}

		JObj Read(string name)
		{
			string path = Path.Combine(DataPath, name);
			if (!File.Exists(path)) return new JObj();
			string text = File.ReadAllText(path, Encoding.UTF8).Replace("{BASE_URL}", BaseUrl);
			return JNode.Parse(text).AsObject();
		}

		/// <summary>The server's time: server.json now_date (fixed, so runs repeat) or the clock.</summary>
		string Now()
		{
			string d = (string)S["now_date"];
			return string.IsNullOrEmpty(d) ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : d;
		}

		/// <summary>A JSON list held as text in a row (reward lists); empty text is an empty list.</summary>
		static List<JNode> RewardList(JObj row, string key) => (JNode.Parse(Str(row, key) is var s && s != "" ? s : "[]") as JArr).ToList();

		/// <summary>A date as the tables write it ("yyyy-MM-dd HH:mm:ss"); an empty or bad one is the earliest date.</summary>
		static DateTime Date(string s) =>
			DateTime.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var d) ? d : DateTime.MinValue;

		// ---- sections ----

		JArr Sec(string name)
		{
			if (U[name] is JArr a) return a;
			var n = new JArr();
			U[name] = n;
			return n;
		}

		JObj Obj(string name)
		{
			if (U[name] is JObj o) return o;
			var n = new JObj();
			U[name] = n;
			return n;
		}

		JArr Master(string name) => M[name] as JArr ?? new JArr();

		static int Int(JNode n, string key, int def = 0)
		{
			var v = n?[key];
			if (v == null) return def;
			try { return (int)v; } catch (Exception) { }
			return int.TryParse(v.ToString(), out var i) ? i : def;
		}

		static string Str(JNode n, string key) => n?[key]?.ToString() ?? "";

		static JObj Row(JArr list, string key, int value) => list.OfType<JObj>().FirstOrDefault(x => Int(x, key) == value);

		static JObj ById(JArr list, int id) => Row(list, "id", id);

		static List<JObj> Rows(JArr list, string key, int value) => list.OfType<JObj>().Where(x => Int(x, key) == value).ToList();

		JObj MasterRow(string table, int id) => ById(Master(table), id);

		/// <summary>Adds a row to a user section with the next id and status 1.</summary>
		JObj AddRow(string section, JObj row)
		{
			var list = Sec(section);
			int id = list.OfType<JObj>().Select(x => Int(x, "id")).DefaultIfEmpty(0).Max() + 1;
			row["id"] = id;
			if (row["status"] == null) row["status"] = 1;
			if (row["user_id"] == null) row["user_id"] = UserId;
			list.Add(row);
			return row;
		}

		/// <summary>Removes a row and gives its copy with status 0, as Replace deletes it.</summary>
		JObj RemoveRow(string section, JObj row)
		{
			Sec(section).Remove(row);
			var gone = (JObj)row.DeepClone();
			gone["status"] = 0;
			return gone;
		}

		int UserId => Int(U["user"], "id", 1);

		static JNode Copy(JNode n) => n?.DeepClone();

		/// <summary>Puts "replace-SECTION": [rows] into the reply.</summary>
		static void Replace(JObj reply, string section, IEnumerable<JObj> rows)
		{
			var key = "replace-" + section;
			var arr = reply[key] as JArr ?? new JArr();
			foreach (var r in rows) arr.Add(r.DeepClone());
			reply[key] = arr;
		}

		static void Replace(JObj reply, string section, params JObj[] rows) => Replace(reply, section, (IEnumerable<JObj>)rows);

		/// <summary>Copies whole user sections into the reply (SetDataForUser reads them).</summary>
		void Put(JObj reply, params string[] sections)
		{
			foreach (var s in sections) reply[s] = Copy(U[s]);
		}

		// ---- downloads ----

		/// <summary>GET dl/MODE.crc, dl/MODE.list, dl/MODE/CATEGORY/KEY.EXT (files under data/download).</summary>
		byte[] Download(string path, Dictionary<string, string> query)
		{
			if (path == "gift") return Encoding.UTF8.GetBytes(GiftCode(query.TryGetValue("code", out var code) ? code : "").ToJsonString(JsonOptions));
			// the pages the master_define URLs name (news, help, rules...): a plain page each
			if (path.StartsWith("page/"))
				return Encoding.UTF8.GetBytes("<html><body><p>" + path.Substring(5) + "</p></body></html>");
			if (!path.StartsWith("dl/")) return null;
			path = path.Substring(3);
			string root = Path.Combine(DataPath, "download");
			if (path.EndsWith(".list")) return Encoding.UTF8.GetBytes(CrcList(root, path.Substring(0, path.Length - 5)));
			if (path.EndsWith(".crc"))
				return Encoding.UTF8.GetBytes(Crc32(Encoding.UTF8.GetBytes(CrcList(root, path.Substring(0, path.Length - 4)))).ToString("x8"));
			string file = Path.GetFullPath(Path.Combine(root, path));
			if (!file.StartsWith(Path.GetFullPath(root)) || !File.Exists(file)) return null;
			return File.ReadAllBytes(file);
		}

		/// <summary>
		/// The gift code page (GIFT_CODE_URL): code 0 and the rewards when server.json gift_codes has the
		/// code (each reward then waits in a mail), else code 1 and a message. A code works once.
		/// </summary>
		JObj GiftCode(string code)
		{
			var codes = S["gift_codes"] as JObj;
			var used = Sec("used_gift_code");
			if (codes?[code] is not JArr rewards || used.Any(x => x?.ToString() == code))
				return new JObj { ["code"] = 1, ["msg"] = "This code is not valid." };
			used.Add(code);
			foreach (var rw in rewards.OfType<JObj>())
				AddRow("user_mail", new JObj
				{
					["type"] = 1, ["name"] = "Gift code", ["text"] = "A present for the code " + code + ".", ["create"] = Now(), ["date"] = Now(),
					["mail_status"] = 0, ["temp_type"] = Int(rw, "reward_type"), ["temp_id"] = Int(rw, "reward_id"), ["temp_value"] = Int(rw, "reward_value"), ["temp_status"] = 0,
				});
			return new JObj { ["code"] = 0, ["msg"] = "", ["extra"] = new JObj { ["add_reward_list"] = rewards.DeepClone() } };
		}

		/// <summary>One line per file: category,key,ext,crc,size (MasterDownloadModels.SetCrcList).</summary>
		static string CrcList(string root, string mode)
		{
			var sb = new StringBuilder();
			string dir = Path.Combine(root, mode);
			if (!Directory.Exists(dir)) return "";
			foreach (var cat in Directory.GetDirectories(dir).OrderBy(x => x, StringComparer.Ordinal))
				foreach (var f in Directory.GetFiles(cat).OrderBy(x => x, StringComparer.Ordinal))
				{
					var bytes = File.ReadAllBytes(f);
					string ext = Path.GetExtension(f).TrimStart('.');
					sb.Append(Path.GetFileName(cat)).Append(',').Append(Path.GetFileNameWithoutExtension(f)).Append(',')
						.Append(ext).Append(',').Append(Crc32(bytes).ToString("x8")).Append(',').Append(bytes.Length)
						.Append(Environment.NewLine);
				}
			return sb.ToString();
		}

		static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return ~crc;
		}
	}
}
