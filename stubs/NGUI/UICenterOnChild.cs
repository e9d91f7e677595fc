// Stand-in for NGUI (UICenterOnChild): centres its scroll view on one of its children and tells
// which one (onCenter, then onFinished, as the spring ends at once headless).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);
    public delegate void OnFinished();

    public OnCenterCallback onCenter;
    public OnFinished onFinished;

    GameObject mCenteredObject;

    public GameObject centeredObject => mCenteredObject;

    protected void Start()
    {
        Recenter();
    }

    UIScrollView FindScrollView()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            var sv = NGUITools.Peek<UIScrollView>(t.gameObject);
            if (sv != null) return sv;
        }
        return null;
    }

    // The point of the scroll view's area that is its centre, in the scroll view's space.
    static Vector3 ViewCentre(UIScrollView sv)
    {
        var panel = NGUITools.Peek<UIPanel>(sv.gameObject);
        if (panel == null) return Vector3.zero;
        Vector4 r = panel.baseClipRegion;
        return new Vector3(r.x, r.y, 0f);
    }

    /// <summary>Centres on the active child nearest to the centre of the view.</summary>
    public void Recenter()
    {
        UIScrollView sv = FindScrollView();
        Transform best = null;
        float bestDist = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeInHierarchy) continue;
            float d = 0f;
            if (sv != null)
            {
                Vector3 local = sv.transform.InverseTransformPoint(child.position) + sv.transform.localPosition;
                d = (local - ViewCentre(sv)).sqrMagnitude;
            }
            if (best == null || d < bestDist)
            {
                best = child;
                bestDist = d;
            }
        }
        if (best != null) CenterOn(best);
    }

    /// <summary>Moves the scroll view so that target sits at its centre.</summary>
    public void CenterOn(Transform target)
    {
        if (target == null) return;
        UIScrollView sv = FindScrollView();
        if (sv != null)
        {
            Transform svt = sv.transform;
            Vector3 local = svt.InverseTransformPoint(target.position) + svt.localPosition;
            Vector3 offset = local - ViewCentre(sv);
            Vector3 p = svt.localPosition;
            svt.localPosition = new Vector3(p.x - offset.x, p.y - offset.y, p.z);
        }
        mCenteredObject = target.gameObject;
        if (onCenter != null) onCenter(mCenteredObject);
        if (onFinished != null) onFinished();
    }
}
