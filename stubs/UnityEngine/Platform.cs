// Stand-in for the Unity engine's device side (UnityEngine.Random, Input, Touch, TouchPhase, KeyCode, Screen, Resolution,
// SleepTimeout, SystemInfo, Caching, ColorUtility, RenderTexture, Graphics, FontStyle, AndroidJavaClass/Object,
// ISerializationCallbackReceiver): a headless device with a fixed screen, no touches or keys, a seeded random.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so each run draws the same sequence, unlike Unity, which seeds randomly
        /// at start.
        /// </summary>
        static System.Random s_rng = new System.Random(0);
        internal static void Reset() { s_rng = new System.Random(0); }
        public static float value => (float)s_rng.NextDouble();
        public static float Range(float min, float max) => min + (float)s_rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : s_rng.Next(min, max);
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323 }

    // No fingers and no keys: the player taps through the UI stand-in, not through Input. A tap
    // (Press) is the mouse button going down in the next frame, on the tapped object.
    public static class Input
    {
        static int s_downFrame = -1;
        internal static GameObject s_pressed;

        internal static void Press(GameObject go) { s_pressed = go; s_downFrame = Time.frameCount + 1; }
        internal static bool Down => Time.frameCount == s_downFrame;
        internal static void Reset() { s_downFrame = -1; s_pressed = null; }

        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        public static Touch[] touches => new Touch[0];
        public static bool GetKey(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => button == 0 && Down;
        /// <summary>
        /// Stays at zero even during a tap, unlike Unity, which gives the pointer's screen
        /// position.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // A 640x1136 portrait phone.
    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceName => "headless";
    }

    public static class Caching
    {
        public static bool CleanCache() => true;
    }

    public static class ColorUtility
    {
        // "#RGB", "#RRGGBB", "#RRGGBBAA" or a few colour names.
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0, 0, 0, 1);
            if (string.IsNullOrEmpty(htmlString)) return false;
            var s = htmlString.Trim();
            if (!s.StartsWith("#"))
            {
                switch (s.ToLowerInvariant())
                {
                    case "red": color = Color.red; return true;
                    case "green": color = Color.green; return true;
                    case "blue": color = Color.blue; return true;
                    case "white": color = Color.white; return true;
                    case "black": color = Color.black; return true;
                    case "yellow": color = Color.yellow; return true;
                    default: return false;
                }
            }
            s = s.Substring(1);
            if (s.Length == 3 || s.Length == 4)
            {
                var e = "";
                foreach (var ch in s) e += new string(ch, 2);
                s = e;
            }
            if (s.Length != 6 && s.Length != 8) return false;
            if (!uint.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v)) return false;
            if (s.Length == 6) v = (v << 8) | 0xFF;
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }
    }

    public sealed class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public bool Create() => true;
        public void Release() { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Both Blit overloads do nothing, so dest is left as it was, unlike Unity, which copies
        /// source into it.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    // No Java here: calls log and answer defaults.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }
        public string ClassName { get; }
        public void Call(string methodName, params object[] args) => Debug.Log("AndroidJavaObject(" + ClassName + ")." + methodName + " (no Java here)");
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return Default<T>(); }
        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);
        public T Get<T>(string fieldName) => Default<T>();
        public T GetStatic<T>(string fieldName) => Default<T>();
        public void Set<T>(string fieldName, T val) { }
        public void SetStatic<T>(string fieldName, T val) { }
        public void Dispose() { }

        static T Default<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
