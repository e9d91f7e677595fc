// Stand-in for the Unity engine (UnityEngine.Application, RuntimePlatform): paths live under Engine.DataPath.
using System;
using System.IO;
using UnityEngine.Headless;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static void ResetLog() => logMessageReceived = null;

        internal static void RaiseLog(string condition, string stack, LogType type)
        {
            var h = logMessageReceived;
            if (h == null) return;
            try { h(condition, stack, type); } catch { }
        }

        static string Under(string sub)
        {
            var p = Path.Combine(Engine.DataPath, sub);
            try { Directory.CreateDirectory(p); } catch { }
            return p;
        }

        public static string persistentDataPath => Under("persistent");
        public static string temporaryCachePath => Under("cache");
        public static string streamingAssetsPath => Under("streaming");
        public static string dataPath => Engine.DataPath;

        /// <summary>
        /// The platform is fixed at LinuxPlayer whatever the host, where Unity reports the one it
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static string version => "1.0.0";
        public static string identifier => "com.example.game";
        public static string productName => "Game";
        public static int targetFrameRate { get; set; } = 30;

        /// <summary>
        /// OpenURL and Quit only log here; Unity opens the link and closes the player.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit() => Debug.Log("Application.Quit");
    }
}
