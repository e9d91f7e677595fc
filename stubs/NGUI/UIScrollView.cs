// Stand-in for NGUI (UIScrollView): a scrolled area, moved as plain positions (scroll, back to its start).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onMomentumMove;

    UIProgressBar mVerticalScrollBar;

    /// <summary>The bar showing the vertical scroll, when one is set.</summary>
    public UIProgressBar verticalScrollBar
    {
        get => mVerticalScrollBar;
        set => mVerticalScrollBar = value;
    }

    bool mHasStart;
    Vector3 mStart;

    protected void Awake()
    {
        RememberStart();
    }

    void RememberStart()
    {
        if (mHasStart) return;
        mHasStart = true;
        mStart = transform.localPosition;
    }

    /// <summary>Scrolls by delta (a wheel's turn), a fraction of the view's height a unit.</summary>
    public void Scroll(float delta)
    {
        RememberStart();
        var panel = NGUITools.Peek<UIPanel>(gameObject);
        float step = panel != null ? panel.height : 100f;
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(p.x, p.y + delta * step, p.z);
    }

    /// <summary>Scrolls back to where the content started.</summary>
    public void ResetPosition()
    {
        RememberStart();
        transform.localPosition = mStart;
    }
}
