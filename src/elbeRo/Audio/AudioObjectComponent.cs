/*
 * Plays one AudioObject through a single AudioSource, added in Awake if the GameObject has none.
 * Play copies the object's settings onto the source, chooses a playback routine by loop type and
 * runs it in a coroutine whose completion clears the handle and calls the caller's callback. The
 * routines PlaySequence and PlayRandom drive PlayClip, which sets CurrentAudioClip, pitch, pan,
 * start time and volume for each clip and then waits until the source stops. Volume is recomputed
 * from object, clip, category and global volume whenever the manager reports a change to this
 * component's category. Stop, Pause, application pause and pool return each reset parts of this
 * shared state.
 */
using System;
using System.Collections;
using System.Linq;
using elbeRo.General;
using UnityEngine;
using UnityEngine.Audio;
using Coroutine = elbeRo.General.Coroutine;

namespace elbeRo.Audio
{
	[AddComponentMenu("elbeRo/Audio/Audio: AudioObjectComponent")]
	public class AudioObjectComponent : CachedMonoBehaviour, IPausable
	{
		public AudioObjectClip CurrentAudioClip { get; private set; }
		public AudioObject CurrentAudioObject { get; private set; }
		public bool IsPaused { get; private set; }

		private AudioSource cachedAudio;
		private Coroutine playbackCoroutine;
		private AudioObjectCategory cachedCategory;
		/// <summary>
		/// Playback position and playing state captured when the application pauses and restored
		/// when it resumes.
		/// </summary>
		private int prePauseTimeSamples;
		private bool prePausePlaying;

		public float FinalVolume
		{
			// Product of object, clip, category and global volume; e.g. 0.8 * 0.5 * 1 (no
			// category) * 1 = 0.4. Returns 1 while no object or clip is set.
			get
			{
				if (CurrentAudioObject && CurrentAudioClip != null)
				{
					return CurrentAudioObject.Volume * CurrentAudioClip.volume * (cachedCategory == null ? 1f : cachedCategory.FinalVolume) * AudioManager.Volume;
				}

				return 1f;
			}
		}

		/// <summary>
		/// Offset drawn per clip from the clip's randomVolume range and added to FinalVolume in
		/// UpdateVolume.
		/// </summary>
		private float currentRandomVolume = 1f;
		/// <summary>
		/// Set by ModifyVolume; reset to 1 by each Play and by pool return.
		/// </summary>
		private float currentVolumeMultiplier = 1f;

		public Transform Parent { get; set; }

		/// <summary>
		/// True from Play until Stop or pool return; it keeps Stop from running twice.
		/// </summary>
		public bool IsRunning { get; private set; }

		public event Action<AudioObjectComponent> OnRecycled;
		public event Action<AudioObjectComponent> OnDestroyed;
		public event Action<AudioObjectComponent> OnStopped;

		protected override void Awake()
		{
			base.Awake();

			cachedAudio = GetComponent<AudioSource>();

			if (!cachedAudio)
			{
				cachedAudio = cachedGameObject.AddComponent<AudioSource>();
			}

			// Removed in OnDestroy, except during application shutdown, when neither the handlers
			// are removed nor OnDestroyed is raised.
			AudioManager.OnMuted += OnMuted;
			AudioManager.OnVolumeChanged += OnVolumeChanged;
		}

		private void OnDestroy()
		{
			if (!IsApplicationShuttingDown)
			{
				if (OnDestroyed != null)
				{
					OnDestroyed(this);
				}

				AudioManager.OnMuted -= OnMuted;
				AudioManager.OnVolumeChanged -= OnVolumeChanged;
			}
		}

		private void OnApplicationPause(bool pause)
		{
			if (cachedAudio)
			{
				if (pause)
				{
					// IsPlaying is false while the coroutine is paused, so a component already
					// paused through Pause is not resumed when the application returns.
					prePausePlaying = IsPlaying;

					if (prePausePlaying)
					{
						prePauseTimeSamples = cachedAudio.timeSamples;
						// The source is stopped, not only paused, so the sample position saved
						// above must be written back before Continue plays again.
						cachedAudio.Stop();
						Pause();
					}
				}
				else if (prePausePlaying)
				{
					cachedAudio.timeSamples = prePauseTimeSamples;
					Continue();
				}
			}
		}

