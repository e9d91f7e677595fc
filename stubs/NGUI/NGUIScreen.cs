// Stand-in for what NGUI draws (the renderer's part), for the player and the tests: a text
// picture of the screen, one line per active object under the UI roots (objects with a UIRoot;
// a root object with none in it counts as one when it holds anything shown) that shows something
// (label text, input value, toggle/slider/bar value, popup choice, sprite or texture name) or
// can be tapped, each with the path that NGUIInput.Tap takes, indented by depth.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class NGUIScreen
{
    /// <summary>The screen as text: deterministic, children in hierarchy order.</summary>
    public static string Dump()
    {
        var sb = new StringBuilder();
        foreach (var root in Roots())
        {
            if (!root.activeInHierarchy) continue;
            var uiRoots = new List<GameObject>();
            CollectUIRoots(root, uiRoots);
            if (uiRoots.Count > 0)
            {
                foreach (var top in uiRoots) DumpTree(top, sb, false);
            }
            else
            {
                // A root with no UIRoot in it (the game's own UI parent, say) is shown when
                // something in it shows or takes taps.
                DumpTree(root, sb, true);
            }
        }
        return sb.ToString();
    }

    static void DumpTree(GameObject top, StringBuilder sb, bool onlyIfAny)
    {
        string path = PathOf(top);
        var body = new StringBuilder();
        Walk(top.transform, path, 1, body);
        string own = Describe(top);
        if (onlyIfAny && body.Length == 0 && own.Length == 0) return;
        sb.Append(path);
        if (own.Length > 0) sb.Append("  ").Append(own);
        sb.Append('\n');
        sb.Append(body);
    }

    // Root objects of every loaded scene, the DontDestroyOnLoad ones too, in a steady order.
    internal static List<GameObject> Roots()
    {
        return new List<GameObject>(UnityEngine.Headless.Engine.RootObjects);
    }

    static void CollectUIRoots(GameObject go, List<GameObject> into)
    {
        if (!go.activeInHierarchy) return;
        if (NGUITools.Peek<UIRoot>(go) != null)
        {
            into.Add(go);
            return;
        }
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) CollectUIRoots(t.GetChild(i).gameObject, into);
    }

    static void Walk(Transform parent, string parentPath, int depth, StringBuilder sb)
    {
        var seen = new Dictionary<string, int>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            GameObject go = child.gameObject;
            string segment = Segment(go.name, seen);
            if (!go.activeInHierarchy) continue;
            string path = parentPath + "/" + segment;
            string own = Describe(go);
            if (own.Length > 0)
                sb.Append(' ', depth * 2).Append(path).Append("  ").Append(own).Append('\n');
            Walk(child, path, depth + 1, sb);
        }
    }

    // The name as the path names it: the second and later siblings of one name get "#n".
    static string Segment(string name, Dictionary<string, int> seen)
    {
        seen.TryGetValue(name, out int n);
        seen[name] = ++n;
        return n == 1 ? name : name + "#" + n.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>The path of go, as Tap(path) takes it.</summary>
    internal static string PathOf(GameObject go)
    {
        var parts = new List<string>();
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            List<GameObject> siblings;
            if (t.parent != null)
            {
                siblings = new List<GameObject>();
                for (int i = 0; i < t.parent.childCount; i++) siblings.Add(t.parent.GetChild(i).gameObject);
            }
            else siblings = Roots();
            var seen = new Dictionary<string, int>();
            string segment = t.name;
            foreach (var s in siblings)
            {
                string seg = Segment(s.name, seen);
                if (s == t.gameObject) { segment = seg; break; }
            }
            parts.Add(segment);
        }
        parts.Reverse();
        return string.Join("/", parts);
    }

    // What go shows and whether it takes taps; empty when neither.
    static string Describe(GameObject go)
    {
        var items = new List<string>();
        string tap = TapState(go);
        if (tap != null) items.Add(tap);
        foreach (var comp in go.GetComponents<MonoBehaviour>())
        {
            if (comp == null) continue;
            switch (comp)
            {
                case UILabel label:
                    if (Visible(label) && !string.IsNullOrEmpty(label.text) && !IsInputLabel(label))
                        items.Add(Quote(Typed(label, label.printedText)));
                    break;
                case UISprite sprite:
                    if (Visible(sprite) && !string.IsNullOrEmpty(sprite.spriteName))
                        items.Add("sprite:" + sprite.spriteName);
                    break;
                case UITexture texture:
                    if (Visible(texture) && texture.mainTexture != null && !string.IsNullOrEmpty(texture.mainTexture.name))
                        items.Add("texture:" + texture.mainTexture.name);
                    break;
                case UIInput input:
                    if (!HiddenByParents(go)) items.Add("input:" + Quote(input.value));
                    break;
                case UIToggle toggle:
                    if (!HiddenByParents(go)) items.Add("toggle:" + (toggle.value ? "on" : "off"));
                    break;
                case UISlider slider:
                    if (!HiddenByParents(go) && slider.alpha > 0.001f) items.Add("slider:" + Number(slider.value));
                    break;
                case UIProgressBar bar:
                    if (!HiddenByParents(go) && bar.alpha > 0.001f) items.Add("bar:" + Number(bar.value));
                    break;
                case UIPopupList popup:
                    if (!HiddenByParents(go)) items.Add("popup:" + Quote(popup.value ?? ""));
                    break;
            }
        }
        return string.Join("  ", items);
    }

    static bool Visible(UIWidget w) => w.enabled && w.finalAlpha > 0.001f;

    // True when a widget or panel on go or above it has alpha 0.
    static bool HiddenByParents(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            foreach (var rect in t.gameObject.GetComponents<UIRect>())
                if (rect.alpha <= 0.001f) return true;
        return false;
    }

    static bool IsInputLabel(UILabel label)
    {
        for (Transform t = label.transform; t != null; t = t.parent)
            foreach (var input in t.gameObject.GetComponents<UIInput>())
                if (input.labelIfAny == label) return true;
        return false;
    }

    static string Typed(UILabel label, string text)
    {
        var tw = NGUITools.Peek<TypewriterEffect>(label.gameObject);
        return tw != null ? tw.Shown(text) : text;
    }

    // "[tap]" when a tap would reach something here, "[disabled]" when it has a button or
    // collider that is switched off, null when nothing here takes taps.
    static string TapState(GameObject go)
    {
        bool hasCollider = go.GetComponents<Collider>().Length > 0;
        bool receiver = hasCollider;
        bool disabled = !NGUIInput.CollidersAllow(go);
        foreach (var comp in go.GetComponents<MonoBehaviour>())
        {
            if (comp == null) continue;
            if (comp is UIButton button)
            {
                receiver = true;
                if (!button.isEnabled) disabled = true;
            }
            else if (comp is UIToggle) receiver = true;
            else if (TakesTaps(comp.GetType())) receiver = true;
        }
        if (!receiver || !NGUIInput.Drawn(go)) return null;
        return disabled ? "[disabled]" : "[tap]";
    }

    static readonly Dictionary<System.Type, bool> s_takesTaps = new Dictionary<System.Type, bool>();

    // A game component with an OnClick or OnPress method takes taps.
    static bool TakesTaps(System.Type type)
    {
        if (!s_takesTaps.TryGetValue(type, out bool takes))
        {
            takes = type.Assembly != typeof(NGUIScreen).Assembly &&
                    (NGUIInput.FindMethod(type, "OnClick", null) != null || NGUIInput.FindMethod(type, "OnPress", true) != null);
            s_takesTaps[type] = takes;
        }
        return takes;
    }

    static string Quote(string s)
    {
        return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n") + "\"";
    }

    static string Number(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
}
