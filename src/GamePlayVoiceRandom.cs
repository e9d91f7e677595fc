/*
 * Each call to Play picks one name from voiceNames with CustomArray.GetRandom and plays it through
 * PlayUnitBattleVoice, optionally once at Start.
 */
using UnityEngine;
using NaughtyAttributes;


public class GamePlayVoiceRandom : MonoBehaviour
{
    const string kButtonName = "VOICE再生";

    /// <summary>
    /// Voice名
    /// </summary>
    public string[] voiceNames;

    public bool startPlay;

    [Button(kButtonName)]
    public void Play()
    {
        // A null or empty array makes Play do nothing, so GetRandom is never called and no voice
        // starts.
        if (voiceNames != null && voiceNames.Length > 0)
        {
            string voiceName = CustomArray.GetRandom(voiceNames);
            SoundManager.Instance.PlayUnitBattleVoice(voiceName);
        }
    }

    public void Stop()
    {
        SoundManager.Instance.StopVoice();
    }

    void Start()
    {
        if (startPlay)
            Play();
    }
}
