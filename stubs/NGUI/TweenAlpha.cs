// Stand-in for NGUI (TweenAlpha): tweens the alpha of the object's widget or panel.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    UIRect cachedRect
    {
        get
        {
            if (mRect == null)
            {
                mRect = NGUITools.Peek<UIRect>(gameObject);
                if (mRect == null)
                {
                    // NGUI's TweenAlpha can also fade a sprite renderer, a light or a material;
                    // this stub fades only a UIRect, its own or a child's.
                    var inChildren = GetComponentsInChildren<UIRect>(true);
                    if (inChildren.Length > 0) mRect = inChildren[0];
                }
            }
            return mRect;
        }
    }

    public float value
    {
        get => cachedRect != null ? cachedRect.alpha : 1f;
        set { if (cachedRect != null) cachedRect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration, delay);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
