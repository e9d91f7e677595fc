// Stand-in for the Unity engine's media and scene components (UnityEngine.AudioSource, ParticleSystem, Animation,
// Camera, Renderer, MeshRenderer, SpriteRenderer, Collider, BoxCollider, Rigidbody, Physics, Ray, RaycastHit):
// plain state (isPlaying, time, clip) in virtual time; nothing is drawn, heard or simulated.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        double m_started = -1;      // unscaled time Play began, -1 when stopped
        double m_pausedAt = -1;
        int m_playFrame = -1;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public void Play()
        {
            if (m_pausedAt >= 0 && m_started >= 0) { m_started += Time.s_unscaledTime - m_pausedAt; m_pausedAt = -1; return; }
            m_started = Time.s_unscaledTime; m_pausedAt = -1; m_playFrame = Time.frameCount;
        }
        /// <summary>
        /// Empty here; Unity plays the clip once without stopping the current one.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { m_started = -1; m_pausedAt = -1; }
        public void Pause() { if (isPlaying) m_pausedAt = Time.s_unscaledTime; }

        // Plays for the clip's length (one frame when the length is unknown), or until stopped when looping.
        public bool isPlaying
        {
            get
            {
                if (m_started < 0 || m_pausedAt >= 0 || clip == null) return false;
                if (loop) return true;
                if (Time.frameCount == m_playFrame) return true;
                return Time.s_unscaledTime - m_started < clip.length;
            }
        }
        public float time
        {
            get
            {
                if (m_started < 0 || clip == null) return 0f;
                double t = (m_pausedAt >= 0 ? m_pausedAt : Time.s_unscaledTime) - m_started;
                if (clip.length > 0) t = loop ? t % clip.length : Math.Min(t, clip.length);
                return (float)t;
            }
            set { if (m_started >= 0) m_started = Time.s_unscaledTime - value; }
        }
    }

    public sealed class ParticleSystem : Component
    {
        double m_started;
        bool m_playing = true;      // playOnAwake
        bool m_loop = true;

        public ParticleSystem() { m_started = Time.s_time; }

        public struct MainModule
        {
            readonly ParticleSystem m_ps;
            internal MainModule(ParticleSystem ps) { m_ps = ps; }
            public bool loop { get => m_ps.m_loop; set => m_ps.m_loop = value; }
            public float duration { get => m_ps.m_duration; set => m_ps.m_duration = value; }
            public float simulationSpeed { get => m_ps.m_speed; set => m_ps.m_speed = value; }
            public float startLifetimeMultiplier { get => m_ps.m_lifetime; set => m_ps.m_lifetime = value; }
            /// <summary>
            /// Held in the struct copy, so a value set through main is lost, unlike Unity, which
            /// sets the system's own; every ParticleSystem here plays from construction.
            /// </summary>
            public bool playOnAwake { get; set; }
            public MinMaxGradient startColor { get => m_ps.m_startColor; set => m_ps.m_startColor = value; }
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        internal MinMaxGradient m_startColor = Color.white;

        internal float m_duration = 5f, m_speed = 1f, m_lifetime = 5f;

        public MainModule main => new MainModule(this);
        public bool isPlaying => m_playing && (m_loop || time < m_duration + m_lifetime);
        public float time => m_playing ? (float)((Time.s_time - m_started) * m_speed) : 0f;
        public void Play() { m_playing = true; m_started = Time.s_time; }
        public void Play(bool withChildren) => Play();
        public void Stop() { m_playing = false; }
        public void Stop(bool withChildren) => Stop();
        public void Pause() { m_playing = false; }
        public void Clear() { }
        public bool IsAlive() => isPlaying;
        public bool IsAlive(bool withChildren) => isPlaying;
    }

    public sealed class AnimationState
    {
        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        public void ClearCurves() { }
    }

    // Playing lasts one frame: the clips hold no keys here.
    public sealed class Animation : Behaviour, System.Collections.IEnumerable
    {
        string m_current;
        int m_playFrame = -1;

        public AnimationClip clip { get; set; } = new AnimationClip();   // a prefab's Animation holds its clip
        public WrapMode wrapMode { get; set; }
        public bool isPlaying => m_current != null && Time.frameCount == m_playFrame;
        /// <summary>
        /// Each read gives a new state with only the name, so changes to it are not kept, unlike
        /// Unity, which returns the lasting state or null for an unknown name.
        /// </summary>
        public AnimationState this[string name] => new AnimationState { name = name };
        public bool Play() { m_current = clip != null ? clip.name : ""; m_playFrame = Time.frameCount; return true; }
        public bool Play(string animation) { m_current = animation; m_playFrame = Time.frameCount; return true; }
        public void Stop() { m_current = null; }
        public void Stop(string name) { if (m_current == name) m_current = null; }
        public void Rewind() { }
        public void Rewind(string name) { }
        public void Sample() { }
        public System.Collections.IEnumerator GetEnumerator() { yield break; }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// First active Camera of any tag, unlike Unity, which looks for an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
        public float orthographicSize { get; set; } = 1f;
        public bool orthographic { get; set; } = true;
        public float depth { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        // An orthographic view of orthographicSize half-height around the camera, as NGUI's UI camera uses.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            // Rotation, rect and the orthographic flag are ignored here, unlike Unity; the results
            // agree for an unrotated orthographic camera filling the screen.
            var c = transform.position;
            float scale = Screen.height / (2f * orthographicSize);
            return new Vector3((p.x - c.x) * scale + Screen.width / 2f, (p.y - c.y) * scale + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var c = transform.position;
            float scale = 2f * orthographicSize / Screen.height;
            return new Vector3((s.x - Screen.width / 2f) * scale + c.x, (s.y - Screen.height / 2f) * scale + c.y, s.z + c.z);
        }
        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(s), transform.forward);
    }

    public class Renderer : Component
    {
        Material m_material;
        public bool enabled { get; set; } = true;
        public Material material { get => m_material ??= new Material((Shader)null); set => m_material = value; }
        /// <summary>
        /// At most one material is kept, unlike Unity, which keeps one per submesh.
        /// </summary>
        public Material[] materials { get => new[] { material }; set { if (value != null && value.Length > 0) m_material = value[0]; } }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
        /// <summary>
        /// Force and torque do nothing here, so velocity changes only when set, unlike Unity's
        /// physics step.
        /// </summary>
        public void AddForce(Vector3 force) { }
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddRelativeTorque(Vector3 torque) { }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    // No physics: rays hit nothing, but in the frame of a tap (Input) one hits the tapped object's collider.
    public static class Physics
    {
        public static bool Raycast(Ray ray) { return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
        /// <summary>
        /// Origin, direction and maxDistance are ignored: in a tap's frame it returns the tapped
        /// object's first enabled collider, point at its position, distance 0, unlike Unity, which
        /// casts the ray.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var go = Input.s_pressed;
            var col = Input.Down && go != null && go.activeInHierarchy ? Array.Find(go.GetComponents<Collider>(), c => c.enabled) : null;
            if (col == null) return false;
            hitInfo = new RaycastHit { collider = col, point = go.transform.position };
            return true;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => new RaycastHit[0];
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }

    // A mixer keeps its exposed parameters; every group name asked for exists.
    public class AudioMixer : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> m_params = new System.Collections.Generic.Dictionary<string, float>();
        readonly System.Collections.Generic.Dictionary<string, AudioMixerGroup> m_groups = new System.Collections.Generic.Dictionary<string, AudioMixerGroup>();
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            subPath ??= "";
            if (!m_groups.TryGetValue(subPath, out var g)) m_groups[subPath] = g = new AudioMixerGroup { name = subPath, audioMixer = this };
            return new[] { g };
        }
        public bool SetFloat(string name, float value) { m_params[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_params.TryGetValue(name, out value);
    }
}