		private void Update()
		{
			// Follows Parent's position and rotation every frame while one is set; pool return
			// clears it.
			if (Parent)
			{
				cachedTransform.position = Parent.position;
				cachedTransform.rotation = Parent.rotation;
			}
		}

		private void OnMuted(AudioObjectCategory category)
		{
			// Only a component playing an object of the reported category reacts, and it re-reads
			// the mute flag from that category.
			if (CurrentAudioObject && category == cachedCategory && cachedAudio)
			{
				cachedAudio.mute = category.IsMuted;
			}
		}

		private void OnVolumeChanged(AudioObjectCategory category)
		{
			if (CurrentAudioObject && category == cachedCategory)
			{
				UpdateVolume();
			}
		}

		public bool IsPlaying
		{
			get
			{
				// Pause keeps the handle, so this turns false without it being cleared;
				// completion, Stop and pool return set the handle to null.
				return playbackCoroutine != null && !playbackCoroutine.IsPaused;
			}
		}

		#region Playback properties

		/// <summary>
		/// These pass straight through to the AudioSource; Play overwrites them with the
		/// AudioObject's values, so setting them before Play has no lasting effect.
		/// </summary>
		public float MinDistance
		{
			get
			{
				return cachedAudio.minDistance;
			}
			set
			{
				cachedAudio.minDistance = value;
			}
		}

		public float MaxDistance
		{
			get
			{
				return cachedAudio.maxDistance;
			}
			set
			{
				cachedAudio.maxDistance = value;
			}
		}

		public AudioRolloffMode RolloffMode
		{
			get
			{
				return cachedAudio.rolloffMode;
			}
			set
			{
				cachedAudio.rolloffMode = value;
			}
		}

		public int Priority
		{
			get
			{
				return cachedAudio.priority;
			}
			set
			{
				cachedAudio.priority = value;
			}
		}

		public bool BypassEffects
		{
			get
			{
				return cachedAudio.bypassEffects;
			}
			set
			{
				cachedAudio.bypassEffects = value;
			}
		}

		public bool BypassListenerEffects
		{
			get
			{
				return cachedAudio.bypassListenerEffects;
			}
			set
			{
				cachedAudio.bypassListenerEffects = value;
			}
		}

		public bool BypassReverbZones
		{
			get
			{
				return cachedAudio.bypassReverbZones;
			}
			set
			{
				cachedAudio.bypassReverbZones = value;
			}
		}

		public float DopplerLevel
		{
			get
			{
				return cachedAudio.dopplerLevel;
			}
			set
			{
				cachedAudio.dopplerLevel = value;
			}
		}

		public bool IgnoreListenerPause
		{
			get
			{
				return cachedAudio.ignoreListenerPause;
			}
			set
			{
				cachedAudio.ignoreListenerPause = value;
			}
		}

		public bool IgnoreListenerVolume
		{
			get
			{
				return cachedAudio.ignoreListenerVolume;
			}
			set
			{
				cachedAudio.ignoreListenerVolume = value;
			}
		}

		public float Spread
		{
			get
			{
				return cachedAudio.spread;
			}
			set
			{
				cachedAudio.spread = value;
			}
		}

		public AudioVelocityUpdateMode VelocityUpdateMode
		{
			get
			{
				return cachedAudio.velocityUpdateMode;
			}
			set
			{
				cachedAudio.velocityUpdateMode = value;
			}
		}

		public float Pitch
		{
			get
			{
				return cachedAudio.pitch;
			}
			set
			{
				cachedAudio.pitch = value;
			}
		}

		public AudioMixerGroup OutputAudioMixerGroup
		{
			get
			{
				return cachedAudio.outputAudioMixerGroup;
			}
			set
			{
				cachedAudio.outputAudioMixerGroup = value;
			}
		}
		#endregion

