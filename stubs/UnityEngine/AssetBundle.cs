// Stand-in for the Unity engine (UnityEngine.AssetBundle, AssetBundleCreateRequest, AssetBundleRequest).
// Headless bundle format: a zip archive; each entry is an asset named after the entry's file name without extension
// (.png/.jpg -> Texture2D, .wav/.mp3/.ogg -> AudioClip, anything else -> TextAsset). Other files load as null.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_bundle;
        public AssetBundle assetBundle => m_bundle;
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object[] m_assets = new Object[0];
        public Object asset => m_assets.FirstOrDefault();
        public Object[] allAssets => m_assets;
    }

    public sealed class AssetBundle : Object
    {
        readonly List<Object> m_assets = new List<Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            try { return File.Exists(path) ? FromBytes(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path)) : null; }
            catch (Exception e) { Debug.LogError("AssetBundle.LoadFromFile " + path + ": " + e.Message); return null; }
        }

        public static AssetBundle LoadFromMemory(byte[] binary) => FromBytes(binary, "memory");

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var req = new AssetBundleCreateRequest();
            Loop.AddOperation(req);
            Loop.NextFrame(() => { req.m_bundle = LoadFromFile(path); req.Finish(); });
            return req;
        }

        static AssetBundle FromBytes(byte[] data, string name)
        {
            if (data == null || data.Length < 4 || data[0] != 'P' || data[1] != 'K')
            {
                Debug.LogError("Unable to read header from archive file: " + name);
                return null;
            }
            var bundle = new AssetBundle { name = name };
            using var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
            foreach (var entry in zip.Entries)
            {
                if (entry.Length == 0 && entry.FullName.EndsWith("/")) continue;
                using var ms = new MemoryStream();
                using (var s = entry.Open()) s.CopyTo(ms);
                var bytes = ms.ToArray();
                var assetName = Path.GetFileNameWithoutExtension(entry.Name);
                var ext = Path.GetExtension(entry.Name).ToLowerInvariant();
                Object asset;
                // Images keep only their bytes and header size, and audio entries become empty
                // clips of length 0; Unity decodes both.
                if (ext == ".png" || ext == ".jpg" || ext == ".jpeg") { var t = new Texture2D(2, 2) { name = assetName }; t.LoadImage(bytes); asset = t; }
                else if (ext == ".wav" || ext == ".mp3" || ext == ".ogg") asset = new AudioClip { name = assetName };
                else asset = new TextAsset(bytes) { name = assetName };
                bundle.m_assets.Add(asset);
            }
            return bundle;
        }

        public Object[] LoadAllAssets() => m_assets.ToArray();
        public T[] LoadAllAssets<T>() where T : Object => m_assets.OfType<T>().ToArray();
        public Object LoadAsset(string name) => m_assets.FirstOrDefault(a => a.name == Path.GetFileNameWithoutExtension(name));
        public T LoadAsset<T>(string name) where T : Object => m_assets.OfType<T>().FirstOrDefault(a => a.name == Path.GetFileNameWithoutExtension(name));
        public AssetBundleRequest LoadAllAssetsAsync()
        {
            var req = new AssetBundleRequest();
            Loop.AddOperation(req);
            Loop.NextFrame(() => { req.m_assets = LoadAllAssets(); req.Finish(); });
            return req;
        }
        public bool Contains(string name) => LoadAsset(name) != null;
        /// <summary>
        /// Only marks the bundle destroyed and ignores the argument; Unity frees the bundle and,
        /// when asked, the assets loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
    }
}
