/*
 * Plays the sound effect numbered seIndex through SoundManager, from an inspector button, from
 * other callers, or once at Start when startPlaySe is set; StopSe calls SoundManager's StopSE.
 */
using UniRx;
using UnityEngine;
using NaughtyAttributes;

/// <summary>
/// SE判音を可能とするクラス
/// </summary>
public class GamePlaySe : MonoBehaviour
{
    /// <summary>
    /// SE番号
    /// </summary>
    public int seIndex;

    public bool startPlaySe;

    [Button("SE再生")]
    public void PlaySe()
    {
        SoundManager.Instance.PlaySE(seIndex,false);
    }

    public void StopSe()
    {
       SoundManager.Instance.StopSE();
    }

    void Start()
    {
        if (startPlaySe)
            PlaySe();
    }
}
