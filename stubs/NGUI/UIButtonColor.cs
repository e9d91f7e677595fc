// Stand-in for NGUI (UIButtonColor): a button's colours per state and its current state.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);

    protected State mState = State.Normal;
    bool mHasDefault;
    Color mDefaultColor = Color.white;

    /// <summary>The colour of the normal state: the target widget's colour unless set.</summary>
    public Color defaultColor
    {
        get
        {
            if (!mHasDefault) ResetDefaultColor();
            return mDefaultColor;
        }
        set
        {
            mHasDefault = true;
            mDefaultColor = value;
        }
    }

    /// <summary>Takes the normal colour again from the target widget.</summary>
    public void ResetDefaultColor()
    {
        var w = TargetWidget();
        mDefaultColor = w != null ? w.color : Color.white;
        mHasDefault = true;
    }

    UIWidget TargetWidget()
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        return NGUITools.Peek<UIWidget>(go);
    }

    public virtual void SetState(State state, bool instant)
    {
        mState = state;
    }
}
