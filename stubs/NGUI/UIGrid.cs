// Stand-in for NGUI (UIGrid): lays its children out in cells, in rows or columns.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;

    /// <summary>The order for Sorting.Custom (also used when a grid left at Sorting.None is given one).</summary>
    public System.Comparison<Transform> onCustomSort;

    protected void Start()
    {
        Reposition();
    }

    /// <summary>The children that take a cell (the active ones, with hideInactive), in layout order.</summary>
    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
        }
        if (sorting == Sorting.Alphabetic)
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal)
            list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical)
            list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (onCustomSort != null && (sorting == Sorting.Custom || sorting == Sorting.None))
            list.Sort(onCustomSort);
        return list;
    }

    public Transform GetChild(int index)
    {
        var list = GetChildList();
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    /// <summary>Puts each child in its cell: left to right then down (Horizontal), or top to
    /// bottom then right (Vertical), maxPerLine to a line (0: one line).</summary>
    public void Reposition()
    {
        if (arrangement == Arrangement.CellSnap)
        {
            foreach (var t in GetChildList())
            {
                Vector3 p = t.localPosition;
                if (cellWidth > 0f) p.x = Mathf.Round(p.x / cellWidth) * cellWidth;
                if (cellHeight > 0f) p.y = Mathf.Round(p.y / cellHeight) * cellHeight;
                t.localPosition = p;
            }
            return;
        }
        int x = 0, y = 0;
        foreach (var t in GetChildList())
        {
            Vector3 p = t.localPosition;
            p = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, 0f - cellHeight * y, p.z)
                : new Vector3(cellWidth * y, 0f - cellHeight * x, p.z);
            t.localPosition = p;
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
