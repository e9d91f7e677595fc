// Stand-in for NGUI (UIToggle): an on/off switch (in a group, one of which is on); a click turns
// it over and onChange is called when its value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> list = new List<UIToggle>();

    public int group = 0;
    public bool startsActive = false;
    public bool optionCanBeNone = false;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mSet;

    public bool value
    {
        get => mSet ? mIsActive : startsActive;
        set => Set(value);
    }

    protected void Awake()
    {
        if (!list.Contains(this)) list.Add(this);
        if (!mSet)
        {
            mIsActive = startsActive;
            mSet = true;
        }
    }

    protected void OnDestroy()
    {
        list.Remove(this);
    }

    void OnClick()
    {
        if (!enabled) return;
        if (group != 0 && value && !optionCanBeNone) return;
        value = !value;
    }

    public void Set(bool state, bool notify = true)
    {
        if (!mSet)
        {
            mIsActive = startsActive;
            mSet = true;
        }
        if (mIsActive == state) return;
        mIsActive = state;
        if (state && group != 0)
        {
            foreach (var t in list.ToArray())
                if (t != null && t != this && t.group == group && t.value) t.Set(false, notify);
        }
        if (notify) EventDelegate.Execute(onChange);
    }
}
