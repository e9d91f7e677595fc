// Stand-in for the Unity engine (UnityEngine.Video): a VideoPlayer with no picture. Prepare completes on the next
// frame; a clip plays for its length (the next frame when unknown), then loopPointReached fires.
using System;
using UnityEngine.Headless;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }
    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2, APIOnly = 3 }
    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }

    public sealed class VideoClip : Object
    {
        public double length { get; set; }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event EventHandler started;

        int m_playToken;

        public VideoSource source { get; set; }
        public string url { get; set; }
        public VideoClip clip { get; set; }
        public Camera targetCamera { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Playback never advances time in this stub, unlike Unity, where it follows the playback
        /// position.
        /// </summary>
        public double time { get; set; }

        /// <summary>
        /// Both audio methods are empty in this stub and change nothing, unlike Unity, where they
        /// turn audio tracks on or off and route them to an AudioSource.
        /// </summary>
        public void EnableAudioTrack(ushort trackIndex, bool enabled) { }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }

        public void Prepare()
        {
            if (isPrepared) return;
            Loop.NextFrame(() =>
            {
                if (m_destroyed || isPrepared) return;
                isPrepared = true;
                prepareCompleted?.Invoke(this);
            });
        }

        public void Play()
        {
            isPrepared = true;
            isPlaying = true;
            int token = ++m_playToken;
            started?.Invoke(this);
            double length = source == VideoSource.VideoClip && clip != null ? clip.length : 0;
            double end = Time.s_unscaledTime + length;
            void Check()
            {
                if (m_destroyed || token != m_playToken || !isPlaying) return;
                if (Time.s_unscaledTime + 1e-6 < end) { Loop.NextFrame(Check); return; }
                if (!isLooping) isPlaying = false;
                loopPointReached?.Invoke(this);
                if (isLooping) { end = Time.s_unscaledTime + Math.Max(length, Time.FrameLength); Loop.NextFrame(Check); }
            }
            Loop.NextFrame(Check);
        }

        public void Pause() { isPlaying = false; m_playToken++; }
        public void Stop() { isPlaying = false; isPrepared = false; m_playToken++; time = 0; }
    }
}
