// Stand-in for the Unity engine's asset types (UnityEngine.ScriptableObject, TextAsset, AudioClip, Texture, Texture2D,
// Sprite, Material, Shader): plain state, nothing is drawn or played.
using System;
using System.IO;
using System.Text;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            var m = Loop.Method(type, "Awake"); try { m?.Invoke(so, null); } catch (Exception e) { Debug.LogException(e); }
            m = Loop.Method(type, "OnEnable"); try { m?.Invoke(so, null); } catch (Exception e) { Debug.LogException(e); }
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes ?? new byte[0]; }
        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }
        public byte[] bytes => m_bytes;
        public override string ToString() => text;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int channels { get; internal set; } = 1;
        public int frequency { get; internal set; } = 44100;
        /// <summary>
        /// Returns true and frees nothing; Unity releases the clip's loaded sample data.
        /// </summary>
        public bool UnloadAudioData() => true;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };

        // Length of a PCM WAV file from its header; other formats keep 0 (unknown).
        internal static AudioClip FromFile(string file, string name)
        {
            var clip = new AudioClip { name = name };
            try
            {
                var b = File.ReadAllBytes(file);
                if (b.Length > 44 && Encoding.ASCII.GetString(b, 0, 4) == "RIFF" && Encoding.ASCII.GetString(b, 8, 4) == "WAVE")
                {
                    int channels = BitConverter.ToInt16(b, 22), rate = BitConverter.ToInt32(b, 24), bits = BitConverter.ToInt16(b, 34);
                    int pos = 12, dataLen = 0;
                    while (pos + 8 <= b.Length)
                    {
                        var id = Encoding.ASCII.GetString(b, pos, 4); int len = BitConverter.ToInt32(b, pos + 4);
                        if (id == "data") { dataLen = Math.Min(len, b.Length - pos - 8); break; }
                        pos += 8 + len;
                    }
                    clip.channels = channels; clip.frequency = rate;
                    if (channels > 0 && bits > 0) clip.samples = dataLen / (channels * bits / 8);
                    clip.length = rate > 0 ? (float)clip.samples / rate : 0f;
                }
            }
            catch { }
            return clip;
        }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public int anisoLevel { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public sealed class Texture2D : Texture
    {
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        internal byte[] m_data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; this.format = format; }

        // PNG or JPEG: keeps the bytes and reads the picture's size from its header.
        public bool LoadImage(byte[] data)
        {
            // Pixels are never decoded; a JPEG whose size marker is not found still returns true
            // with the old size, where Unity returns false for data it cannot decode.
            if (data == null || data.Length < 24) return false;
            m_data = data;
            if (data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte marker = data[i + 1];
                    int len = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3) { height = (data[i + 5] << 8) | data[i + 6]; width = (data[i + 7] << 8) | data[i + 8]; return true; }
                    i += 2 + len;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Apply does nothing here; Unity uploads the texture's pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        /// <summary>
        /// ReadPixels leaves the texture as it is; Unity copies the given rectangle of the active
        /// render target into it.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "" };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Every name gives a new shader, even one that does not exist, where Unity returns null
        /// for an unknown shader.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class Material : Object
    {
        readonly System.Collections.Generic.Dictionary<string, object> m_props = new System.Collections.Generic.Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source) { shader = source.shader; name = source.name; foreach (var kv in source.m_props) m_props[kv.Key] = kv.Value; mainTexture = source.mainTexture; color = source.color; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public void SetFloat(string name, float value) => m_props[name] = value;
        /// <summary>
        /// Values set by id go under their own key, so GetFloat with the property's name does not
        /// see them; in Unity the name and its id address one property.
        /// </summary>
        public void SetFloat(int nameID, float value) => m_props["#" + nameID] = value;
        public float GetFloat(string name) => m_props.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetInt(string name, int value) => m_props[name] = value;
        public void SetColor(string name, Color value) => m_props[name] = value;
        public void SetTexture(string name, Texture value) => m_props[name] = value;
        public Texture GetTexture(string name) => m_props.TryGetValue(name, out var v) ? v as Texture : null;
        public void SetTextureOffset(string name, Vector2 value) => m_props[name + "_ST_offset"] = value;
    }

    internal static class Assets
    {
        internal static Object FromFile(string file, string name, Type type)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            if (type == typeof(TextAsset) || (type == typeof(Object) && (ext == ".txt" || ext == ".json" || ext == ".csv" || ext == ".bytes" || ext == ".xml" || ext == "")))
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (type == typeof(AudioClip) || (type == typeof(Object) && (ext == ".wav" || ext == ".mp3" || ext == ".ogg")))
                return AudioClip.FromFile(file, name);
            if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite) || (type == typeof(Object) && (ext == ".png" || ext == ".jpg" || ext == ".jpeg")))
            {
                var tex = new Texture2D(2, 2) { name = name };
                tex.LoadImage(File.ReadAllBytes(file));
                if (type == typeof(Sprite)) return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                return tex;
            }
            if (type == typeof(Material) || (type == typeof(Object) && ext == ".mat"))
                return new Material((Shader)null) { name = name };
            return null;
        }
    }
}
