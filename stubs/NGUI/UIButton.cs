// Stand-in for NGUI (UIButton): runs its onClick delegates when clicked while enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    /// <summary>Whether the button takes clicks: the component is enabled and its collider too. A button
    /// disabled without a collider is kept disabled as NGUI keeps it: the component itself is switched off, so
    /// a collider that comes later does not enable it again; enabling it switches the component on.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            var col = NGUITools.Peek<Collider>(gameObject);
            return col == null || col.enabled;
        }
        set
        {
            var col = NGUITools.Peek<Collider>(gameObject);
            if (col != null) col.enabled = value;
            if (col == null || value) enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
