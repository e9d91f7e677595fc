// Stand-in for NGUI (UICamera): the event sender. A tap (NGUIInput.Tap) goes through here;
// while every UICamera in the scene is disabled, input is off, as in NGUI.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    internal static readonly List<UICamera> list = new List<UICamera>();

    void Awake()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    void OnDestroy()
    {
        list.Remove(this);
    }

    /// <summary>True when no live UICamera exists, or at least one is enabled and active.</summary>
    internal static bool anyEnabled
    {
        get
        {
            bool any = false;
            foreach (var cam in list.ToArray())
            {
                if (cam == null) { list.Remove(cam); continue; }
                any = true;
                if (cam.isActiveAndEnabled) return true;
            }
            return !any;
        }
    }

    /// <summary>Sends the event funcName (with obj as its argument, when not null) to the
    /// components of an active object.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        NGUIInput.Send(go, funcName, obj);
    }
}
