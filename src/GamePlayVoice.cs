/*
 * Plays the voice named voiceName through SoundManager's PlayUnitBattleVoice, from an inspector
 * button, from callers, or at Start; Stop calls StopVoice.
 */
using NaughtyAttributes;
using UnityEngine;

/// <summary>
/// VOICE判音を可能とするクラス
/// UI上のキャラVoice再生
/// </summary>
public class GamePlayVoice : MonoBehaviour
{
    const string kButtonName = "VOICE再生";

    /// <summary>
    /// Voice名
    /// </summary>
    public string voiceName = string.Empty;

    /// <summary>
    /// This is read only in Start, so it gives one play per component lifetime, not one on every
    /// re-enable.
    /// </summary>
    public bool startPlay;

    [Button(kButtonName)]
    public void Play()
    {
        SoundManager.Instance.PlayUnitBattleVoice(voiceName);
    }

    public void Stop()
    {
        SoundManager.Instance.StopVoice();
    }

    void Start()
    {
        if(startPlay)
        Play();
    }
}