		/// <summary>
		/// Next clip index for PickType.Sequence; it persists across Play calls and wraps at the
		/// clip count.
		/// </summary>
		private int lastSequenceIndex = 0;
		public void Play(AudioObject audioObject, Action<AudioObjectComponent> onCompleted)
		{
			// Any previous playback is killed first, cleared before the kill so its completion
			// callback does not fire while this component plays the new object.
			if (playbackCoroutine != null)
			{
				Coroutine previousCoroutine = playbackCoroutine;
				playbackCoroutine = null;
				previousCoroutine.KillCoroutine();
			}

			CurrentAudioObject = audioObject;
			currentVolumeMultiplier = 1f;
			// The lookup may return null; FinalVolume and the mute line below then treat the
			// category as volume 1 and not muted.
			cachedCategory = AudioManager.Instance.GetCategory(CurrentAudioObject.Category);

			cachedAudio.enabled = true;
			// PlayClip sets loop again for every clip it starts.
			cachedAudio.loop = CurrentAudioObject.Loop == LoopType.Clip;
			cachedAudio.mute = cachedCategory != null && cachedCategory.IsMuted;
			cachedAudio.minDistance = CurrentAudioObject.MinDistance;
			cachedAudio.maxDistance = CurrentAudioObject.MaxDistance;
			cachedAudio.rolloffMode = CurrentAudioObject.RolloffMode;
			cachedAudio.priority = CurrentAudioObject.Priority;
			cachedAudio.bypassEffects = CurrentAudioObject.BypassEffects;
			cachedAudio.bypassListenerEffects = CurrentAudioObject.BypassListenerEffects;
			cachedAudio.bypassReverbZones = CurrentAudioObject.BypassReverbZones;
			cachedAudio.dopplerLevel = CurrentAudioObject.DopplerLevel;
			cachedAudio.ignoreListenerPause = CurrentAudioObject.IgnoreListenerPause;
			cachedAudio.ignoreListenerVolume = CurrentAudioObject.IgnoreListenerVolume;
			cachedAudio.spread = CurrentAudioObject.Spread;
			cachedAudio.velocityUpdateMode = CurrentAudioObject.VelocityUpdateMode;
			cachedAudio.spatialBlend = CurrentAudioObject.SpatialBlend;
			cachedAudio.reverbZoneMix = CurrentAudioObject.ReverbZoneMix;
			cachedAudio.outputAudioMixerGroup = CurrentAudioObject.OutputAudioMixerGroup;

			// The rolloff curve is copied only in Custom mode; the other three curves are copied
			// on every Play.
			if (RolloffMode == AudioRolloffMode.Custom)
			{
				cachedAudio.SetCustomCurve(AudioSourceCurveType.CustomRolloff, CurrentAudioObject.GetCustomCurve(AudioSourceCurveType.CustomRolloff));
			}

			cachedAudio.SetCustomCurve(AudioSourceCurveType.ReverbZoneMix, CurrentAudioObject.GetCustomCurve(AudioSourceCurveType.ReverbZoneMix));
			cachedAudio.SetCustomCurve(AudioSourceCurveType.SpatialBlend, CurrentAudioObject.GetCustomCurve(AudioSourceCurveType.SpatialBlend));
			cachedAudio.SetCustomCurve(AudioSourceCurveType.Spread, CurrentAudioObject.GetCustomCurve(AudioSourceCurveType.Spread));

			IsRunning = true;

			// None plays one picked clip with a fade-in and ends when it stops. Clip with picking
			// disabled loops the first clip on the source, so the routine runs until stopped;
			// otherwise PlayRandom picks a new clip each time. The sequence types map to
			// PlaySequence flags.
			switch (CurrentAudioObject.Loop)
			{
				case LoopType.None:
					var clip = GetRandomClip(audioObject);
					playbackCoroutine = Coroutine.Create(PlayClip(clip, false, true));
					break;
				case LoopType.Clip:
					if (CurrentAudioObject.PickClipType == PickType.Disabled)
						playbackCoroutine = Coroutine.Create(PlayClip(audioObject.Clips.FirstOrDefault(), true, true));
                    else
						playbackCoroutine = Coroutine.Create(PlayRandom());
					break;
				case LoopType.SequenceRandomOrder:
					playbackCoroutine = Coroutine.Create(PlaySequence(audioObject, false, true));
					break;
				case LoopType.Sequence:
					playbackCoroutine = Coroutine.Create(PlaySequence(audioObject, false, false));
					break;
				case LoopType.SequenceLoopLast:
					playbackCoroutine = Coroutine.Create(PlaySequence(audioObject, true, false));
					break;
				case LoopType.SequenceOnce:
					playbackCoroutine = Coroutine.Create(PlaySequence(audioObject, false, false, false));
					break;
			}

			// Stays null only when the loop type matched no case above; then no handler is
			// attached and onCompleted is not called.
			if (playbackCoroutine != null)
			{
				// Runs whether the coroutine finished or was killed, and clears the handle so
				// IsPlaying reports false; not for a restart, which cleared the handle already.
				playbackCoroutine.OnJobComplete += (wasKilled) =>
				{
					if (playbackCoroutine == null)
					{
						return;
					}

					playbackCoroutine = null;
					
					if (onCompleted != null)
					{
						onCompleted(this);
					}
				};

				playbackCoroutine.Start();
			}
		}

