// Stand-in for the Unity engine's player loop: the headless driver of this project (not a Unity API).
//
// UnityEngine.Headless.Engine
//   Frame()             run one frame: finish web requests begun last frame, queued scene/asset loads,
//                       pending Awake/OnEnable, Start (before an object's first Update), Update, Invoke,
//                       coroutines, LateUpdate, WaitForEndOfFrame coroutines, then the frame's Destroy calls.
//                       Each frame is 1/30 s of unscaled virtual time (Time.deltaTime = 1/30 * timeScale).
//   Run(seconds)        run frames until that much unscaled virtual time has passed.
//   Reset()             destroy every object, clear scenes, the scene registry, queues, caches, clocks and the
//                       PlayerPrefs cache (to boot again in-process; register scenes again after it).
//   DataPath            data folder (default: env GAME_DATA_DIR, else ./data): PlayerPrefs file,
//                       persistentDataPath (DataPath/persistent), temporaryCachePath (DataPath/cache),
//                       streamingAssetsPath (DataPath/streaming).
//   ResourcesPath       folder Resources.Load reads text/audio/texture files from (may be null).
//   PendingOperations   async operations and web requests under way.
//   RootObjects         every live root object (scenes + DontDestroyOnLoad).
// UnityEngine.Headless.SceneRegistry.Register(name, build): build() makes the scene's root objects when it loads;
//   Awake/OnEnable of what build() makes run after build() returns, then sceneLoaded fires. An unregistered scene
//   loads empty (with an error logged). LoadScene/LoadSceneAsync take effect at the start of the next frame.
//   Objects that build() creates are placeholders, as missing prefabs are (GetComponent<T> adds T, Transform.Find
//   makes a missing child): the scene would have held them.
// UnityEngine.Headless.PrefabContent.Register<T>(fill): what the missing art holds in a component's arrays and lists,
//   which no placeholder can guess: fill(c) runs right after a T's null fields are filled as a placeholder's.
// UnityEngine.Headless.PrefabContent.RegisterMadeByGame<T>(made): the children that Transform.Find makes up on a
//   placeholder holding a T, but for those named made(name) true: the game makes them itself (a cache's entries), or
//   the art holds no such path, so Find misses it as in Unity.
// Decisions worth knowing:
//   - Serialized state (what Instantiate copies): public or [SerializeField] fields of serializable types, and in the
//     stand-ins (stubs assembly) also the backing fields of auto-properties. UnityEvents are copied empty.
//   - Placeholder filling of null serialized fields happens on AddComponent for fields declared in the game's own
//     types only (not in stand-in types such as NGUI's).
//     Placeholder children nest at most 3 deep, and none is made for a field of a game component type that an
//     object above already has (such a field points up, e.g. a footer's owner screen). A [Serializable] class
//     held by another one (a view's button part) puts its objects under a child named after its field.
//   - A tap (NGUIInput.Tap) is also the mouse going down in the next frame (Input.GetMouseButtonDown(0)), and a
//     Physics.Raycast in that frame hits the tapped object's collider.
//   - Coroutines stop when their GameObject is deactivated or their behaviour destroyed (not when disabled).
//   - Exceptions thrown by lifecycle methods, coroutines and SendMessage are logged (Debug.LogException), as in Unity.
//   - UnityEngine.Random is seeded with 0 at start and at Reset, so runs repeat.
//   - Asset bundles are zip files (see AssetBundle.cs); Resources files are looked up as ResourcesPath/<path>.<any ext>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine.Headless
{
    public static class Engine
    {
        static string s_dataPath;

        public static void Frame() => Loop.Frame();

        public static void Run(float seconds)
        {
            double end = Time.s_unscaledTime + seconds - 1e-6;
            do Loop.Frame(); while (Time.s_unscaledTime < end);
        }

        public static void Reset() => Loop.Reset();

        public static string DataPath
        {
            get
            {
                if (s_dataPath == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    s_dataPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? "data" : env);
                }
                return s_dataPath;
            }
            set { s_dataPath = value == null ? null : Path.GetFullPath(value); PlayerPrefs.ResetCache(); }
        }

        public static string ResourcesPath { get; set; }

        public static int PendingOperations => Loop.PendingCount;

        public static IEnumerable<GameObject> RootObjects => Loop.LiveRoots().ToList();
    }

    /// <summary>What a prefab holds beyond a blank placeholder (Resources.Load path -> build of its
    /// content on the placeholder), as the player's assets would: filled by the player.</summary>
    public static class PrefabRegistry
    {
        internal static readonly Dictionary<string, Action<GameObject>> s_prefabs = new Dictionary<string, Action<GameObject>>();

        public static void Register(string path, Action<GameObject> build) => s_prefabs[path] = build;
    }

    public static class SceneRegistry
    {
        internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static readonly List<string> s_order = new List<string>();

        public static void Register(string sceneName, Action build)
        {
            if (!s_scenes.ContainsKey(sceneName)) s_order.Add(sceneName);
            s_scenes[sceneName] = build;
        }

        internal static int BuildIndex(string name) => s_order.IndexOf(name);
        internal static void Clear() { s_scenes.Clear(); s_order.Clear(); }
    }

    public static class PrefabContent
    {
        internal static readonly Dictionary<Type, Action<Component>> s_fills = new Dictionary<Type, Action<Component>>();

        internal static readonly Dictionary<Type, Func<string, bool>> s_madeByGame = new Dictionary<Type, Func<string, bool>>();

        public static void Register<T>(Action<T> fill) where T : Component => s_fills[typeof(T)] = c => fill((T)c);

        /// <summary>The children that a placeholder holding a T does not make up on Transform.Find (made(name) true):
        /// a cache's entries that the game loads itself, or a path that the art does not hold.</summary>
        public static void RegisterMadeByGame<T>(Func<string, bool> made) where T : Component => s_madeByGame[typeof(T)] = made;

        internal static bool MadeByGame(GameObject go, string name) =>
            go.m_components.Any(c => c != null && s_madeByGame.TryGetValue(c.GetType(), out var made) && made(name));

        internal static void Clear() { s_fills.Clear(); s_madeByGame.Clear(); }
    }

    // The frame loop and object bookkeeping behind the UnityEngine types.
    internal static class Loop
    {
        internal sealed class InvokeEntry { public string method; public double at; public float repeat; }

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> s_destroyQueue = new List<(Object, double)>();
        static readonly List<Component> s_pendingAwake = new List<Component>();
        static readonly List<Action> s_nextFrame = new List<Action>();
        static readonly List<AsyncOperation> s_operations = new List<AsyncOperation>();
        static readonly List<(Task task, Action done)> s_requests = new List<(Task, Action)>();
        static int s_suspend;
        internal static bool CreatingAsset;
        static bool s_inFrame;

        // ---- registry ----
        internal static void Register(GameObject go) => s_objects.Add(go);

        internal static IEnumerable<GameObject> AllLiveObjects()
        {
            foreach (var go in s_objects.ToArray())
                if (!go.m_destroyed && !go.transform.root.gameObject.m_asset) yield return go;
        }

        internal static IEnumerable<GameObject> LiveRoots()
        {
            foreach (var go in s_objects.ToArray())
                if (!go.m_destroyed && !go.m_asset && go.transform.parent == null) yield return go;
        }

        internal static int PendingCount
        {
            get
            {
                lock (s_requests) return s_operations.Count(o => !o.isDone) + s_requests.Count;
            }
        }

        // ---- components and lifecycle ----
        internal static Component AddComponent(GameObject go, Type type, bool fill)
        {
            if (go == null) throw new NullReferenceException();
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type == typeof(Transform)) return go.transform;
            if (fill)
                foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (var t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                        if (t != null && go.FindComp(t) == null && !t.IsAbstract) AddComponent(go, t, true);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (fill) Placeholders.Fill(c);
            if (c is MonoBehaviour mb) s_behaviours.Add(mb);
            if (go.IsLive) Awaken(c);
            return c;
        }

        internal static void Suspend() => s_suspend++;
        internal static void Resume()
        {
            if (--s_suspend > 0) return;
            FlushPending();
        }

        static void FlushPending()
        {
            while (s_pendingAwake.Count > 0 && s_suspend == 0)
            {
                var list = s_pendingAwake.ToArray();
                s_pendingAwake.Clear();
                foreach (var c in list) Awaken(c);
            }
        }

        // Awake (once) and OnEnable for a component of a live object.
        static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb)) { c.m_awoken = true; return; }
            if (s_suspend > 0) { s_pendingAwake.Add(c); return; }
            if (mb.m_destroyed || !mb.gameObject.IsLive) return;
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Call(mb, "Awake");
                if (mb.m_destroyed || !mb.gameObject.IsLive) return;
            }
            if (mb.m_enabled && !mb.m_onEnabled)
            {
                mb.m_onEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_onEnabled) return;
            mb.m_onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.m_destroyed || mb.gameObject == null) return;
            if (!mb.gameObject.IsLive) return;
            if (mb.m_enabled) Awaken(mb); else Disable(mb);
        }

        // Called after activeSelf or the parent changed: OnEnable/Awake or OnDisable down the subtree.
        internal static void ActiveChanged(GameObject go, bool wasLive)
        {
            bool now = go.IsLive;
            if (now == wasLive) return;
            if (now)
            {
                foreach (var g in go.SelfAndDescendants(false).ToList())
                    foreach (var c in g.m_components.ToArray()) if (!c.m_destroyed) Awaken(c);
            }
            else
            {
                foreach (var g in LiveSubtree(go).ToList())
                    foreach (var c in g.m_components.ToArray())
                        if (c is MonoBehaviour mb && !mb.m_destroyed)
                        {
                            StopCoroutines(mb, _ => true);
                            Disable(mb);
                        }
            }
        }

        // go and the descendants whose own activeSelf chain (below go) is on.
        static IEnumerable<GameObject> LiveSubtree(GameObject go)
        {
            yield return go;
            foreach (var ch in go.transform.m_children.ToArray())
                if (ch.gameObject.m_activeSelf)
                    foreach (var g in LiveSubtree(ch.gameObject)) yield return g;
        }

        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type t, string name)
        {
            if (!s_methods.TryGetValue((t, name), out var m))
                s_methods[(t, name)] = m = Messages.FindNoArgs(t, name);
            return m;
        }

        static object Call(MonoBehaviour mb, string name)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            obj.m_destroyPending = true;
            s_destroyQueue.Add((obj, t <= 0f ? double.NegativeInfinity : Time.s_time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            switch (obj)
            {
                case GameObject go:
                {
                    var all = new List<GameObject>();
                    void Collect(GameObject g) { all.Add(g); foreach (var ch in g.transform.m_children.ToArray()) Collect(ch.gameObject); }
                    Collect(go);
                    foreach (var g in all)
                        foreach (var c in g.m_components.ToArray())
                            if (c is MonoBehaviour mb && !mb.m_destroyed)
                            {
                                StopCoroutines(mb, _ => true);
                                mb.m_invokes.Clear();
                                Disable(mb);
                            }
                    foreach (var g in all)
                        foreach (var c in g.m_components.ToArray())
                            if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_awoken) Call(mb, "OnDestroy");
                    var parent = go.transform.m_parent;
                    if (parent != null) parent.m_children.RemoveAll(t => ReferenceEquals(t, go.transform));
                    foreach (var g in all)
                    {
                        foreach (var c in g.m_components) c.m_destroyed = true;
                        g.m_destroyed = true;
                    }
                    break;
                }
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                {
                    if (c is MonoBehaviour mb)
                    {
                        StopCoroutines(mb, _ => true);
                        mb.m_invokes.Clear();
                        Disable(mb);
                        if (mb.m_awoken) Call(mb, "OnDestroy");
                    }
                    c.m_destroyed = true;
                    c.m_gameObject?.m_components.RemoveAll(x => ReferenceEquals(x, c));
                    break;
                }
                default:
                    obj.m_destroyed = true;
                    break;
            }
        }

        static void RunDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = s_destroyQueue.Where(d => d.at <= Time.s_time).ToList();
                if (due.Count == 0) break;
                s_destroyQueue.RemoveAll(d => d.at <= Time.s_time);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.m_destroyed || owner.gameObject == null || !owner.gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> pred)
        {
            foreach (var co in s_coroutines.ToArray())
                if (!co.m_done && co.m_owner == (object)owner && pred(co)) { co.m_done = true; co.m_stack.Clear(); }
        }

        static void End(Coroutine co)
        {
            co.m_done = true;
            co.m_stack.Clear();
            var waiters = co.m_waiters;
            co.m_waiters = null;
            if (waiters == null) return;
            foreach (var w in waiters)
                if (!w.m_done && ReferenceEquals(w.m_wait, co)) Step(w);
        }

        static void Step(Coroutine co)
        {
            co.m_lastStepFrame = Time.frameCount;
            while (true)
            {
                if (co.m_done) return;
                if (co.m_owner.m_destroyed) { co.m_done = true; co.m_stack.Clear(); return; }
                var top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); End(co); return; }
                if (co.m_done) return;
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) { End(co); return; }
                    continue;
                }
                var y = top.Current;
                co.m_wait = y;
                switch (y)
                {
                    case null: return;
                    case WaitForSeconds w: co.m_resumeAt = Time.s_time + w.m_Seconds; return;
                    case Coroutine c:
                        if (c.m_done) continue;
                        (c.m_waiters ??= new List<Coroutine>()).Add(co);
                        return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        return;
                    case IEnumerator e:
                        co.m_stack.Push(e);
                        continue;
                    default: return;
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (co.m_owner.m_destroyed) { co.m_done = true; continue; }
                var w = co.m_wait;
                if (endOfFrame)
                {
                    if (w is WaitForEndOfFrame) Step(co);
                    continue;
                }
                if (co.m_lastStepFrame == Time.frameCount) continue;
                switch (w)
                {
                    case WaitForEndOfFrame _: break;
                    case Coroutine _: break;
                    case WaitForSeconds _: if (Time.s_time + 1e-6 >= co.m_resumeAt) Step(co); break;
                    case AsyncOperation op: if (op.isDone) Step(co); break;
                    default: Step(co); break;
                }
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            mb.m_invokes.Add(new InvokeEntry { method = method, at = Time.s_time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (var mb in s_behaviours.ToArray())
            {
                if (mb.m_destroyed || mb.m_invokes.Count == 0 || !mb.gameObject.IsLive) continue;
                foreach (var inv in mb.m_invokes.ToArray())
                {
                    if (inv.at > Time.s_time + 1e-6 || !mb.m_invokes.Contains(inv)) continue;
                    if (inv.repeat > 0f) inv.at += inv.repeat; else mb.m_invokes.Remove(inv);
                    Messages.Send(mb, inv.method, null);
                }
            }
        }

        // ---- async work ----
        internal static void NextFrame(Action a) => s_nextFrame.Add(a);
        internal static void AddOperation(AsyncOperation op) => s_operations.Add(op);
        internal static void OperationEnded(AsyncOperation op) => s_operations.Remove(op);
        internal static void AddRequest(Task task, Action done) { lock (s_requests) s_requests.Add((task, done)); }

        static void FinishRequests()
        {
            (Task task, Action done)[] list;
            lock (s_requests) { list = s_requests.ToArray(); s_requests.Clear(); }
            foreach (var r in list)
            {
                try { r.task.Wait(); } catch { }
                try { r.done(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ---- the frame ----
        internal static void Frame()
        {
            if (s_inFrame) throw new InvalidOperationException("Engine.Frame called from inside a frame");
            s_inFrame = true;
            try
            {
                Time.Advance();
                FinishRequests();
                var actions = s_nextFrame.ToArray();
                s_nextFrame.Clear();
                foreach (var a in actions)
                {
                    try { a(); } catch (Exception e) { Debug.LogException(e); }
                }
                FlushPending();

                var behaviours = s_behaviours.ToArray();
                foreach (var mb in behaviours)
                {
                    if (mb.m_started || mb.m_destroyed || !mb.m_awoken || !mb.isActiveAndEnabled) continue;
                    mb.m_started = true;
                    var r = Call(mb, "Start");
                    if (r is IEnumerator en && !mb.m_destroyed && mb.gameObject.IsLive) StartCoroutine(mb, en, null);
                }
                foreach (var mb in behaviours)
                    if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "Update");
                RunInvokes();
                RunCoroutines(false);
                foreach (var mb in behaviours)
                    if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
                RunCoroutines(true);
                RunDestroys();
                s_behaviours.RemoveAll(b => b.m_destroyed);
                s_objects.RemoveAll(g => g.m_destroyed);
            }
            finally { s_inFrame = false; }
        }

        internal static void Reset()
        {
            foreach (var root in LiveRoots().ToList())
            {
                try { DestroyNow(root); } catch (Exception e) { Debug.LogException(e); }
            }
            foreach (var go in s_objects) { go.m_destroyed = true; foreach (var c in go.m_components) c.m_destroyed = true; }
            s_objects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_destroyQueue.Clear();
            s_pendingAwake.Clear();
            s_nextFrame.Clear();
            s_operations.Clear();
            lock (s_requests) s_requests.Clear();
            s_suspend = 0;
            CreatingAsset = false;
            SceneRegistry.Clear();
            PrefabContent.Clear();
            PrefabRegistry.s_prefabs.Clear();
            Input.Reset();
            SceneManager.ResetState();
            Resources.ResetCache();
            PlayerPrefs.ResetCache();
            Time.Reset();
            Random.Reset();
            Application.ResetLog();
        }
    }
}
