/*
 * Plays a video from the asset bundle base URL plus loadName through a VideoPlayerEx, waiting two
 * frames after Start before calling it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class VideoLoader : MonoBehaviour
{
    [SerializeField]
    private VideoPlayerEx videoPlayerEx;
    [SerializeField]
    private string loadName = "movie_1";
    /// <summary>
    /// The base URL is taken from GameDefine when the component is created; the clip name comes
    /// from the serialized loadName.
    /// </summary>
    private string baseURL = GameDefine.AssetBundleUrl;

    public string url
    {
        get
        {
            return baseURL + loadName;
        }
    }

    private void Start()
    {
        // If none was assigned in the inspector, the VideoPlayerEx on the same object is used.
        if (videoPlayerEx == null) videoPlayerEx = GetComponent<VideoPlayerEx>();
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        // The two-frame wait puts the Play call after the first frames' Start and Update passes,
        // rather than during this Start.
        yield return null;
        yield return null;
        if (videoPlayerEx != null && !CustomString.IsNullOrEmpty(url))
        {
            videoPlayerEx.Play(url);
        }
    }
}
