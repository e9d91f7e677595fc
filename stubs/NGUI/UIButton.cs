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

    // Kept for a button without a collider, where the collider would hold it.
    bool mDisabledNoCollider;

    /// <summary>Whether the button takes clicks: the component is enabled and its collider too.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            var col = NGUITools.Peek<Collider>(gameObject);
            return col != null ? col.enabled : !mDisabledNoCollider;
        }
        set
        {
            var col = NGUITools.Peek<Collider>(gameObject);
            if (col != null) col.enabled = value;
            else mDisabledNoCollider = !value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
