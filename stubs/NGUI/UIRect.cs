// Stand-in for NGUI (UIRect): the base of widgets and panels, with an alpha and anchors kept as plain values.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;
        public int absolute = 0;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);

    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public abstract float alpha { get; set; }

    /// <summary>Anchors are kept as values; nothing is laid out from them headless.</summary>
    public void UpdateAnchors() { }

    /// <summary>The product of this rect's alpha and its parents' (widgets and panels), as NGUI
    /// draws it.</summary>
    public float finalAlpha
    {
        get
        {
            float a = alpha;
            for (var t = transform.parent; t != null && a > 0f; t = t.parent)
            {
                var rect = NGUITools.Peek<UIRect>(t.gameObject);
                if (rect != null) a *= rect.alpha;
            }
            return a;
        }
    }
}
