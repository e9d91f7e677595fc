// Stand-in for NGUI (UIWrapContent): keeps its children a fixed step apart along the scroll axis.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
    public bool horizontal = true;

    /// <summary>Lays the children out in order, itemSize apart (headless nothing scrolls out of
    /// view to be wrapped round).</summary>
    public void WrapContent()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            Vector3 p = t.localPosition;
            t.localPosition = horizontal ? new Vector3(i * itemSize, p.y, p.z) : new Vector3(p.x, -i * itemSize, p.z);
        }
    }
}
