// Stand-in for the Unity engine's serialization as Instantiate and the prefab loader use it (not a Unity API):
// which fields are "serialized", the deep copy behind Instantiate, and the placeholders for missing art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.Headless
{
    internal static class Serialized
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_stubs = typeof(Object).Assembly;

        // Serialized instance fields of t and its bases, below the engine's own base classes.
        internal static FieldInfo[] Fields(Type t)
        {
            if (s_fields.TryGetValue(t, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var b = t; b != null && b != typeof(object) && b != typeof(Object) && b != typeof(Component)
                 && b != typeof(Behaviour) && b != typeof(MonoBehaviour) && b != typeof(ScriptableObject); b = b.BaseType)
                foreach (var fi in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerializedField(fi)) list.Add(fi);
            f = list.ToArray();
            s_fields[t] = f;
            return f;
        }

        static bool IsSerializedField(FieldInfo fi)
        {
            if (fi.IsStatic || fi.IsInitOnly || fi.IsLiteral || fi.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            bool marked = fi.IsPublic || fi.IsDefined(typeof(SerializeField), true);
            // the stand-ins keep their state in public auto-properties: their backing fields count too
            if (!marked && fi.DeclaringType.Assembly == s_stubs && fi.Name.EndsWith(">k__BackingField")) marked = true;
            // a stand-in's interface-typed reference (NGUI's INGUIAtlas) is kept as Unity keeps the object behind it
            return marked && (IsSerializableType(fi.FieldType, 0) || (fi.DeclaringType.Assembly == s_stubs && fi.FieldType.IsInterface));
        }

        internal static bool IsSerializableClass(Type t) =>
            !t.IsAbstract && !t.IsInterface && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition
            && !(t.Namespace ?? "").StartsWith("System");

        internal static bool IsSerializableType(Type t, int depth)
        {
            // Nested collections pass here up to two levels (an int[][] counts as serializable),
            // though Unity serializes no array or List whose elements are themselves arrays or
            // Lists.
            if (depth > 2) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            return IsSerializableClass(t);
        }

        internal static object NewInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch { return RuntimeHelpers.GetUninitializedObject(t); }
        }
    }

    internal static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            Loop.Suspend();
            try
            {
                bool wasAsset = Loop.CreatingAsset;
                Loop.CreatingAsset = false;
                GameObject root;
                try { root = CloneTree(srcGo, null, map); }
                finally { Loop.CreatingAsset = wasAsset; }
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
                root.name = srcGo.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, worldStays);
                if (pos.HasValue) root.transform.position = pos.Value;
                if (rot.HasValue) root.transform.rotation = rot.Value;
                Loop.Resume();
                return map[original];
            }
            catch { Loop.Resume(); throw; }
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_placeholder = src.m_placeholder;
            go.m_fillDepth = src.m_fillDepth;
            map[src] = go;
            var st = src.transform; var t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
            foreach (var c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var nc = Loop.AddComponent(go, c.GetType(), false);
                if (nc is Behaviour nb && c is Behaviour ob) nb.m_enabled = ob.m_enabled;
                map[c] = nc;
            }
            foreach (var ch in st.m_children.ToArray())
                if (!ch.m_destroyed) CloneTree(ch.gameObject, t, map);
            return go;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Serialized.NewInstance(original.GetType());
            foreach (var fi in Serialized.Fields(original.GetType()))
            {
                var v = CopyValue(fi.GetValue(original), fi.FieldType, new Dictionary<Object, Object>(), 0);
                if (v != Skip) fi.SetValue(copy, v);
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var fi in Serialized.Fields(src.GetType()))
            {
                var v = CopyValue(fi.GetValue(src), fi.FieldType, map, depth);
                if (v != Skip) fi.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            // Past eight levels the copy stops: the field keeps whatever the new instance already
            // held, and a collection element becomes null; Unity's own limit is ten levels.
            if (depth > 7) return Skip;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), t.GetElementType(), map, depth + 1); na.SetValue(e == Skip ? null : e, i); }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                var et = t.GetGenericArguments()[0];
                foreach (var e in (IList)v) { var ne = CopyValue(e, et, map, depth + 1); nl.Add(ne == Skip ? null : ne); }
                return nl;
            }
            // Unity's Instantiate carries over an event's persistent listeners and drops only
            // runtime ones; this stub gives the clone a newly constructed event instead of a copy.
            if (v is UnityEventBase) return Serialized.NewInstance(t);   // runtime listeners are not copied
            if (Serialized.IsSerializableClass(t))
            {
                var n = Serialized.NewInstance(t);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return Skip;
        }
    }

    internal static class Placeholders
    {
        static readonly Assembly s_stubs = typeof(Object).Assembly;
        static int s_depth;
        const int MaxDepth = 10;          // nesting of fills and [Serializable] classes (Unity's serialization depth)
        const int MaxObjectDepth = 3;     // placeholder children made by fields, counted down from the first owner
        static readonly List<Type> s_filling = new List<Type>();   // types being filled: no placeholder cycles

        internal static GameObject MakeChild(GameObject parent, string name)
        {
            bool wasAsset = Loop.CreatingAsset;
            Loop.CreatingAsset = false;
            GameObject go;
            try { go = new GameObject(name); }
            finally { Loop.CreatingAsset = wasAsset; }
            go.m_placeholder = true;
            go.m_fillDepth = parent.m_fillDepth;
            go.transform.m_parent = parent.transform;
            parent.transform.m_children.Add(go.transform);
            return go;
        }

        // Fills the null serialized fields of a component just added, as the prefab loader would.
        internal static void Fill(Component c)
        {
            if (c.GetType().Assembly == s_stubs) return;
            s_depth++;
            s_filling.Add(c.GetType());
            try
            {
                FillObject(c, c.gameObject);
                if (PrefabContent.s_fills.TryGetValue(c.GetType(), out var fill)) fill(c);
            }
            finally { s_depth--; s_filling.RemoveAt(s_filling.Count - 1); }
        }

        static void FillObject(object target, GameObject owner)
        {
            foreach (var fi in Serialized.Fields(target.GetType()))
            {
                if (fi.DeclaringType.Assembly == s_stubs) continue;
                if (fi.GetValue(target) != null) continue;
                var ft = fi.FieldType;
                object v = null;
                if (ft == typeof(string)) v = "";
                else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                else if (ft == typeof(GameObject))
                {
                    // Unity leaves an unassigned GameObject field null; here a child named after
                    // the field is found or made and assigned, as long as the depth limits allow.
                    if (CanMakeChild(owner)) v = ChildFor(owner, fi.Name);
                }
                else if (typeof(Component).IsAssignableFrom(ft))
                {
                    // no placeholder for a field of a game type that an object above already has: such a field
                    // points up the hierarchy (making one would make the same thing again, without end)
                    if (CanMakeChild(owner) && (ft == typeof(Transform) || GameObject.CanAutoAdd(ft))
                        && !s_filling.Any(f => ft.IsAssignableFrom(f)) && !HeldAbove(owner, ft))
                    {
                        // Component fields likewise get a child holding that component (found or
                        // added), where Unity would leave them null.
                        var child = ChildFor(owner, fi.Name);
                        v = ft == typeof(Transform) ? child.transform : (child.FindComp(ft) ?? child.AddComponent(ft));
                    }
                }
                else if (typeof(UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) v = Serialized.NewInstance(ft);
                else if (ft == typeof(Audio.AudioMixer)) v = new Audio.AudioMixer { name = fi.Name };   // its callers index its groups
                else if (!ft.IsValueType && Serialized.IsSerializableClass(ft) && s_depth <= MaxDepth)
                {
                    v = Serialized.NewInstance(ft);
                    s_depth++;
                    // one inside another [Serializable] class is a part of its own (a view's buttons, each with
                    // its own label): its objects go under a child named after the field, not beside its siblings'
                    var partOwner = target is Component || !CanMakeChild(owner) ? owner : ChildFor(owner, fi.Name);
                    try { FillObject(v, partOwner); } finally { s_depth--; }
                }
                if (v != null) fi.SetValue(target, v);
            }
        }

        static bool CanMakeChild(GameObject owner) => s_depth <= MaxDepth && owner.m_fillDepth < MaxObjectDepth;

        // a game component type (not a stand-in's) that a parent or one above it has
        static bool HeldAbove(GameObject owner, Type ft)
        {
            if (ft == typeof(Transform) || ft.Assembly == s_stubs) return false;
            for (var t = owner.transform.parent; t != null; t = t.parent)
                if (t.gameObject.FindComp(ft) != null) return true;
            return false;
        }

        static GameObject ChildFor(GameObject owner, string fieldName)
        {
            var t = owner.transform.FindExisting(fieldName);
            if (t != null) return t.gameObject;
            var go = MakeChild(owner, fieldName);
            go.m_fillDepth = owner.m_fillDepth + 1;
            return go;
        }
    }
}
