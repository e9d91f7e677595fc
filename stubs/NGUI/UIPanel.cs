// Stand-in for NGUI (UIPanel): a group of widgets with its own depth, alpha and clip region.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

    public override float alpha
    {
        get => mAlpha;
        set => mAlpha = Mathf.Clamp01(value);
    }

    public int depth
    {
        get => mDepth;
        set => mDepth = value;
    }

    /// <summary>Centre x, y and size z (width), w (height) of the panel's area.</summary>
    public Vector4 baseClipRegion
    {
        get => mClipRange;
        set => mClipRange = value;
    }

    public float width => mClipRange.z;
    public float height => mClipRange.w;
}
