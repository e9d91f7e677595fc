// Stand-in for NGUI (UIProgressBar): a bar that keeps its value (0..1, snapped to
// numberOfSteps when set) and calls onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] UIWidget mFG;

    /// <summary>The widget that shows the bar's fill: the one set, else a new filled sprite child
    /// "Foreground" (as the prefab would have held one).</summary>
    public UIWidget foregroundWidget
    {
        get
        {
            if (mFG == null)
            {
                var go = new GameObject("Foreground");
                go.transform.SetParent(transform, false);
                var sprite = go.AddComponent<UISprite>();
                sprite.type = UIBasicSprite.Type.Filled;
                sprite.fillAmount = value;
                mFG = sprite;
            }
            return mFG;
        }
        set => mFG = value;
    }

    public int numberOfSteps = 0;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;
    float mAlpha = 1f;

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set => Set(value);
    }

    /// <summary>The bar's alpha, given to its foreground widget too.</summary>
    public float alpha
    {
        get => mAlpha;
        set
        {
            mAlpha = Mathf.Clamp01(value);
            foregroundWidget.alpha = mAlpha;
        }
    }

    public void Set(float val, bool notify = true)
    {
        val = Mathf.Clamp01(val);
        if (mValue == val) return;
        float before = value;
        mValue = val;
        ForceUpdate();
        if (notify && before != value) EventDelegate.Execute(onChange);
    }

    /// <summary>Brings the foreground up to date with the value.</summary>
    public void ForceUpdate()
    {
        if (mFG is UIBasicSprite sprite && sprite.type == UIBasicSprite.Type.Filled)
            sprite.fillAmount = value;
    }
}
