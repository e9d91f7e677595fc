// Stand-in for NGUI (TypewriterEffect): reveals its label's text a few characters a second, in
// unscaled virtual time. The label keeps its whole text; the screen (NGUIScreen) shows the part
// revealed so far.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;

    float mShown;
    bool mActive = true;

    /// <summary>Whether it is still revealing text.</summary>
    public bool isActive => mActive && enabled;

    protected void Update()
    {
        if (!mActive) return;
        var label = NGUITools.Peek<UILabel>(gameObject);
        int length = label != null ? label.text.Length : 0;
        mShown += Mathf.Max(1, charsPerSecond) * Time.unscaledDeltaTime;
        if (mShown >= length) Finish();
    }

    /// <summary>Shows the whole text at once.</summary>
    public void Finish()
    {
        mActive = false;
        var label = NGUITools.Peek<UILabel>(gameObject);
        mShown = label != null ? label.text.Length : 0;
    }

    /// <summary>Starts revealing the label's text again from the first character.</summary>
    public void ResetToBeginning()
    {
        mShown = 0f;
        mActive = true;
    }

    // The part of text shown now.
    internal string Shown(string text)
    {
        if (!isActive || text == null) return text;
        int n = Mathf.Clamp((int)mShown, 0, text.Length);
        return text.Substring(0, n);
    }
}
