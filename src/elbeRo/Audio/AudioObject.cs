/*
 * Holds the authored settings of one sound as an asset whose fields are only read through getters,
 * so values change in the inspector and not at runtime. Most members hand a stored value straight
 * back. GetCustomCurve is the one computed member: it returns an authored curve when that curve
 * has keys and otherwise builds a substitute from the matching plain value, with HasKeys deciding
 * which case applies.
 */
using UnityEngine;
using UnityEngine.Audio;
using elbeRo.General;

namespace elbeRo.Audio
{
	/// <summary>
	/// Asset describing one playable sound: its category, its clips, how they are picked and
	/// looped, and the AudioSource settings copied onto the playing component.
	/// </summary>
	public class AudioObject : ScriptableObject
	{
		[SerializeField]
		private string category = AudioManager.sfxCategoryId;
		[SerializeField, Tooltip("< 1: Unlimited playback allowed")]
		private int maxSimultaneousPlaybacks;
		[SerializeField, Range(0, 1)]
		private float volume = 1f;
		[SerializeField]
		private LoopType loop;
		[SerializeField]
		private PickType pickClipType;
		/// <summary>
		/// Starts as an empty array rather than null, so Clips on a newly created asset has length
		/// zero.
		/// </summary>
		[SerializeField]
		private AudioObjectClip[] clips = new AudioObjectClip[0];
		[SerializeField]
		private float delay;
		[SerializeField]
		private MinMaxFloat randomStartSample;

		/// <summary>
		/// These distance and mixing defaults equal those of a new Unity AudioSource: distance 1 to
		/// 500, logarithmic rolloff, priority 128, Doppler 1, reverb zone mix 1 and spatial blend
		/// 0.
		/// </summary>
		[SerializeField]
		private float minDistance = 1f;
		[SerializeField]
		private float maxDistance = 500f;
		[SerializeField]
		private AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		[SerializeField]
		private int priority = 128;
		[SerializeField]
		private bool bypassEffects;
		[SerializeField]
		private bool bypassListenerEffects;
		[SerializeField]
		private bool bypassReverbZones;
		[SerializeField]
		private float dopplerLevel = 1f;
		[SerializeField]
		private bool ignoreListenerPause;
		[SerializeField]
		private bool ignoreListenerVolume;
		[SerializeField]
		private float spread;
		[SerializeField]
		private AudioVelocityUpdateMode velocityUpdateMode = AudioVelocityUpdateMode.Auto;
		/// <summary>
		/// 0 plays fully 2D and 1 fully 3D; the default 0 leaves the sound unaffected by distance.
		/// </summary>
		[SerializeField, Range(0, 1)]
		private float spatialBlend;
		[SerializeField]
		private float reverbZoneMix = 1f;
		/// <summary>
		/// When left empty, an AudioSource sends its output straight to the listener instead of
		/// through a mixer group.
		/// </summary>
		[SerializeField]
		private AudioMixerGroup outputAudioMixerGroup;

		/// <summary>
		/// These four curves are optional; GetCustomCurve treats a null or keyless one as not
		/// authored.
		/// </summary>
		[SerializeField]
		private AnimationCurve customRolloffCurve;
		[SerializeField]
		private AnimationCurve reverbZoneMixCurve;
		[SerializeField]
		private AnimationCurve spatialBlendCurve;
		[SerializeField]
		private AnimationCurve spreadCurve;

		/// <summary>
		/// The asset name is the id that AudioManager.Play(string) looks up.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		public string Category
		{
			get { return category; }
		}

		public int MaxSimultaneousPlaybacks
		{
			get { return maxSimultaneousPlaybacks; }
		}

		public float Volume
		{
			get { return volume; }
		}

		public LoopType Loop
		{
			get { return loop; }
		}

		public PickType PickClipType
		{
			get { return pickClipType; }
		}

		public AudioObjectClip[] Clips
		{
			get { return clips; }
		}

		public float Delay
		{
			get { return delay; }
		}

		public MinMaxFloat RandomStartSample
		{
			get { return randomStartSample; }
		}

		public float MinDistance
		{
			get { return minDistance; }
		}

		public float MaxDistance
		{
			get { return maxDistance; }
		}

		public AudioRolloffMode RolloffMode
		{
			get { return rolloffMode; }
		}

		public int Priority
		{
			get { return priority; }
		}

		public bool BypassEffects
		{
			get { return bypassEffects; }
		}

		public bool BypassListenerEffects
		{
			get { return bypassListenerEffects; }
		}

		public bool BypassReverbZones
		{
			get { return bypassReverbZones; }
		}

		public float DopplerLevel
		{
			get { return dopplerLevel; }
		}

		public bool IgnoreListenerPause
		{
			get { return ignoreListenerPause; }
		}

		public bool IgnoreListenerVolume
		{
			get { return ignoreListenerVolume; }
		}

		public float Spread
		{
			get { return spread; }
		}

		public AudioVelocityUpdateMode VelocityUpdateMode
		{
			get { return velocityUpdateMode; }
		}

		public float SpatialBlend
		{
			get { return spatialBlend; }
		}

		public float ReverbZoneMix
		{
			get { return reverbZoneMix; }
		}

		public AudioMixerGroup OutputAudioMixerGroup
		{
			get { return outputAudioMixerGroup; }
		}

		/// <summary>
		/// Returns the authored curve of the given type. Without one, the spatial blend, spread
		/// and reverb zone mix curves are constant at the object's plain value (as an AudioSource
		/// reports them), and the custom rolloff falls off linearly from 1 to 0.
		/// </summary>
		public AnimationCurve GetCustomCurve(AudioSourceCurveType type)
		{
			switch (type)
			{
				case AudioSourceCurveType.CustomRolloff:
					// The fallback is a new curve on each call, so callers never share it or
					// change the asset's data. It evaluates to 0.5 at time 0.5.
					return HasKeys(customRolloffCurve) ? customRolloffCurve : new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
				case AudioSourceCurveType.SpatialBlend:
					// A curve with one key gives that key's value at every time, so a spatial
					// blend of 0.3 yields 0.3 at any distance.
					return HasKeys(spatialBlendCurve) ? spatialBlendCurve : new AnimationCurve(new Keyframe(0f, spatialBlend));
				case AudioSourceCurveType.ReverbZoneMix:
					return HasKeys(reverbZoneMixCurve) ? reverbZoneMixCurve : new AnimationCurve(new Keyframe(0f, reverbZoneMix));
				case AudioSourceCurveType.Spread:
					return HasKeys(spreadCurve) ? spreadCurve : new AnimationCurve(new Keyframe(0f, spread));
			}

			// Reached only for a value outside the four named curve types, such as an integer cast
			// to the enum.
			return null;
		}

		/// <summary>
		/// An AnimationCurve field that was serialized but never edited has zero keys rather than
		/// being null, so both checks are needed.
		/// </summary>
		private static bool HasKeys(AnimationCurve curve)
		{
			return curve != null && curve.length > 0;
		}
	}
}
