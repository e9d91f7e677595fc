// Stand-in for NGUI (TweenColor): tweens the colour of the object's widget.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    /// <summary>
    /// Only a UIWidget on the object itself is tinted here; NGUI's TweenColor can also tint a light
    /// or a renderer's material.
    /// </summary>
    public Color value
    {
        get
        {
            var w = NGUITools.Peek<UIWidget>(gameObject);
            return w != null ? w.color : Color.white;
        }
        set
        {
            var w = NGUITools.Peek<UIWidget>(gameObject);
            if (w != null) w.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }
}
