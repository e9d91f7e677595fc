// Stand-in for NGUI (UIWidget): a drawn rectangle that keeps its colour, alpha, depth and size.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public UIDrawCall.OnRenderCallback onRender;

    public Color color
    {
        get => mColor;
        set => mColor = value;
    }

    public override float alpha
    {
        get => mColor.a;
        set { var c = mColor; c.a = value; mColor = c; }
    }

    public int depth
    {
        get => mDepth;
        set => mDepth = value;
    }

    public int width
    {
        get => mWidth;
        // Only raises the value to 2. NGUI's setter also uses the widget's minimum width and marks
        // the widget changed for redraw.
        set => mWidth = value < 2 ? 2 : value;
    }

    public int height
    {
        get => mHeight;
        set => mHeight = value < 2 ? 2 : value;
    }

    public Pivot pivot
    {
        get => mPivot;
        set => mPivot = value;
    }

    /// <summary>Where the pivot sits in the rectangle: (0,0) bottom-left to (1,1) top-right.</summary>
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            float x = (p % 3) * 0.5f;
            float y = 1f - (p / 3) * 0.5f;
            return new Vector2(x, y);
        }
    }

    public virtual Vector2 localSize => new Vector2(mWidth, mHeight);

    /// <summary>Corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
            float x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new Vector3[]
            {
                transform.TransformPoint(new Vector3(x0, y0, 0f)),
                transform.TransformPoint(new Vector3(x0, y1, 0f)),
                transform.TransformPoint(new Vector3(x1, y1, 0f)),
                transform.TransformPoint(new Vector3(x1, y0, 0f)),
            };
        }
    }

    public virtual Texture mainTexture
    {
        get => null;
        // Setting a texture on a plain widget is silently ignored here, where NGUI throws
        // NotImplementedException; the getter gives null in both, as neither has a material.
        set { }
    }

    public virtual Material material
    {
        get => null;
        // A plain widget ignores a material set on it in this stub, unlike NGUI, which throws
        // NotImplementedException.
        set { }
    }

    /// <summary>Fits the object's box collider to the widget's rectangle.</summary>
    public void ResizeCollider()
    {
        var box = NGUITools.Peek<BoxCollider>(gameObject);
        if (box == null) return;
        Vector2 po = pivotOffset;
        box.center = new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, box.center.z);
        box.size = new Vector3(mWidth, mHeight, box.size.z);
    }
}
