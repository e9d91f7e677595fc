// Stand-in for the Unity player (the engine's runtime that loads the first scene and runs frames) and
// for a person's fingers: boots the game headless against the server stand-in and drives it with
// taps and typing, in virtual time. It does nothing of the game's own part.
//
// Reusable in-process (tests):
//   using var p = new GamePlayer();
//   p.Boot();                        // server on a free loopback port, fresh data folder, scene Start, run until idle
//   p.Tap("GameCore/Main/Title/...");  // as NGUIScreen.Dump prints paths; runs until idle
//   p.Slide(path, 0.5f);             // drags a slider
//   string screen = p.Screen();
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;

namespace GamePlayerHost
{
    public sealed class GamePlayer : IDisposable
    {
        /// <summary>Virtual seconds the game must stay quiet (nothing under way, the same objects on screen)
        /// to count as waiting for input.</summary>
        public float SettleSeconds = 5f;
        /// <summary>At most this much virtual time per command.</summary>
        public float MaxSecondsPerCommand = 30f;
        /// <summary>At most this much virtual time for the boot (splash, title confirm, title).</summary>
        public float MaxSecondsBoot = 60f;

        public GameServer Server { get; private set; }
        public string DataDir { get; private set; }
        /// <summary>Set when the last RunUntilIdle hit its bound instead of settling.</summary>
        public bool TimedOut { get; private set; }

        /// <summary>Exceptions logged since Boot (Debug.LogException: what the frame loop caught, with its stack).</summary>
        public readonly List<string> Exceptions = new List<string>();

        bool ownsDataDir;
        bool listening;
        readonly bool trace = Environment.GetEnvironmentVariable("PLAYER_TRACE") == "1";

        /// <summary>
        /// Starts the server stand-in on a free loopback port, points the game's settings at it
        /// (GAME_API_URL, GAME_WS_URL) and the engine's data folder at dataDir (a fresh temp folder
        /// when null), registers the scenes, loads scene Start and runs until the game waits for input.
        /// tutorialDone: the server's player starts past the tutorial; loginBonus false: no login bonus
        /// nor news on the way to Home (null: the server's own settings). serverDataDir: the server's
        /// seed data (null: its own).
        /// </summary>
        public void Boot(string dataDir = null, bool? tutorialDone = null, bool? loginBonus = null, string serverDataDir = null)
        {
            Engine.Reset();
            Server?.Stop();
            Exceptions.Clear();
            if (!listening) { Application.logMessageReceived += OnLog; listening = true; }
            Server = new GameServer(serverDataDir);
            if (tutorialDone.HasValue) Server.TutorialDone = tutorialDone.Value;
            if (loginBonus.HasValue) Server.LoginBonus = loginBonus.Value;
            Server.Start();
            Environment.SetEnvironmentVariable("GAME_API_URL", Server.ApiUrl);
            Environment.SetEnvironmentVariable("GAME_WS_URL", "ws://127.0.0.1:" + Server.Port + "/");

            if (dataDir == null)
            {
                dataDir = Path.Combine(Path.GetTempPath(), "game-player-" + Guid.NewGuid().ToString("N"));
                ownsDataDir = true;
            }
            Directory.CreateDirectory(dataDir);
            DataDir = Path.GetFullPath(dataDir);
            Engine.DataPath = DataDir;
            Engine.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
            ForgetDataFolder();

            Scenes.RegisterAll();
            SceneManager.LoadScene(SceneNameDefine.Start);
            RunUntilIdle(MaxSecondsBoot);
        }

        /// <summary>Taps the object at path (as the screen prints it), then runs until idle.
        /// False when the tap was refused (no such object, inactive, or input held off: then only
        /// the engine's raw input has it).</summary>
        public bool Tap(string path)
        {
            bool ok = NGUIInput.Tap(path);
            RunUntilIdle();
            return ok;
        }

        /// <summary>Sets the text of the UIInput at path and submits it, then runs until idle.
        /// False when there is no UIInput there or input is held off.</summary>
        public bool Type(string path, string text)
        {
            var go = NGUIInput.Find(path);
            UIInput input = go != null && go.activeInHierarchy ? FindInput(go) : null;
            bool ok = input != null && NGUIInput.Accepting;
            if (ok)
            {
                input.value = text ?? "";
                Submit(input);
            }
            RunUntilIdle();
            return ok;
        }

