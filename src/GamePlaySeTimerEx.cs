using UniRx;
using UnityEngine;
using NaughtyAttributes;

/// <summary>
/// SE判音を可能とするクラス
/// </summary>
public class GamePlaySeTimerEx : MonoBehaviour
{
    [SerializeField]
    float delayTime = 1;
    [SerializeField]
    bool isStartPlay = true;
    /// <summary>
    /// SE番号
    /// </summary>
    public int seIndex;

    public bool ignoreTimeScale;

    [Button("SE再生")]
    public void PlaySe()
    {
        SoundManager.Instance.PlaySE(seIndex, false);
    }

    private void Start()
    {
        if (isStartPlay)
            OnPlay();
    }

    [Button("PLAY")]
    public void OnPlay()
    {
        // With isStartPlay set, Start and OnEnable both reach this on first activation. The later
        // call replaces the earlier timer, so only one SE is pending.
        enabled = true;
        SetTimer();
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

    void SetTimer()
    {
        // Disposing the old timer restarts the delay and keeps at most one pending sound.
        if (nowDosposable != null)
        {
            nowDosposable.Dispose();
            nowDosposable = null;
        }
        // AddTo ends the subscription when this object is destroyed.
        nowDosposable = Observable.Timer(System.TimeSpan.FromSeconds(delayTime), ignoreTimeScale ? Scheduler.MainThreadIgnoreTimeScale : Scheduler.MainThread).Subscribe((_) =>
        {
            PlaySe();
            // Disables itself after playing; with isStartPlay set, enabling it again schedules another play.
            enabled = false;
        }).AddTo(this);
    }
}
