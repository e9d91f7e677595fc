// Stand-in for the Unity engine (UnityEngine.Transform): the hierarchy, with positions as plain values.
// World values: position = parent position + parent lossyScale * localPosition (rotation does not turn offsets).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine
{

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.TransformPoint(localPosition);
            set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount => m_children.Count;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            if (p != null && p.IsChildOf(this)) return;
            var go = gameObject;
            bool was = go.IsLive;
            var wpos = position; var wrot = rotation;
            var oldScene = go.scene;
            if (m_parent != null) m_parent.m_children.RemoveAll(t => ReferenceEquals(t, this));
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            else go.m_scene = oldScene;
            // Unity keeps world scale as well under worldPositionStays by adjusting localScale;
            // here only position and rotation are restored, so lossyScale changes with the new
            // parent's scale.
            if (worldPositionStays) { position = wpos; rotation = wrot; }
            Loop.ActiveChanged(go, was);
        }

        public Transform GetChild(int index) => m_children[index];
        /// <summary>
        /// Unity also orders root objects within their scene; here a root's index is always 0, and
        /// SetSiblingIndex does nothing on it.
        /// </summary>
        public int GetSiblingIndex() => m_parent == null ? 0 : m_parent.m_children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            var l = m_parent.m_children;
            l.RemoveAll(t => ReferenceEquals(t, this));
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }

        // Find by path ("a/b/c"), direct children first. On a placeholder, a missing child is made.
        public Transform Find(string n)
        {
            var t = FindExisting(n);
            if (t == null && gameObject.m_placeholder && !string.IsNullOrEmpty(n) && !PrefabContent.MadeByGame(gameObject, n)) t = MakePlaceholderPath(n);
            return t;
        }
        public Transform FindChild(string n) => Find(n);

        internal Transform FindExisting(string n)
        {
            if (n == null) return null;
            if (n == "") return this;
            var cur = this;
            foreach (var part in n.Split('/'))
            {
                if (part == "") continue;
                if (part == "..") { cur = cur.m_parent; if (cur == null) return null; continue; }
                Transform next = null;
                foreach (var c in cur.m_children) if (!c.m_destroyed && c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        Transform MakePlaceholderPath(string n)
        {
            var cur = this;
            foreach (var part in n.Split('/'))
            {
                if (part == "") continue;
                var next = cur.FindExisting(part);
                if (next == null) next = Placeholders.MakeChild(cur.gameObject, part).transform;
                cur = next;
            }
            return cur;
        }

        public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale; var d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
    }
}
