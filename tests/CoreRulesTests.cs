using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

/// <summary>
/// The rules the client's core rests on: the reply checks of CommonController.CheckErrorForJson (and
/// the reply fields JsonApiObject reads for it), the reply encoding of CustomString, and one
/// controller per type on GameCore. The engine stand-in is shared state: tests that use it belong to
/// the "Engine" collection, so they do not run side by side.
/// </summary>
[Collection("Engine")]
public class CoreRulesTests : IDisposable
{
    /// <summary>
    /// A Guid formatted with "N" (32 hex digits, no hyphens) makes the folder name unique to each
    /// test instance, so no two tests share save files.
    /// </summary>
    readonly string dataDir;

    public CoreRulesTests()
    {
        dataDir = Path.Combine(Path.GetTempPath(), "core-rules-" + Guid.NewGuid().ToString("N"));
        // The engine is reset before the data path is set, so nothing from an earlier test carries
        // over into this one.
        Engine.Reset();
        Engine.DataPath = dataDir;
    }

    public void Dispose()
    {
        Engine.Reset();
        // DirectoryNotFoundException derives from IOException, so a folder that was never created
        // is ignored here just like one that is still locked.
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }

    static GameCore BootCore()
    {
        // The core is reached through the static GameCore.instance rather than the component
        // AddComponent returns.
        var go = new GameObject("GameCore");
        go.AddComponent<GameCore>();
        return GameCore.instance;
    }

    [Fact]
    public void EncryptionRoundTrips()
    {
        const string json = "{\"status\":1,\"name\":\"テスト\"}";
        string cipher = CustomString.EncryptString(json);
        // The same input gives the same cipher text each time, which shows the encryption is
        // deterministic.
        Assert.Equal(cipher, CustomString.EncryptString(json));
        Assert.Equal(json, CustomString.DecryptString(cipher, false));

        // a compressed reply: AESCryption.Encrypt(Base64(GZip(UTF8(json))))
        string compressed = AESCryption.Encrypt(Convert.ToBase64String(CustomString.Compress(json)));
        // With its second argument left at the default, DecryptString also unpacks the Base64 GZip
        // layer. The call with false above reads plain cipher text.
        Assert.Equal(json, CustomString.DecryptString(compressed));
        Assert.Equal(json, CustomByteArray.UnCompress(CustomString.Compress(json)));
    }

    [Fact]
    public void ReplyFieldsAreRead()
    {
        // An empty error_message counts as no message, so IsErrorMessage is false even though the
        // field is present.
        var error = new JsonApiObject("{\"status\":0,\"error_code\":2003,\"error_message\":\"\",\"maintenance\":0,\"reload\":0}");
        Assert.False(error.IsStatus);
        Assert.Equal(2003, error.ErrorCode);
        Assert.False(error.IsErrorMessage);

        var maintenance = new JsonApiObject("{\"status\":1,\"maintenance\":1,\"maintenance_title\":\"T\",\"maintenance_text\":\"M\",\"reload\":0}");
        Assert.True(maintenance.IsStatus);
        Assert.True(maintenance.IsMaintenance);
        Assert.Equal("T", maintenance.MaintenanceTitle);
        Assert.Equal("M", maintenance.MaintenanceText);
        Assert.False(maintenance.IsReload);

        var reload = new JsonApiObject("{\"status\":1,\"maintenance\":0,\"reload\":1}");
        Assert.True(reload.IsReload);

        var ok = new JsonApiObject("{\"status\":1,\"error_code\":0,\"error_message\":\"full\",\"maintenance\":0,\"reload\":0,\"user\":{\"id\":7,\"name\":\"a\"},\"ids\":[1,2]}");
        Assert.True(ok.IsStatus);
        Assert.False(ok.IsMaintenance);
        Assert.True(ok.IsErrorMessage);
        Assert.Equal("full", ok.ErrorMessage);
        Assert.Equal(7, new JsonObject(ok.GetObject("user")).GetInt("id"));
        Assert.Equal(new[] { 1, 2 }, ok.GetListToInt("ids").ToArray());

        // an empty reply (a failed request) and text that is not JSON are errors
        Assert.False(new JsonApiObject().IsStatus);
        Assert.False(new JsonApiObject("<html>502</html>").IsStatus);
    }

    [Fact]
    public void LoadCGivesOneControllerPerType()
    {
        GameCore core = BootCore();
        MainController main = core.LoadC<MainController>();
        Assert.Same(main, core.LoadC<MainController>());
        HomeController home = core.LoadC<HomeController>();
        Assert.Same(home, core.LoadC<HomeController>());
        // Every controller is a component on one shared Controllers object, and each type appears
        // on it exactly once.
        Assert.Same(core.Controllers, main.gameObject);
        Assert.Single(core.Controllers.GetComponents<MainController>());
        Assert.Single(core.Controllers.GetComponents<HomeController>());
    }

