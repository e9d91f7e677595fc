/*
 * Destroys its GameObject after delayTime seconds, counted in scaled or unscaled time depending on
 * ignoreTimeScale. With isStartPlay set, the countdown starts in Start and again on every enable.
 * Disabling the component cancels it, and each new start replaces any pending countdown.
 */
using UniRx;
using UnityEngine;
using NaughtyAttributes;

/// <summary>
/// オブジェクトを削除するクラス
/// </summary>
public class UIDestroyTimer : MonoBehaviour
{
    [SerializeField]
    float delayTime = 1;

    [SerializeField]
    bool isStartPlay = true;

    public bool ignoreTimeScale;

    private void Start()
    {
        if (isStartPlay)
            OnPlay();
    }

    private void OnEnable()
    {
        if (isStartPlay)
            OnPlay();
    }

    private System.IDisposable nowDosposable;
    private void OnDisable()
    {
        if (nowDosposable != null)
        {
            nowDosposable.Dispose();
        }
    }

    public void OnPlay()
    {
        enabled = true;
        SetTimer();
    }

    void Play()
    {
        ActionDestroy();
    }

    void SetTimer()
    {
        if (nowDosposable != null)
        {
            nowDosposable.Dispose();
            nowDosposable = null;
        }
        nowDosposable = Observable.Timer(System.TimeSpan.FromSeconds(delayTime), ignoreTimeScale ? Scheduler.MainThreadIgnoreTimeScale : Scheduler.MainThread).Subscribe((_) =>
        {
            Play();
            // Disabling here runs OnDisable, which disposes the timer that has just fired.
            enabled = false;
        }).AddTo(this);
    }

    public void ActionDestroy()
    {
        Destroy(gameObject);
    }
}