		public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve)
		{
			cachedAudio.SetCustomCurve(type, curve);
		}

		private AudioObjectClip GetRandomClip(AudioObject audioObject)
		{
			// Random walks cumulative probabilities against r: probabilities 0.2, 0.5, 0.3 with r
			// 0.6 give sums 0.2, then 0.7, so the second clip. If r is at or above the total, or
			// the pick type reaches break, a uniform pick at the end is used. Sequence with count
			// 3 yields 0, 1, 2, 0.
			int count = audioObject.Clips.Length;

			switch (audioObject.PickClipType)
			{
				case PickType.Disabled:
					return audioObject.Clips.FirstOrDefault();
				case PickType.Random:
					float r = UnityEngine.Random.value;
					float p = 0f;

					for (int i = 0; i < count; i++)
					{
						p += audioObject.Clips[i].probability;

						if (r < p)
						{
							return audioObject.Clips[i];
						}
					}
					break;
				case PickType.Sequence:
					if (count > 0)
					{
						var clip = audioObject.Clips[lastSequenceIndex % count];
						lastSequenceIndex++;
						lastSequenceIndex %= count;

						return clip;
					}
					break;
				case PickType.RandomNotTwice:
				case PickType.LoopStartingWithFirst:
					Debug.LogWarning("The audio clip pick type is not implemented yet: " + audioObject.PickClipType);
					break;
			}

			return audioObject.Clips[UnityEngine.Random.Range(0, audioObject.Clips.Length)];
		}

		/// <summary>
		/// Weights are divided by the total only when it exceeds 1: weights 2 and 2 give cumulative
		/// 0.5 and 1.0, so r 0.7 returns 1. Weights 0.2 and 0.3 stay as they are, so any r of 0.5
		/// or more returns 0.
		/// </summary>
		private int GetRandomClipIndex(AudioObject audioObject)
		{
			int count = audioObject.Clips.Length;

			float r = UnityEngine.Random.value;
			float p = 0f;
			float totalWeight = 0f;
			for (int i = 0; i < count; i++)
			{
				totalWeight += audioObject.Clips[i].probability;
			}

			for (int i = 0; i < count; i++)
			{
				p += (audioObject.Clips[i].probability / Mathf.Max(totalWeight, 1f));

				if (r < p)
				{
					return i;
				}
			}

			return 0;
		}

