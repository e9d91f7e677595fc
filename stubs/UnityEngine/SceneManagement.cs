// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built from the headless SceneRegistry.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.Headless;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_handle;
        internal Scene(int handle) { m_handle = handle; }

        internal SceneManager.SceneData Data => SceneManager.Get(m_handle);
        public int handle => m_handle;
        public string name => Data?.name;
        /// <summary>
        /// Unity gives the scene file's real asset path; here it is always built from the name
        /// under Assets/Scenes.
        /// </summary>
        public string path => Data == null ? null : "Assets/Scenes/" + Data.name + ".unity";
        public int buildIndex => Data == null ? -1 : SceneRegistry.BuildIndex(Data.name);
        public bool isLoaded => Data != null && Data.loaded;
        public bool IsValid() => Data != null;
        public GameObject[] GetRootGameObjects()
        {
            var h = m_handle;
            return Loop.LiveRoots().Where(g => g.m_scene.m_handle == h).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.m_handle == b.m_handle;
        public static bool operator !=(Scene a, Scene b) => a.m_handle != b.m_handle;
        public bool Equals(Scene o) => m_handle == o.m_handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => m_handle;
    }

    public static class SceneManager
    {
        internal sealed class SceneData { public string name; public bool loaded; }

        static readonly Dictionary<int, SceneData> s_scenes = new Dictionary<int, SceneData>();
        static readonly List<int> s_loaded = new List<int>();
        static int s_nextHandle = 1;
        static int s_active;
        static int s_building;                 // the scene whose build() runs: new objects join it
        const int DontDestroyHandle = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static bool IsBuilding => s_building != 0;

        internal static SceneData Get(int handle) => s_scenes.TryGetValue(handle, out var d) ? d : null;

        internal static Scene DontDestroyScene
        {
            get
            {
                if (!s_scenes.ContainsKey(DontDestroyHandle)) s_scenes[DontDestroyHandle] = new SceneData { name = "DontDestroyOnLoad", loaded = true };
                return new Scene(DontDestroyHandle);
            }
        }

        // The scene a new root object joins: the one being built, else the active one (made on first use).
        internal static Scene SceneForNewObjects
        {
            get
            {
                if (s_building != 0) return new Scene(s_building);
                return GetActiveScene();
            }
        }

        public static int sceneCount => s_loaded.Count;

        public static Scene GetActiveScene()
        {
            if (s_active == 0)
            {
                // Unity has an active scene from startup; here one with an empty name is made on
                // the first request.
                s_active = NewScene("");
                s_scenes[s_active].loaded = true;
                s_loaded.Add(s_active);
            }
            return new Scene(s_active);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = GetActiveScene();
            s_active = scene.m_handle;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (var h in s_loaded) if (s_scenes[h].name == name) return new Scene(h);
            return default;
        }
        public static Scene GetSceneByBuildIndex(int buildIndex) =>
            buildIndex >= 0 && buildIndex < SceneRegistry.s_order.Count ? GetSceneByName(SceneRegistry.s_order[buildIndex]) : default;

        static int NewScene(string name)
        {
            int h = s_nextHandle++;
            s_scenes[h] = new SceneData { name = name };
            return h;
        }

        static string NameOf(int buildIndex) =>
            buildIndex >= 0 && buildIndex < SceneRegistry.s_order.Count ? SceneRegistry.s_order[buildIndex] : null;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(NameOf(sceneBuildIndex), mode);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Loop.NextFrame(() => DoLoad(sceneName, mode));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Loop.AddOperation(op);
            void Try()
            {
                // Progress jumps straight to 0.9 while activation is held, and the scene is built
                // within one frame once it is allowed, rather than rising step by step as in
                // Unity.
                if (!op.allowSceneActivation) { op.m_progress = 0.9f; Loop.NextFrame(Try); return; }
                DoLoad(sceneName, mode);
                op.Finish();
            }
            Loop.NextFrame(Try);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // Unity refuses to unload the last loaded scene; this stub unloads it, and the next
            // GetActiveScene call then makes a fresh unnamed scene.
            if (!scene.isLoaded) return null;
            var op = new AsyncOperation();
            Loop.AddOperation(op);
            Loop.NextFrame(() => { Unload(scene.m_handle); op.Finish(); });
            return op;
        }

        static void Unload(int handle)
        {
            if (!s_loaded.Contains(handle)) return;
            foreach (var root in new Scene(handle).GetRootGameObjects()) Loop.DestroyNow(root);
            s_loaded.Remove(handle);
            s_scenes[handle].loaded = false;
            if (s_active == handle) s_active = s_loaded.Count > 0 ? s_loaded[0] : 0;
            try { sceneUnloaded?.Invoke(new Scene(handle)); } catch (Exception e) { Debug.LogException(e); }
        }

        static void DoLoad(string sceneName, LoadSceneMode mode)
        {
            // Unity logs this error and loads nothing; this stub still unloads the others in
            // Single mode and opens an empty scene under the requested name (empty if none), which
            // fires the scene events as usual.
            if (sceneName == null || !SceneRegistry.s_scenes.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings (headless: not registered); an empty scene is loaded.");
                build = null;
            }
            if (mode == LoadSceneMode.Single)
                foreach (var h in s_loaded.ToArray()) Unload(h);
            int handle = NewScene(sceneName ?? "");
            s_scenes[handle].loaded = true;
            s_loaded.Add(handle);
            if (mode == LoadSceneMode.Single || s_active == 0)
            {
                var old = s_active;
                s_active = handle;
                Time.s_levelLoadTime = Time.s_time;
                if (old != handle) try { activeSceneChanged?.Invoke(new Scene(old), new Scene(handle)); } catch (Exception e) { Debug.LogException(e); }
            }
            Loop.Suspend();
            int prev = s_building;
            s_building = handle;
            try { build?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_building = prev; Loop.Resume(); }
            try { sceneLoaded?.Invoke(new Scene(handle), mode); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void ResetState()
        {
            s_scenes.Clear();
            s_loaded.Clear();
            s_active = 0;
            s_building = 0;
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
