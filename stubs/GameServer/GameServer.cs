// Stand-in for the game's server: a plain HTTP server on loopback for one player.
// It answers the POSTs that GameApi sends to index.php (one handler per `scene`), in the encoding
// that GameApi and CustomString use, and serves the files the client downloads (crc, list, files).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JObj = System.Text.Json.Nodes.JsonObject;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		HttpListener listener;
		Task loop;
		readonly object gate = new object();

		/// <summary>Folder of the seed JSON files (default: GameServerData beside this assembly).</summary>
		public string DataPath { get; }
		/// <summary>When true the player starts with the tutorial done (else data/server.json decides).</summary>
		public bool TutorialDone { get; set; }
		/// <summary>When false there is no login bonus and no news to show on the way to Home (else data/server.json login_bonus decides).</summary>
		public bool? LoginBonus { get; set; }
		public int Port { get; private set; }
		/// <summary>http://127.0.0.1:PORT/ once started.</summary>
		public string BaseUrl { get; private set; }
		/// <summary>What the player sets GAME_API_URL to.</summary>
		public string ApiUrl => BaseUrl + "index.php";

		public GameServer(string dataPath = null)
		{
			DataPath = dataPath ?? Path.Combine(AppContext.BaseDirectory, "GameServerData");
			TutorialDone = Environment.GetEnvironmentVariable("GAME_SERVER_TUTORIAL_DONE") == "1";
			if (Environment.GetEnvironmentVariable("GAME_SERVER_LOGIN_BONUS") == "0") LoginBonus = false;
		}

		/// <summary>Binds a free loopback port, loads the seed data and starts answering. Returns the base URL.</summary>
		public string Start()
		{
			for (int attempt = 0; ; attempt++)
			{
				int port = FreePort();
				var l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + port + "/");
				try { l.Start(); }
				catch (HttpListenerException) when (attempt < 5) { l.Close(); continue; }
				listener = l;
				Port = port;
				break;
			}
			BaseUrl = "http://127.0.0.1:" + Port + "/";
			Load();
			loop = Task.Run(Loop);
			return BaseUrl;
		}

		public void Stop()
		{
			var l = listener;
			listener = null;
			if (l == null) return;
			try { l.Stop(); l.Close(); } catch (Exception) { }
			try { loop?.Wait(2000); } catch (Exception) { }
		}

		static int FreePort()
		{
			var t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			int port = ((IPEndPoint)t.LocalEndpoint).Port;
			t.Stop();
			return port;
		}

		async Task Loop()
		{
			while (listener != null)
			{
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				try { Serve(ctx); }
				catch (Exception e) { Console.Error.WriteLine("GameServer: " + e); }
				finally { try { ctx.Response.Close(); } catch (Exception) { } }
			}
		}

		void Serve(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
			byte[] body;
			if (path == "index.php" || ctx.Request.HttpMethod == "POST")
			{
				string form;
				using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) form = r.ReadToEnd();
				var prm = ParseForm(form);
				foreach (var kv in ParseForm(ctx.Request.Url.Query.TrimStart('?'))) prm.TryAdd(kv.Key, kv.Value);
				string text;
				lock (gate) text = Api(prm);
				body = Encoding.UTF8.GetBytes(text);
				ctx.Response.ContentType = "text/plain; charset=utf-8";
			}
			else
			{
				lock (gate) body = Download(Uri.UnescapeDataString(path), ParseForm(ctx.Request.Url.Query.TrimStart('?')));
				if (body == null)
				{
					ctx.Response.StatusCode = 404;
					body = Encoding.UTF8.GetBytes("not found");
				}
				ctx.Response.ContentType = "application/octet-stream";
			}
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
		}

		static Dictionary<string, string> ParseForm(string form)
		{
			var d = new Dictionary<string, string>();
			if (string.IsNullOrEmpty(form)) return d;
			foreach (var pair in form.Split('&'))
			{
				if (pair.Length == 0) continue;
				int i = pair.IndexOf('=');
				string k = i < 0 ? pair : pair.Substring(0, i);
				string v = i < 0 ? "" : pair.Substring(i + 1);
				d[Unescape(k)] = Unescape(v);
			}
			return d;
		}

		static string Unescape(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

		/// <summary>Scenes whose reply the client reads with decrypt: true (AES only, no gzip).</summary>
		static readonly HashSet<string> CipherScenes = new HashSet<string> { "convert/game_convert", "admin/get_master_animation_list" };

		string Api(Dictionary<string, string> prm)
		{
			var req = new Req(prm);
			string scene = req.S("scene");
			JObj reply;
			try
			{
				touched.Clear();
				reply = Handlers.TryGetValue(scene, out var h) ? h(req) : Error(1, "unknown scene: " + scene);
				if (Int(reply, "status") == 1)
					foreach (var s in touched)
						if (reply[s] == null) reply[s] = Copy(U[s]);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("GameServer: " + scene + ": " + e);
				reply = Error(9999, "server error in " + scene + ": " + e.Message);
			}
			string json = reply.ToJsonString(JsonOptions);
			if (req.S("is_compress") == "1") return AESCryption.Encrypt(Convert.ToBase64String(Gzip(Encoding.UTF8.GetBytes(json))));
			if (CipherScenes.Contains(scene)) return AESCryption.Encrypt(json);
			return json;
		}

		static readonly System.Text.Json.JsonSerializerOptions JsonOptions = new System.Text.Json.JsonSerializerOptions
		{
			Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
		};

		static byte[] Gzip(byte[] data)
		{
			using var ms = new MemoryStream();
			using (var gz = new GZipStream(ms, CompressionLevel.Fastest)) gz.Write(data, 0, data.Length);
			return ms.ToArray();
		}

		/// <summary>A reply with the shared fields JsonApiObject reads, status ok.</summary>
		static JObj Ok()
		{
			return new JObj
			{
				["status"] = 1, ["error_code"] = 0, ["error_message"] = "",
				["maintenance"] = 0, ["maintenance_title"] = "", ["maintenance_text"] = "", ["reload"] = 0,
			};
		}

		static JObj Error(int code, string message)
		{
			var r = Ok();
			r["status"] = 0;
			r["error_code"] = code;
			r["error_message"] = message;
			return r;
		}

		/// <summary>The request's params.</summary>
		public class Req
		{
			readonly Dictionary<string, string> p;
			public Req(Dictionary<string, string> p) { this.p = p; }
			public string S(string k) => p.TryGetValue(k, out var v) ? v : "";
			public int I(string k, int def = 0) => int.TryParse(S(k), out var v) ? v : def;
			public bool Has(string k) => p.ContainsKey(k);
			/// <summary>A list sent as JSON ("[1,2]") or comma separated ("1,2").</summary>
			public List<int> Ints(string k)
			{
				var list = new List<int>();
				foreach (var part in S(k).Split(new[] { ',', '[', ']', '"', ' ' }, StringSplitOptions.RemoveEmptyEntries))
					if (int.TryParse(part, out var v)) list.Add(v);
				return list;
			}
		}
	}
}