		/// <summary>
		/// Starts at 0, or at a weighted index when the pick type is Random; only clip index 0
		/// fades in. With three clips, Sequence plays 0, 1, 2, 0 and on; SequenceOnce plays 0, 1, 2
		/// and ends when the index reaches 3; SequenceLoopLast plays 0 and 1, breaks at index 2,
		/// then loops clip 2 until stopped.
		/// </summary>
		private IEnumerator PlaySequence(AudioObject audioObject, bool loopLast = false, bool random = false, bool loopSequence = true)
		{
			var clips = audioObject.Clips;
			int len = clips.Length;

			if (clips.Length > 0)
			{
				int clipIndex = audioObject.PickClipType == PickType.Random ? GetRandomClipIndex(audioObject) : 0;

				for (;;)
                {
                    var clipPlayback = PlayClip(clips[clipIndex], false, clipIndex == 0);

                    // The inner routine is stepped by hand one frame at a time, so pausing or
                    // killing the outer coroutine also halts the clip wait.
                    while (clipPlayback.MoveNext())
					    yield return null;

					// Random order adds a step from 0 to len - 1 before wrapping, so the same clip
					// can repeat.
					clipIndex += random ? UnityEngine.Random.Range(0, clips.Length) : 1;

					if (loopLast && clipIndex >= len - 1)
					{
						break;
					}

					if (!loopSequence && clipIndex >= len)
						break;

					clipIndex %= len;
				}

				if (loopLast)
				{
					var clipPlayback = PlayClip(clips[len - 1], true, clipIndex == 0);

					while (clipPlayback.MoveNext())
						yield return null;
				}
			}
		}

		private IEnumerator PlayRandom()
		{
			// Never ends by itself; only the first clip fades in, and it runs until the coroutine
			// is killed.
			for (int i = 0; ; i++)
			{
				var clip = GetRandomClip(CurrentAudioObject);
				var clipPlayback = PlayClip(clip, false, i == 0);

				while (clipPlayback.MoveNext())
					yield return null;
			}
		}

		private float GetDelay(AudioObjectClip clip)
		{
			// Sums clip delay, object delay and a random offset, e.g. 0.1 + 0.2 + 0.05 = 0.35
			// seconds.
			return clip.delay + (CurrentAudioObject ? CurrentAudioObject.Delay : 0f) + clip.randomDelay.RandomRange();
		}

		private float GetPitch(AudioObjectClip clip)
		{
			return clip.pitch + clip.randomPitch.RandomRange();
		}

		private IEnumerator PlayClip(AudioObjectClip clip, bool loop = false, bool fadeIn = true)
		{
			// Set first so FinalVolume, used by UpdateVolume below, reads this clip's volume.
			CurrentAudioClip = clip;
			cachedAudio.clip = CurrentAudioClip.clip;
			cachedAudio.time = CurrentAudioObject.RandomStartSample.RandomRange();
			cachedAudio.pitch = GetPitch(CurrentAudioClip);
			cachedAudio.panStereo = CurrentAudioClip.pan;
			cachedAudio.loop = loop;
			currentRandomVolume = CurrentAudioClip.randomVolume.RandomRange();
			UpdateVolume();

			float delay = GetDelay(clip);

			if (delay > 0f)
			{
				cachedAudio.PlayDelayed(delay);
			}
			else
			{
				cachedAudio.Play();
			}

			if (fadeIn)
			{
				// The fade gets the same delay, so the volume rises once the delayed sound starts.
				FadeIn(delay);
			}

			// A looping source stays playing, so for looped clips this waits until something else
			// stops the source.
			while (cachedAudio.isPlaying)
				yield return null;
		}

		public void FadeIn(float delay = 0f)
		{
			// Kills any running tween on the source, drops the volume to 0 and tweens it back to
			// the value UpdateVolume set, over fadeIn capped at clip length: fadeIn 2 on a 1.5 s
			// clip gives 1.5 s.
			if (CurrentAudioClip != null && CurrentAudioClip.fadeIn > 0f)
			{
				Go.killAllTweensWithTarget(cachedAudio);
				float volume = cachedAudio.volume;
				cachedAudio.volume = 0f;
				Go.to(cachedAudio, Mathf.Min(cachedAudio.clip.length, CurrentAudioClip.fadeIn), new GoTweenConfig().floatProp("volume", volume).setDelay(delay));
			}
		}

