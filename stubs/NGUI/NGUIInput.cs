// Stand-in for NGUI's input side (what UICamera does for a touched object), for the player and
// the tests: Tap sends OnPress(true), OnPress(false) and OnClick to the object's components.
// Taps are refused while input is off: NGUIInput.InputEnabled is false, or every UICamera in the
// scene is disabled (as GameCore.ActiveClick(false) leaves it). The finger still reaches the engine's
// raw input then (Input.GetMouseButtonDown, Physics.Raycast), which no UICamera stops.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class NGUIInput
{
    static bool mInputEnabled = true;

    /// <summary>Input on or off, besides the UICamera switch.</summary>
    public static bool InputEnabled
    {
        get => mInputEnabled;
        set => mInputEnabled = value;
    }

    /// <summary>Whether a tap would be taken now.</summary>
    public static bool Accepting => mInputEnabled && UICamera.anyEnabled;

    /// <summary>Taps the object at path ("root/child/grandchild", as NGUIScreen.Dump prints it).</summary>
    public static bool Tap(string path)
    {
        return Tap(Find(path));
    }

    /// <summary>Taps go: refused (false) when go is missing or inactive, its widget is not drawn
    /// (alpha 0, its own or a parent's) or all its colliders are disabled; else the raw input is
    /// pressed on it, and then, unless input is off (false), OnPress(true), OnPress(false) and
    /// OnClick go to its components and the answer is true.</summary>
    public static bool Tap(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        if (!CollidersAllow(go) || !Drawn(go)) return false;
        UnityEngine.Input.Press(go);
        if (!Accepting) return false;
        Send(go, "OnPress", true);
        Send(go, "OnPress", false);
        Send(go, "OnClick", null);
        return true;
    }

    // False when go has colliders and none is enabled (NGUI's rays pass disabled colliders by).
    internal static bool CollidersAllow(GameObject go)
    {
        var cols = go.GetComponents<Collider>();
        if (cols == null || cols.Length == 0) return true;
        foreach (var c in cols)
            if (c != null && c.enabled) return true;
        return false;
    }

    // False when go has widgets and none is drawn: NGUI's rays skip a widget that shows nothing.
    internal static bool Drawn(GameObject go)
    {
        var widgets = go.GetComponents<UIWidget>();
        if (widgets.Length == 0) return true;
        foreach (var w in widgets)
            if (w.finalAlpha > 0.001f) return true;
        return false;
    }

    /// <summary>The object at path: names from a root down, split by '/'; "name#2" is the second
    /// of siblings that share a name.</summary>
    public static GameObject Find(string path)
    {
        if (string.IsNullOrEmpty(path)) return null;
        string[] parts = path.Split('/');
        GameObject current = Pick(NGUIScreen.Roots(), parts[0]);
        for (int i = 1; i < parts.Length && current != null; i++)
        {
            var children = new List<GameObject>();
            Transform t = current.transform;
            for (int c = 0; c < t.childCount; c++) children.Add(t.GetChild(c).gameObject);
            current = Pick(children, parts[i]);
        }
        return current;
    }

    static GameObject Pick(List<GameObject> candidates, string part)
    {
        string name = part;
        int nth = 1;
        int hash = part.LastIndexOf('#');
        if (hash > 0 && int.TryParse(part.Substring(hash + 1), out int n) && n >= 1)
        {
            name = part.Substring(0, hash);
            nth = n;
        }
        GameObject exact = null;
        int seen = 0;
        foreach (var go in candidates)
        {
            if (go == null || go.name != name) continue;
            if (++seen == nth) { exact = go; break; }
        }
        if (exact == null && hash > 0 && nth == 1)
        {
            // A name that itself holds '#'.
            foreach (var go in candidates)
                if (go != null && go.name == part) return go;
        }
        return exact;
    }

    /// <summary>Sends event name (with arg, when not null) to the components of go, as Unity's
    /// messages do.</summary>
    internal static void Send(GameObject go, string name, object arg)
    {
        go.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
    }

    // The method a message name would call on a component of this type (for the screen's
    // "can be tapped").
    internal static MethodInfo FindMethod(Type type, string name, object arg)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        MethodInfo noArg = null;
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (var m in t.GetMethods(flags))
            {
                if (m.Name != name) continue;
                var ps = m.GetParameters();
                if (ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) return m;
                if (ps.Length == 0 && noArg == null) noArg = m;
            }
        }
        return noArg;
    }
}
