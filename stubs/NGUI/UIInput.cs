// Stand-in for NGUI (UIInput): a text field that keeps its value, shows it in its label and
// calls onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    [SerializeField] UILabel mLabel;

    /// <summary>The label that shows the value: the one set, else the first in the children, else
    /// a new child "Label" (as the prefab would have held one).</summary>
    public UILabel label
    {
        get
        {
            if (mLabel == null)
            {
                var found = GetComponentsInChildren<UILabel>(true);
                if (found.Length > 0) mLabel = found[0];
                else
                {
                    var go = new GameObject("Label");
                    go.transform.SetParent(transform, false);
                    mLabel = go.AddComponent<UILabel>();
                }
            }
            return mLabel;
        }
        set => mLabel = value;
    }

    // The label when one is set or found already (the screen leaves it out, as it shows the value).
    internal UILabel labelIfAny => mLabel;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";

    public string value
    {
        get => mValue;
        set
        {
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            label.text = value;
            EventDelegate.Execute(onChange);
        }
    }
}