		public void FadeOut(Action onCompleted = null)
		{
			// With no fadeOut time the callback runs at once, within this call.
			if (CurrentAudioClip != null && CurrentAudioClip.fadeOut > 0f)
			{
				Go.killAllTweensWithTarget(cachedAudio);
				Go.to(cachedAudio, Mathf.Min(cachedAudio.clip.length, CurrentAudioClip.fadeOut), new GoTweenConfig().floatProp("volume", 0f).onComplete((t) =>
				{
					if (onCompleted != null)
					{
						onCompleted();
					}
				}));
			}
			else if (onCompleted != null)
			{
				onCompleted();
			}
		}

		public void UpdateVolume()
		{
			if (cachedAudio)
			{
				// The random offset is added, the multiplier applied after: FinalVolume 0.4,
				// offset 0.1, multiplier 0.5 give 0.25, then clamped to 0..1.
				cachedAudio.volume = Mathf.Clamp01((FinalVolume + currentRandomVolume) * currentVolumeMultiplier);
			}
		}

		public void ModifyVolume(float multiplier)
		{
			currentVolumeMultiplier = multiplier;
			UpdateVolume();
		}

        #region Manual playback control

        public bool Stop(bool immediately = false, Action onCompleted = null)
        {
			// IsRunning is cleared even when shutdown makes this return false. OnStopped fires
			// before any fade-out, and the coroutine keeps running until the fade completes.
			if (!IsRunning)
				return false;

			IsRunning = false;

			if (IsApplicationShuttingDown)
			{
				return false;
			}

			if (OnStopped != null)
			{
				OnStopped(this);
			}

            if (immediately)
            {
                StopInternal();

                if (onCompleted != null)
                    onCompleted();
            }
            else
            {
                FadeOut(() =>
                {
                    StopInternal();

                    if (onCompleted != null)
                        onCompleted();
                });
            }

			return true;
        }

        private void StopInternal()
        {
            // The source is stopped before the coroutine is killed and its handle cleared.
            cachedAudio.Stop();

            if (playbackCoroutine != null)
            {
                playbackCoroutine.KillCoroutine();
                playbackCoroutine = null;
            }
        }

        public bool Pause()
        {
            // Pauses both the coroutine and the source; returns false if already paused.
            if (!IsPaused)
            {
                if (playbackCoroutine != null)
                {
                    playbackCoroutine.Pause();
                }

                cachedAudio.Pause();

                IsPaused = true;

                return true;
            }
			return false;
        }

        public bool Continue()
        {
            // Resumes both; returns false unless paused.
            if (IsPaused)
            {
                if (playbackCoroutine != null)
                {
                    playbackCoroutine.Continue();
                }

                cachedAudio.Play();

                IsPaused = false;

                return true;
            }

			return false;
        }

        public void Destroy()
        {
            Stop(true);
        }

		#endregion

		/// <summary>
		/// Clears IsRunning and the coroutine first, raises OnRecycled a single time, then drops
		/// every subscriber so the next user of this pooled component starts without the old
		/// handlers. The source, clip, category, pause state, multiplier and tweens are then reset.
		/// </summary>
		private void OnReturnedToPool()
		{
			IsRunning = false;

			if (playbackCoroutine != null)
			{
				playbackCoroutine.KillCoroutine();
				playbackCoroutine = null;
			}

			Parent = null;

			if (OnRecycled != null)
			{
				OnRecycled(this);
				OnRecycled = null;
			}

			OnDestroyed = null;
			OnStopped = null;
			
			cachedAudio.Stop();
			cachedAudio.clip = null;
			cachedAudio.time = 0f;
			cachedCategory = null;
			CurrentAudioClip = null;
			CurrentAudioObject = null;
            IsPaused = false;
			currentVolumeMultiplier = 1f;
			prePausePlaying = false;
			Go.killAllTweensWithTarget(cachedAudio);
		}
	}
}