        /// <summary>Drags the slider at path to value (0..1): its onChange runs, as under a finger; then runs until idle.
        /// False when there is no UISlider there or input is held off.</summary>
        public bool Slide(string path, float value)
        {
            var go = NGUIInput.Find(path);
            UISlider slider = go != null && go.activeInHierarchy ? go.GetComponentsInChildren<UISlider>().FirstOrDefault() : null;
            bool ok = slider != null && NGUIInput.Accepting;
            if (ok) slider.value = value;
            RunUntilIdle();
            return ok;
        }

        /// <summary>Lets seconds of virtual time pass, then runs until idle.</summary>
        public void Wait(float seconds)
        {
            if (seconds > 0f) Engine.Run(seconds);
            RunUntilIdle();
        }

        /// <summary>The screen as text (NGUIScreen.Dump: one line per shown or tappable object, with its path).</summary>
        public string Screen()
        {
            return NGUIScreen.Dump();
        }

        /// <summary>The objects under path (every root when null), active or not, with their components:
        /// what the screen leaves out, for finding one's way.</summary>
        public string Tree(string path = null)
        {
            var sb = new StringBuilder();
            void Walk(GameObject go, int depth)
            {
                sb.Append(' ', depth * 2).Append(go.name).Append(go.activeSelf ? "" : " (inactive)");
                foreach (var c in go.GetComponents<Component>())
                    if (!(c is Transform)) sb.Append(' ').Append(c.GetType().Name);
                sb.Append('\n');
                for (int i = 0; i < go.transform.childCount; i++) Walk(go.transform.GetChild(i).gameObject, depth + 1);
            }
            if (string.IsNullOrEmpty(path)) foreach (var root in Engine.RootObjects) Walk(root, 0);
            else
            {
                var go = NGUIInput.Find(path);
                if (go != null) Walk(go, 0);
            }
            return sb.ToString();
        }

        /// <summary>The name of the active scene.</summary>
        public string SceneName => SceneManager.GetActiveScene().name;

        /// <summary>
        /// Runs frames until the game is idle: no request or load under way, no scene transition, no
        /// communication indicator, no tween playing, input not held off, and the same objects on the
        /// screen (texts may change), all for SettleSeconds of virtual time; at most maxSeconds
        /// (default MaxSecondsPerCommand).
        /// Returns true when it settled.
        /// </summary>
        public bool RunUntilIdle(float maxSeconds = -1f)
        {
            if (maxSeconds < 0f) maxSeconds = MaxSecondsPerCommand;
            double start = Time.unscaledTime;
            double quietSince = -1;
            string last = null;
            while (true)
            {
                var watch = trace ? System.Diagnostics.Stopwatch.StartNew() : null;
                Engine.Frame();
                long frameMs = trace ? watch.ElapsedMilliseconds : 0;
                double now = Time.unscaledTime;
                bool busy = Busy();
                string fingerprint = busy ? null : Layout();
                if (trace)
                    Console.Error.WriteLine("# frame " + Time.frameCount + " t=" + now.ToString("0.00") + " scene=" + SceneName
                        + " busy=" + busy + " pending=" + Engine.PendingOperations + " frame " + frameMs + "ms, all " + watch.ElapsedMilliseconds + "ms"
                        + (fingerprint != null && fingerprint != last ? "\n# screen changed:\n" + fingerprint : ""));
                if (fingerprint == null || fingerprint != last) quietSince = fingerprint == null ? -1 : now;
                last = fingerprint;
                if (quietSince >= 0 && now - quietSince >= SettleSeconds - 1e-4)
                {
                    TimedOut = false;
                    return true;
                }
                if (now - start >= maxSeconds)
                {
                    TimedOut = true;
                    return false;
                }
            }
        }

