/*
 * Swaps two groups of scene objects around video playback. When the video starts, objects in
 * objList are hidden, those in playObjList are shown and background music stops. When it finishes,
 * the groups swap back and the title BGM plays. Both subscriptions are tied to this GameObject's
 * lifetime through AddTo, and none are made if videoPlayer is unset.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class NetworkDownloadVideoAction : MonoBehaviour
{
    [SerializeField] VideoPlayerEx videoPlayer;
    [SerializeField] List<GameObject> objList;
    [SerializeField] List<GameObject> playObjList;

    /// <summary>
    /// Init this instance.
    /// </summary>
    void Start()
    {
        if (videoPlayer != null)
        {
            videoPlayer.OnVideoFinished.AsObservable()
                .Subscribe(_ => 
                {
                    SetObjList(true); SoundManager.Instance.PlayBGM(GameSoundDefine.BGM_TITLE);
                }).AddTo(gameObject);

            videoPlayer.OnVideoPlay.AsObservable()
                .Subscribe(_ => 
                {
                    SetObjList(false); SoundManager.Instance.StopBGM();
                }).AddTo(gameObject);
        }
    }

    /// <summary>
    /// Null entries are skipped, and playObjList always receives the opposite state of objList.
    /// </summary>
    void SetObjList(bool show)
    {
        foreach (var obj in objList)
        {
            if (obj != null)
            {
                obj.SetActive(show);
            }
        }
        foreach (var obj in playObjList)
        {
            if (obj != null)
            {
                obj.SetActive(!show);
            }
        }
    }
}
