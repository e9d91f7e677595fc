/*
 * Cycles a label through a list of texts. Init shows the first text, and with two or more texts a
 * timer replays the tweeners every waitTime seconds. When the first tweener finishes, the next
 * text is shown. After the last text the cycle wraps to the first and fires callbackTexts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UniRx;

// TowerDefence内でのTips、Rule、Warning等の表示用クラス。
public class LabelFadeAction : MonoBehaviour
{
    public UnityEvent callbackTexts = new UnityEvent();
    [SerializeField]
    private UILabel _label;
    [SerializeField]
    private UITweener[] _tweenAnim;
    private List<string> texts = new List<string>();

    public List<string> Texts
    {
        get { return texts; }
        set { texts = value; }
    }

    private int textIndex;
    [SerializeField]
    private float waitTime = 3.0f;
    private IDisposable disaposableTimer;

    public void Init(List<string> texts)
    {
        this.texts = texts;
        textIndex = 0;
        if (_label != null && !CustomList.IsEmpty(this.texts))
        {
            _label.text = this.texts[textIndex];
        }

        // With one text or none, no timer runs and the label stays as it is. Any earlier timer is
        // disposed first, so repeated Init calls never stack timers.
        if(this.texts.Count >= 2)
        {
            if(disaposableTimer != null)
            {
                disaposableTimer.Dispose();
            }

            disaposableTimer = Observable.Interval(TimeSpan.FromSeconds(waitTime))
                .Subscribe(_ =>
                    {
                        PlayAnim(true);
                    })
                .AddTo(gameObject);
        }
        else
        {
            if (disaposableTimer != null)
            {
                disaposableTimer.Dispose();
                disaposableTimer = null;
            }
        }
    }

    private void PlayAnim(bool forward)
    {
        // Each tweener restarts from its beginning. Only index 0 gets AnimEnd as its finish
        // callback, so that tweener alone drives the text change.
        for (int i = (_tweenAnim.Length - 1); i >= 0; --i)
        {
            _tweenAnim[i].ResetToBeginning();
            _tweenAnim[i].Play(forward);
            if (i == 0)
            {
				_tweenAnim[i].SetOnFinished(new EventDelegate.Callback(this.AnimEnd));
            }
        }
    }

    private void NextTextIndex()
    {
        textIndex++;
        int total = texts.Count;
        // With 3 texts the order is 0, 1, 2, then 0 again, with callbackTexts fired once per full
        // pass.
        if(textIndex >= total)
        {
            textIndex = 0;
            callbackTexts.Invoke();
        }
    }

    private void NextText()
    {
        _label.text = texts[textIndex];
    }

    private void AnimEnd()
    {
        NextTextIndex();

        NextText();
    }
}
