// Stand-in for NGUI (NGUITools): the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
    public static Vector2 screenSize => new Vector2(Screen.width, Screen.height);

    /// <summary>Takes every child off t and destroys it.</summary>
    public static void DestroyChildren(Transform t)
    {
        if (t == null) return;
        while (t.childCount > 0)
        {
            Transform child = t.GetChild(0);
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
    }

    // The stand-in's own lookups: the first T on go, never adding one (on a placeholder,
    // GetComponent<T> would add it).
    internal static T Peek<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        var all = go.GetComponents<T>();
        return all != null && all.Length > 0 ? all[0] : null;
    }
}
