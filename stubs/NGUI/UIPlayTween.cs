// Stand-in for NGUI (UIPlayTween): plays the tweens of its target (itself unless set), those of
// its tween group, optionally with the target's children; calls onPlay when it starts and
// onFinished when all of them have ended.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    GameObject mTarget;

    /// <summary>The object whose tweens play; this object when not set.</summary>
    public GameObject tweenTarget
    {
        get => mTarget;
        set => mTarget = value;
    }

    public int tweenGroup = 0;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay = false;
    public bool resetIfDisabled = false;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public bool includeChildren = false;

    public List<EventDelegate> onPlay = new List<EventDelegate>();
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    readonly List<UITweener> mPlaying = new List<UITweener>();
    bool mForward;

    /// <summary>
    /// Only the click and press triggers start this stub. NGUI also plays on hover, select, double
    /// click and activate, which never start it here.
    /// </summary>
    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick) Play(true);
    }

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        if (trigger == Trigger.OnPress || (trigger == Trigger.OnPressTrue && isPressed) ||
            (trigger == Trigger.OnPressFalse && !isPressed))
            Play(trigger != Trigger.OnPress || isPressed);
    }

    public void Play(bool forward)
    {
        GameObject go = mTarget != null ? mTarget : gameObject;
        if (!go.activeInHierarchy)
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            go.SetActive(true);
        }

        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        if (playDirection == Direction.Reverse) forward = !forward;

        EventDelegate.Execute(onPlay);

        mPlaying.Clear();
        mForward = forward;
        foreach (var tw in tweens)
        {
            if (tw == null || tw.tweenGroup != tweenGroup) continue;
            bool fw = forward;
            // Toggle turns each tween round from the direction it last went.
            if (playDirection == Direction.Toggle) fw = tw.direction != Direction.Forward;
            if (resetOnPlay || (resetIfDisabled && !tw.enabled))
            {
                tw.Play(fw);
                tw.ResetToBeginning();
            }
            tw.Play(fw);
            mPlaying.Add(tw);
        }
        if (mPlaying.Count == 0) Finish();
    }

    /// <summary>
    /// The end is found by polling, once every played tween is disabled or destroyed, rather than
    /// through the tweens' onFinished callbacks as in NGUI.
    /// </summary>
    void Update()
    {
        if (mPlaying.Count == 0) return;
        foreach (var tw in mPlaying)
            if (tw != null && tw.enabled) return;
        mPlaying.Clear();
        Finish();
    }

    void Finish()
    {
        GameObject go = mTarget != null ? mTarget : gameObject;
        if ((disableWhenFinished == DisableCondition.DisableAfterForward && mForward) ||
            (disableWhenFinished == DisableCondition.DisableAfterReverse && !mForward))
            go.SetActive(false);
        EventDelegate.Execute(onFinished);
    }
}