    [Fact]
    public void CheckErrorForJsonJudgesTheReply()
    {
        BootCore();
        using var server = new ReplyServer();
        // The earlier value is restored in finally. If it was null, SetEnvironmentVariable with
        // null removes the variable again.
        string saved = Environment.GetEnvironmentVariable("GAME_API_URL");
        Environment.SetEnvironmentVariable("GAME_API_URL", server.Url);
        try
        {
            // status 0: no result, error flag set, no window for an unknown code
            GameApi api = Post(server, "{\"status\":0,\"error_code\":1,\"error_message\":\"\",\"maintenance\":0,\"reload\":0}");
            Assert.Null(CommonController.CheckErrorForJson(api));
            // isResultError is static and shared by all GameApi instances, so each later step in
            // this test starts from the flag the step before it left.
            Assert.True(GameApi.isResultError);
            Assert.False(api.IsShowWindow);

            // maintenance: no result, the maintenance window is shown
            api = Post(server, "{\"status\":1,\"error_code\":0,\"error_message\":\"\",\"maintenance\":1,\"maintenance_title\":\"T\",\"maintenance_text\":\"M\",\"reload\":0}");
            Assert.Null(CommonController.CheckErrorForJson(api));
            Assert.True(GameApi.isResultError);
            Assert.True(api.IsShowWindow);

            // reload: no result, the go-to-title window is shown
            api = Post(server, "{\"status\":1,\"error_code\":0,\"error_message\":\"\",\"maintenance\":0,\"reload\":1}");
            Assert.Null(CommonController.CheckErrorForJson(api));
            Assert.True(api.IsShowWindow);

            // ok: the reply itself, and a main request clears the shared error flag
            api = Post(server, "{\"status\":1,\"error_code\":0,\"error_message\":\"\",\"maintenance\":0,\"reload\":0,\"user\":{\"id\":7}}");
            Assert.False(GameApi.isResultError);
            JsonObject result = CommonController.CheckErrorForJson(api);
            Assert.NotNull(result);
            Assert.False(api.IsShowWindow);
            Assert.Equal(7, new JsonObject(result.GetObject("user")).GetInt("id"));

            // a compressed reply is decrypted before it is read
            api = Post(server, AESCryption.Encrypt(Convert.ToBase64String(CustomString.Compress("{\"status\":1,\"maintenance\":0,\"reload\":0,\"n\":3}"))), compress: true);
            Assert.True(api.isCompressed);
            Assert.Equal(3, CommonController.CheckErrorForJson(api).GetInt("n"));
            // AddParam values are form-encoded in the request body, so "test/scene" is sent as
            // test%2Fscene.
            Assert.Contains("is_compress=1", server.LastBody);
            Assert.Contains("scene=test%2Fscene", server.LastBody);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_API_URL", saved);
        }
    }

    static GameApi Post(ReplyServer server, string reply, bool compress = false)
    {
        server.Reply = reply;
        var api = new GameApi();
        api.AddParam("scene", "test/scene");
        if (compress) api.AddParam("is_compress", "1");
        // Execute is stepped by hand: after each MoveNext one engine frame runs. The 100-frame cap
        // turns a request that never finishes into a failed assertion instead of a hang.
        IEnumerator e = api.Execute();
        int frames = 0;
        while (e.MoveNext())
        {
            Engine.Frame();
            Assert.True(++frames < 100, "the request did not finish");
        }
        // isError covers only the transport; whether the reply content is valid is judged later by
        // CheckErrorForJson.
        Assert.False(api.isError);
        return api;
    }

    /// <summary>
    /// A loopback HTTP server that answers every POST with the reply set last.
    /// </summary>
    sealed class ReplyServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Thread thread;
        /// <summary>
        /// Reply is written by the test thread and read by the listener thread; LastBody is written
        /// the other way round.
        /// </summary>
        public volatile string Reply = "";
        public volatile string LastBody = "";
        public string Url { get; }

        public ReplyServer()
        {
            // Binding to port 0 makes the system pick a free loopback port. The probe is then
            // stopped so HttpListener can bind to that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/index.php";
            // HttpListener prefixes must end with a slash. The listener answers any path under
            // this prefix, including /index.php.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // After Dispose stops the listener, GetContext throws, and returning here ends the
                // background thread.
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                // Each request body is read in full and overwrites the previous one, so only the
                // last request can be checked.
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    LastBody = reader.ReadToEnd();
                byte[] body = Encoding.UTF8.GetBytes(Reply);
                ctx.Response.ContentType = "text/plain; charset=utf-8";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                // Closing the response sends it and ends the request, which lets the client's
                // coroutine finish.
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}
