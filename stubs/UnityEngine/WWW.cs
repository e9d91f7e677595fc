// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm): real HTTP through HttpClient; a request made during a
// frame completes before the next frame starts (UnityEngine.Headless.Engine.Frame).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        internal readonly List<(string name, byte[] data, string fileName, string mime)> m_binary = new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value) => m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents) => m_binary.Add((fieldName, contents, "file.dat", "application/octet-stream"));
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => m_binary.Add((fieldName, contents, fileName, mimeType));
        /// <summary>
        /// This is always the url-encoded Content-Type, even after AddBinaryData, unlike Unity,
        /// which gives a multipart Content-Type when the form holds binary data; ToContent still
        /// sends multipart in that case.
        /// </summary>
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };

        // url-encoded form, as Unity sends one without binary data
        public byte[] data => Encoding.UTF8.GetBytes(Encode());

        internal string Encode()
        {
            var sb = new StringBuilder();
            foreach (var kv in m_fields)
            {
                if (sb.Length > 0) sb.Append('&');
                sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
            }
            return sb.ToString();
        }

        internal HttpContent ToContent()
        {
            if (m_binary.Count == 0)
                return new ByteArrayContent(data) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } };
            var mp = new MultipartFormDataContent();
            foreach (var kv in m_fields) mp.Add(new StringContent(kv.Value, Encoding.UTF8), kv.Key);
            foreach (var b in m_binary) { var c = new ByteArrayContent(b.data); c.Headers.TryAddWithoutValidation("Content-Type", b.mime); mp.Add(c, b.name, b.fileName); }
            return mp;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(100) };

        bool m_done;
        byte[] m_bytes;
        string m_error;
        Dictionary<string, string> m_headers = new Dictionary<string, string>();
        bool m_disposed;

        public string url { get; }

        public WWW(string url) : this(url, (HttpContent)null, null) { }
        public WWW(string url, WWWForm form) : this(url, form?.ToContent(), null) { }
        public WWW(string url, byte[] postData) : this(url, postData == null ? null : new ByteArrayContent(postData), null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData == null ? null : new ByteArrayContent(postData), headers) { }

        WWW(string url, HttpContent content, Dictionary<string, string> headers)
        {
            this.url = url;
            var req = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content };
            if (headers != null)
                foreach (var h in headers)
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            byte[] body = null; string error = null; var respHeaders = new Dictionary<string, string>();
            Task task;
            try
            {
                task = Task.Run(async () =>
                {
                    try
                    {
                        using var resp = await s_client.SendAsync(req).ConfigureAwait(false);
                        body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        foreach (var h in resp.Headers) respHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                        foreach (var h in resp.Content.Headers) respHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                        respHeaders["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                    catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
                });
            }
            catch (Exception e) { error = e.Message; task = Task.CompletedTask; }
            Loop.AddRequest(task, () =>
            {
                m_bytes = body ?? new byte[0];
                m_error = error;
                m_headers = respHeaders;
                m_done = true;
            });
        }

        public bool isDone => m_done;
        /// <summary>
        /// Progress jumps from 0 to 1 in this stub, unlike Unity, where it rises as the download
        /// proceeds.
        /// </summary>
        public float progress => m_done ? 1f : 0f;
        public string error => m_error;
        public byte[] bytes => m_done ? m_bytes : new byte[0];
        public string text
        {
            get
            {
                if (!m_done) return "";
                var b = m_bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public AssetBundle assetBundle => AssetBundle.LoadFromMemory(bytes);
        public override bool keepWaiting => !m_done;

        /// <summary>
        /// Dispose only sets a flag in this stub, which nothing reads, so the request still runs
        /// and completes, unlike Unity, where Dispose aborts the download.
        /// </summary>
        public void Dispose() { m_disposed = true; }

        public static string EscapeURL(string s) => EscapeURL(s, Encoding.UTF8);
        const string Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
        // Unity's form: spaces as '+'; control bytes, non-ASCII bytes and URL punctuation as %xx (lower-case hex)
        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            if (s == "") return "";
            var sb = new StringBuilder();
            foreach (var b in e.GetBytes(s))
            {
                char c = (char)b;
                if (c == ' ') sb.Append('+');
                else if (b < 32 || b > 126 || Forbidden.IndexOf(c) >= 0) sb.Append('%').Append(((int)b).ToString("x2"));
                else sb.Append(c);
            }
            return sb.ToString();
        }
        public static string UnEscapeURL(string s) => UnEscapeURL(s, Encoding.UTF8);
        public static string UnEscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            if (s.IndexOf('%') < 0 && s.IndexOf('+') < 0) return s;
            var bytes = new List<byte>();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '+') bytes.Add((byte)' ');
                else if (c == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2])) { bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16)); i += 2; }
                else bytes.AddRange(e.GetBytes(c.ToString()));
            }
            return e.GetString(bytes.ToArray());
        }
    }
}
