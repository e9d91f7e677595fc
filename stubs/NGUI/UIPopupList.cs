// Stand-in for NGUI (UIPopupList): a list of choices with the chosen one as its value; onChange
// is called when the choice changes.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mSelectedItem;

    public string value
    {
        get => mSelectedItem;
        set => Set(value);
    }

    public void Clear()
    {
        items.Clear();
    }

    public void AddItem(string text)
    {
        items.Add(text);
    }

    public void Set(string value, bool notify = true)
    {
        if (mSelectedItem == value) return;
        mSelectedItem = value;
        if (notify) EventDelegate.Execute(onChange);
    }
}
