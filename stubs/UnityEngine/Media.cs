// Stand-in for Unity's audio, particles, 2D physics and asset types, not the real engine: state only, advanced by EngineHost.Tick.
using System;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine
{
    public enum AudioSourceCurveType { CustomRolloff, SpatialBlend, ReverbZoneMix, Spread }
    public enum AudioRolloffMode { Logarithmic, Custom }
    public enum AudioVelocityUpdateMode { Auto }

    /// <summary>A sound placeholder: only its length matters (JSON: {"$type":"UnityEngine.AudioClip","name":"..","length":1.5}).</summary>
    public class AudioClip : Object
    {
        [SerializeField] private float m_Length = 1f;
        [SerializeField] private int m_Frequency = 44100;
        public float length { get { return m_Length; } }
        public int frequency { get { return m_Frequency; } }
    }

    /// <summary>Plays silently: isPlaying for the clip's length (scaled by pitch), time and timeSamples advance with Tick.</summary>
    public sealed class AudioSource : Behaviour
    {
        private float playTime, delay;
        private bool playing, paused;

        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_PlayOnAwake = true;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float spread { get; set; }
        public float reverbZoneMix { get; set; } = 1f;
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        public bool isPlaying { get { return playing && !paused && isActiveAndEnabled; } }
        public float time { get { return playTime; } set { playTime = Math.Max(0f, value); } }
        public int timeSamples
        {
            get { return clip != null ? (int)(playTime * clip.frequency) : 0; }
            set { playTime = clip != null ? value / (float)clip.frequency : 0f; }
        }

        /// <summary>Restarts a playing source from the beginning, resumes a paused one, and starts a stopped one at its time.</summary>
        public void Play()
        {
            if (playing && !paused) playTime = 0f;
            paused = false;
            playing = clip != null;
            delay = 0f;
        }
        public void PlayDelayed(float seconds) { Play(); delay = seconds; }
        /// <summary>
        /// Nothing is played or tracked here, and the clip and volumeScale are ignored; Unity plays
        /// the clip once through this source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }
        public void Stop() { playing = paused = false; playTime = 0f; }
        public void Pause() { if (playing) paused = true; }

        /// <summary>Nothing is heard here, so the curve is not kept.</summary>
        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve) { }

        internal override void EngineUpdate(float dt)
        {
            if (!playing || paused || clip == null) return;
            if (delay > 0f) { delay -= dt; return; }
            // Math.Abs makes a negative pitch move time forward just as a positive one does,
            // whereas Unity plays the clip backwards.
            playTime += dt * Math.Abs(pitch);
            if (playTime < clip.length) return;
            if (loop && clip.length > 0f) playTime %= clip.length;
            else Stop();
        }
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>Writes through to its system, as Unity's module structs do.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
        }

        private bool emissionEnabled = true;
        private bool playing, paused;
        private float playTime;
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Looping = true;

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public bool isPlaying { get { return playing && !paused; } }
        public int particleCount { get; private set; }
        public float time { get { return playTime; } set { playTime = value; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { ForEach(withChildren, p => { if (!p.playing) p.playTime = 0f; p.playing = true; p.paused = false; }); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { ForEach(withChildren, p => { p.playing = p.paused = false; p.playTime = 0f; }); }
        public void Pause(bool withChildren = true) { ForEach(withChildren, p => p.paused = p.playing); }
        public void Clear(bool withChildren = true) { ForEach(withChildren, p => p.particleCount = 0); }
        /// <summary>
        /// Emitted particles never age or die here, so particleCount only grows until Clear sets it
        /// to zero, unlike Unity, where particles expire after their lifetime.
        /// </summary>
        public void Emit(int count) { particleCount += count; }

        private void ForEach(bool withChildren, Action<ParticleSystem> act)
        {
            if (!withChildren) { act(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
        }

        /// <summary>A system that does not loop stops once its duration has passed (JSON: "duration", "looping", as main.duration and main.loop).</summary>
        internal override void EngineUpdate(float dt) { if (isPlaying) playTime += dt; if (isPlaying && !m_Looping && playTime >= m_Duration) playing = false; }
    }

    /// <summary>Angular motion only: rotation (degrees, unbounded) integrates angularVelocity each fixed step; drag slows dynamic bodies.</summary>
    public sealed class Rigidbody2D : Component
    {
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private float m_AngularDrag = 0.05f;
        private float angle;

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public float angularVelocity { get; set; }
        /// <summary>
        /// Read-only in this stub, unlike Unity, where angularDrag can also be set.
        /// </summary>
        public float angularDrag { get { return m_AngularDrag; } }

        public float rotation
        {
            get
            {
                float z = transform.eulerAngles.z;
                if (Math.Abs(Mathf.Repeat(angle, 360f) - z) > 0.01f && Math.Abs(Mathf.Repeat(angle, 360f) - z) < 359.99f) angle = z;
                return angle;
            }
            set
            {
                angle = value;
                Vector3 e = transform.eulerAngles;
                transform.rotation = Quaternion.Euler(e.x, e.y, value);
            }
        }

        public void MoveRotation(float angleDegrees) { rotation = angleDegrees; }

        internal override void EngineFixedUpdate(float dt)
        {
            if (angularVelocity == 0f) return;
            rotation = rotation + angularVelocity * dt;
            if (!isKinematic) angularVelocity *= 1f / (1f + dt * angularDrag);
        }
    }

    public class Texture : Object
    {
        [SerializeField] private int m_Width = 64;
        [SerializeField] private int m_Height = 64;
        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public class Texture2D : Texture { }

    /// <summary>An art placeholder: name and an optional texture (JSON: {"$type":"UnityEngine.Sprite","name":"..","texture":{"width":..,"height":..}}).</summary>
    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        public Texture2D texture { get { return m_Texture ?? (m_Texture = new Texture2D { name = name }); } }
    }

    public sealed class Font : Object { }

    public sealed class AssetBundle : Object
    {
        /// <summary>
        /// Does nothing here; Unity releases the bundle and, when unloadAllLoadedObjects is true,
        /// also destroys the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
