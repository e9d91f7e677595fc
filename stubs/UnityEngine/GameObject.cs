// Stand-in for the Unity engine (UnityEngine.GameObject): plain headless version for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal Scene m_scene;              // meaningful on roots
        internal bool m_asset;               // a prefab asset (Resources.Load): no lifecycle
        internal bool m_placeholder;         // missing art: GetComponent<T> adds, Transform.Find makes children
        internal int m_fillDepth;            // how many placeholder fields deep this object was made
        Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_scene = SceneManager.SceneForNewObjects;
            m_asset = Loop.CreatingAsset;
            // An object created while a scene is being built becomes a placeholder, so component
            // lookups on it can add the component they ask for; Unity has no such mode and never
            // adds a component during a lookup.
            m_placeholder = SceneManager.IsBuilding;   // a scene's contents are missing art too
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Loop.Register(this);
            if (components != null) foreach (var t in components) AddComponent(t);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// layer accepts any int here, without the 0 to 31 range check that Unity applies.
        /// </summary>
        public int layer { get; set; }
        public Scene scene => transform.root.gameObject.m_scene;

        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed) return false;
                var p = m_transform.parent;
                return m_activeSelf && (p == null || p.gameObject.activeInHierarchy);
            }
        }
        internal bool IsLive => !m_destroyed && activeInHierarchy && !transform.root.gameObject.m_asset;

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value) return;
            bool was = IsLive;
            m_activeSelf = value;
            Loop.ActiveChanged(this, was);
        }

        public bool CompareTag(string t) => tag == t;

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Loop.AddComponent(this, type, true);

        internal static bool CanAutoAdd(Type t) =>
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && t != typeof(Transform);

        internal Component FindComp(Type type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            var c = FindComp(type);
            // On a placeholder, a missing concrete component is added and returned, whereas
            // Unity's GetComponent returns null when the object lacks one; TryGetComponent goes
            // through FindComp and does not add.
            if (c == null && m_placeholder && !m_destroyed && CanAutoAdd(type)) c = AddComponent(type);
            return c;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_components) if (!c.m_destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = (T)(object)FindComp(typeof(T)); return component != null; }

        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (var go in SelfAndDescendants(includeInactive))
            {
                var c = go.FindComp(type);
                if (c != null) return c;
            }
            // Same placeholder rule: if no searched object has a match, the component is added to
            // this object itself, where Unity would return null.
            if (m_placeholder && !m_destroyed && CanAutoAdd(type)) return AddComponent(type);
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren(typeof(T), false).Cast<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) =>
            SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy && t.gameObject != this) continue;
                var c = t.gameObject.FindComp(type);
                if (c != null) return c;
            }
            // As above: when no object on the parent chain has a match, a placeholder gets the
            // component added to itself instead of Unity's null result.
            if (m_placeholder && !m_destroyed && CanAutoAdd(type)) return AddComponent(type);
            return null;
        }
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var ch in transform.m_children.ToArray())
                foreach (var g in ch.gameObject.SelfAndDescendants(includeInactive)) yield return g;
        }

        // ---- messages ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in m_components.ToArray())
            {
                if (c.m_destroyed || !(c is MonoBehaviour)) continue;
                if (Messages.Send(c, methodName, value)) any = true;
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.m_components.ToArray())
                    if (!c.m_destroyed && c is MonoBehaviour && Messages.Send(c, methodName, value)) any = true;
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (var g in SelfAndDescendants(false).ToArray())
                foreach (var c in g.m_components.ToArray())
                    if (!c.m_destroyed && c is MonoBehaviour && Messages.Send(c, methodName, parameter)) any = true;
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                bool rooted = name.StartsWith("/");
                var path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                foreach (var root in Loop.LiveRoots())
                {
                    if (!root.activeInHierarchy || root.name != first) continue;
                    var t = slash < 0 ? root.transform : root.transform.FindExisting(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                if (rooted) return null;
                foreach (var go in Loop.AllLiveObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    var t = go.transform.FindExisting(path);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var go in Loop.AllLiveObjects())
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// Any string is accepted as a tag, so an undefined one matches nothing and gives an empty
        /// array (and null from FindGameObjectWithTag), unlike Unity, which throws a UnityException
        /// for a tag not defined in the tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Loop.AllLiveObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

    }

    // Message dispatch by name on public or private methods (with 0 or 1 parameter).
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MethodInfo[] Find(Type type, string name)
        {
            lock (s_cache)
            {
                if (s_cache.TryGetValue((type, name), out var m)) return m;
                var list = new List<MethodInfo>();
                var seen = new HashSet<string>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (mi.Name != name || mi.IsGenericMethodDefinition || mi.GetParameters().Length > 1) continue;
                        var key = mi.GetParameters().Length + ":" + (mi.GetParameters().FirstOrDefault()?.ParameterType.FullName ?? "");
                        var baseDef = mi.GetBaseDefinition();
                        if (!seen.Add(key)) continue;
                        list.Add(mi);
                    }
                m = list.ToArray();
                s_cache[(type, name)] = m;
                return m;
            }
        }

        internal static MethodInfo FindNoArgs(Type type, string name) => Find(type, name).FirstOrDefault(m => m.GetParameters().Length == 0);

        // Calls the method named on target; returns whether one was found.
        internal static bool Send(object target, string name, object value)
        {
            var ms = Find(target.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo pick = null;
            if (value != null) pick = ms.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
            if (pick == null) pick = ms.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (pick == null && value == null) pick = ms.FirstOrDefault(m => m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsValueType);
            if (pick == null) return false;
            object result;
            try { result = pick.Invoke(target, pick.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return true; }
            if (result is System.Collections.IEnumerator en && target is MonoBehaviour mb) mb.StartCoroutine(en);
            return true;
        }
    }
}
