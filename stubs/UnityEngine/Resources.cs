// Stand-in for the Unity engine (UnityEngine.Resources, ResourceRequest): assets come from Engine.ResourcesPath
// when a file is there; a GameObject (prefab) that is missing is a blank placeholder named after the path's last part, holding what PrefabRegistry builds on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset => m_asset;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        internal static void ResetCache() => s_cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            var type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + ":" + path;
            if (s_cache.TryGetValue(key, out var cached) && cached) return cached;
            var asset = LoadUncached(path, type);
            if (asset != null) s_cache[key] = asset;
            return asset;
        }

        static Object LoadUncached(string path, Type type)
        {
            string file = FindFile(path);
            string last = path.Contains('/') ? path.Substring(path.LastIndexOf('/') + 1) : path;
            if (file != null)
            {
                var a = Assets.FromFile(file, last, type);
                if (a != null && type.IsInstanceOfType(a)) return a;
            }
            // Where Unity returns null for a path with no asset, a GameObject or plain Object
            // request here gets the cached blank placeholder, and a Component request gets
            // whatever that placeholder holds of that type.
            if (type == typeof(GameObject) || type == typeof(Object)) return Prefab(path, last);
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = Prefab(path, last);
                return go.GetComponent(type);
            }
            // A missing ScriptableObject is likewise a new blank instance named after the path's
            // last part, not null as in Unity.
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var so = ScriptableObject.CreateInstance(type);
                so.name = last;
                return so;
            }
            return null;
        }

        static GameObject Prefab(string path, string last)
        {
            string key = typeof(GameObject).FullName + ":" + path;
            if (s_cache.TryGetValue(key, out var cached) && cached) return (GameObject)cached;
            bool was = Loop.CreatingAsset;
            Loop.CreatingAsset = true;
            GameObject go;
            try { go = new GameObject(last); }
            finally { Loop.CreatingAsset = was; }
            go.m_placeholder = true;
            s_cache[key] = go;
            if (Headless.PrefabRegistry.s_prefabs.TryGetValue(path, out var build))
            {
                Loop.CreatingAsset = true;
                try { build(go); }
                finally { Loop.CreatingAsset = was; }
            }
            return go;
        }

        internal static string FindFile(string path)
        {
            var root = Engine.ResourcesPath;
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root)) return null;
            var full = Path.Combine(root, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name)
                .OrderBy(f => f).FirstOrDefault();
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest();
            Loop.AddOperation(req);
            Loop.NextFrame(() => { req.m_asset = Load(path, type); req.Finish(); });
            return req;
        }

        /// <summary>
        /// Unity loads every asset in the folder at path; this stub gives at most the single asset
        /// that Load finds at path itself.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { var a = Load<T>(path); return a == null ? new T[0] : new[] { a }; }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            Loop.AddOperation(op);
            Loop.NextFrame(op.Finish);
            return op;
        }
    }
}