        // What is on the screen and what takes taps, without the texts and values: a changing text
        // (a countdown, say) is no activity; a new screen, window or button is.
        string Layout()
        {
            var sb = new StringBuilder(SceneName).Append('\n');
            foreach (var line in Screen().Split('\n'))
            {
                string t = line.TrimStart();
                int cut = t.IndexOf("  ", StringComparison.Ordinal);
                // A line that shows only a text comes and goes with that text (the header's AP countdown is
                // empty until the game's clock, XDate on the wall clock, has run a second): a text, no object.
                if (cut >= 0 && t[cut + 2] == '"' && t.EndsWith("\"", StringComparison.Ordinal)) continue;
                sb.Append(cut < 0 ? t : t.Substring(0, cut));
                if (t.Contains("[tap]")) sb.Append(" [tap]");
                if (t.Contains("[disabled]")) sb.Append(" [disabled]");
                sb.Append('\n');
            }
            return sb.ToString();
        }

        /// <summary>Something is under way that a person would wait for.</summary>
        public bool Busy()
        {
            if (Engine.PendingOperations > 0) return true;
            if (GameFlag("Transition.SceneLoader", "IsShowTransiton", null)) return true;
            object core = CoreInstance();
            if (core != null)
            {
                if (GameFlag(core.GetType(), "IsActiveNowLoad", core)) return true;
                if (HasMember(core.GetType(), "IsActiveClick") && !GameFlag(core.GetType(), "IsActiveClick", core)) return true;
            }
            foreach (UITweener tw in UnityEngine.Object.FindObjectsOfType<UITweener>())
                if (tw.enabled && tw.gameObject.activeInHierarchy && tw.style == UITweener.Style.Once) return true;
            return false;
        }

        /// <summary>A boot starts the game as a new process would: what the game keeps of a data folder in its
        /// statics (GameDefine.DataPath, the save tables of SaveData and SaveData2) is read again from this boot's.</summary>
        static void ForgetDataFolder()
        {
            const BindingFlags statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            typeof(GameDefine).GetField("_DataPath", statics).SetValue(null, null);
            var table = typeof(SaveDataBase).GetField("table", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (var type in new[] { typeof(SaveData), typeof(SaveData2) })
                foreach (var field in type.GetFields(statics))
                    if (field.GetValue(null) is SaveDataBase save) table.SetValue(save, null);
        }

        /// <summary>GameCore.instance, when the game's GameCore is built and awake.</summary>
        public static object CoreInstance()
        {
            var t = Scenes.GameType("GameCore");
            var f = t?.GetField("instance", BindingFlags.Public | BindingFlags.Static);
            var v = f?.GetValue(null) as UnityEngine.Object;
            return v ? v : null;
        }

        static bool HasMember(System.Type t, string name) =>
            t.GetMethod(name, BindingFlags.Public | BindingFlags.Instance, null, System.Type.EmptyTypes, null) != null
            || t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance) != null;

        static bool GameFlag(string typeName, string member, object target)
        {
            var t = Scenes.GameType(typeName);
            return t != null && GameFlag(t, member, target);
        }

        // A bool property or no-argument method of the game (read, as the game's own code would).
        static bool GameFlag(System.Type t, string member, object target)
        {
            var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            var p = t.GetProperty(member, flags);
            if (p != null && p.PropertyType == typeof(bool)) return (bool)p.GetValue(target);
            var m = t.GetMethod(member, flags, null, System.Type.EmptyTypes, null);
            if (m != null && m.ReturnType == typeof(bool)) return (bool)m.Invoke(target, null);
            return false;
        }

        static UIInput FindInput(GameObject go)
        {
            var own = go.GetComponents<UIInput>();
            if (own.Length > 0) return own[0];
            var inChildren = go.GetComponentsInChildren<UIInput>();
            return inChildren.Length > 0 ? inChildren[0] : null;
        }

        // What NGUI does when the field is submitted: its onSubmit delegates run (when it has any).
        static void Submit(UIInput input)
        {
            var f = typeof(UIInput).GetField("onSubmit", BindingFlags.Public | BindingFlags.Instance);
            if (f?.GetValue(input) is List<EventDelegate> list) EventDelegate.Execute(list);
        }

        void OnLog(string text, string stack, LogType type)
        {
            if (type == LogType.Exception)
                lock (Exceptions) Exceptions.Add(text);
        }

        public void Dispose()
        {
            if (listening) { Application.logMessageReceived -= OnLog; listening = false; }
            Engine.Reset();
            Server?.Stop();
            Server = null;
            if (ownsDataDir && DataDir != null)
            {
                try { Directory.Delete(DataDir, true); } catch (Exception) { }
                ownsDataDir = false;
            }
        }
    }
}
