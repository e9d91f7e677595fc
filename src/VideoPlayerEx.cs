/*
 * Wraps a VideoPlayer. Awake fills in missing references from this object or its parents, and
 * Start sets the target camera and routes audio tracks 0 and 1 to two AudioSources. Play(url) or
 * Play(clip) sets the source and calls Play(), which prepares URL sources first and plays them
 * once preparation completes. OnVideoPlay fires when playback starts and OnVideoFinished at the
 * loop point. Disabling pauses a playing video and enabling resumes a prepared one.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Events;

[RequireComponent(typeof(VideoPlayer))]
[RequireComponent(typeof(AudioSource))]
public class VideoPlayerEx : MonoBehaviour
{
    [SerializeField]
    private VideoPlayer videoPlayer;
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private AudioSource audioSource2;
    [SerializeField]
    private Camera _camera;

    public UnityEvent OnVideoFinished = new UnityEvent();
    public UnityEvent OnVideoPlay = new UnityEvent();

    // Use this for initialization
    void Awake()
    {
        if (videoPlayer == null)
        {
            videoPlayer = GetComponent<VideoPlayer>();
        }
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        if (_camera == null)
        {
            // The camera is searched on this object and its parents; audioSource2 has no such
            // fallback and must be assigned.
            _camera = GetComponentInParent<Camera>();
        }
    }
    // Use this for initialization
    void Start()
    {
        if (videoPlayer != null)
        {
            if (_camera != null)
            {
                videoPlayer.targetCamera = _camera;
            }

            if (this.audioSource != null)
            {
                // The output mode is switched to AudioSource only when the first source exists,
                // and track 0 is routed to it.
                videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
                videoPlayer.EnableAudioTrack(0, true);
                videoPlayer.SetTargetAudioSource(0, this.audioSource);
            }
            // Track 1 goes to the second source only when one was assigned in the inspector.
            if (this.audioSource2 != null)
            {
                videoPlayer.EnableAudioTrack(1, true);
                videoPlayer.SetTargetAudioSource(1, this.audioSource2);
            }
        }
    }

    void OnEnable()
    {
        //Add event handler
        videoPlayer.loopPointReached += EndReached;

        // OnEnable runs after Awake, so videoPlayer has been looked up; only a prepared, stopped
        // video is resumed, such as one paused by OnDisable.
        if (videoPlayer.isPrepared == true && videoPlayer.isPlaying == false)
        {
            videoPlayer.Play();
        }
    }

    void OnDisable()
    {
        //Remove event handler
        videoPlayer.loopPointReached -= EndReached;
        // 可視化されていなかったら停止
        if (videoPlayer.isPrepared == true && videoPlayer.isPlaying == true)
        {
            // Pausing rather than stopping keeps the position, so OnEnable can continue from the
            // same frame.
            videoPlayer.Pause();
        }
    }

    void EndReached(VideoPlayer vp)
    {
        Finish();
    }

    private void Finish()
    {
        if (OnVideoFinished != null)
        {
            OnVideoFinished.Invoke();
        }
    }

    public void Play()
    {
        //再生を開始するようpreparedプロパティを設定する
        if (videoPlayer.source == VideoSource.Url)
        {
            // Removing the handler before adding it keeps repeated Play calls from stacking
            // handlers, so each preparation starts playback once.
            videoPlayer.prepareCompleted -= VideoPlayer_prepareCompleted;
            videoPlayer.prepareCompleted += VideoPlayer_prepareCompleted;
            videoPlayer.Prepare();
        }
        else
        {
            // Clip sources need no preparation step here, so OnVideoPlay is raised at once.
            videoPlayer.Play();
            OnVideoPlay.Invoke();
        }
    }

    private void VideoPlayer_prepareCompleted(VideoPlayer source)
    {
        source.Play();
        OnVideoPlay.Invoke();
    }

    public void Play(string url)
    {
        videoPlayer.url = url;
        // The url is assigned before the source is switched to Url, and Play() then prepares it.
        videoPlayer.source = VideoSource.Url;
        Play();
    }

    public void Play(VideoClip vc)
    {
        videoPlayer.source = VideoSource.VideoClip;
        videoPlayer.clip = vc;
        Play();
    }

    public void SetFullScreen()
    {
        // CameraNearPlane draws the video on the target camera's near plane, the camera chosen in
        // Awake or Start.
        videoPlayer.renderMode = VideoRenderMode.CameraNearPlane;
    }
}
