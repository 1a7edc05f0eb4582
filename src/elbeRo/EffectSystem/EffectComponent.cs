/*
 * Plays an EffectSettings asset on a pooled object by spawning each chosen effect prefab as a
 * pooled child and waiting for its particle system to finish. Play turns the settings' loop type
 * into one coroutine routine. The single, random-loop and sequence routines all drive PlayEffect
 * by stepping its enumerator by hand. The playback coroutine and the cached particle system are
 * the state that Stop, Pause, Continue and the pool-return handler act on.
 */
using elbeRo.General;
using elbeRo.Pooling;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Coroutine = elbeRo.General.Coroutine;

namespace elbeRo.EffectSystem {
	[AddComponentMenu("elbeRo/EffectSystem/EffectSystem: EffectComponent")]
	public class EffectComponent : CachedMonoBehaviour, IPausable {
		public event Action<EffectComponent> OnRecycled;
		public event Action<EffectComponent> OnDestroyed;
		public event Action<EffectComponent> OnStopped;

		public Effect CurrentEffect {
			get;
			private set;
		}
		public EffectSettings CurrentEffectSettings {
			get;
			private set;
		}
		public bool IsPaused {
			get;
			private set;
		}
		public bool IsRunning {
			get;
			private set;
		}
		public bool IsPlaying {
			get {
				return playbackCoroutine != null && !playbackCoroutine.IsPaused;
			}
		}

		private ParticleSystem cachedParticleSystem;
		private Coroutine playbackCoroutine;
		/// <summary>
		/// Round-robin position for PickType.Sequence; it is kept across Play calls and pool reuse.
		/// </summary>
		private int lastSequenceIndex;

		private void OnDestroy() {
			if(!CachedMonoBehaviour.IsApplicationShuttingDown && OnDestroyed != null) {
				OnDestroyed(this);
			}
		}

		public void Play(EffectSettings effectSettings, Action<EffectComponent> onCompleted) {
			// cancel the current playback coroutine if any; it is cleared before the kill, so its
			// completion handler leaves this component in use
			if(playbackCoroutine != null) {
				Coroutine previousCoroutine = playbackCoroutine;
				playbackCoroutine = null;
				previousCoroutine.KillCoroutine();
			}
			// if there is a particle system it means the current effect is not completed yet, return it to the pool
			if(cachedParticleSystem) {
				GameObjectPool.ReturnToPool(cachedParticleSystem.gameObject);
				cachedParticleSystem = null;
			}
			// Set before any routine is created because PlayRandom and GetDelay read this
			// property, not the argument.
			CurrentEffectSettings = effectSettings;
			IsRunning = true;
			// None plays one pick once, Effect repeats one effect or keeps re-picking, and the
			// Sequence types walk the array using PlaySequence's flags.
			switch(CurrentEffectSettings.Loop) {
				case LoopType.None: {
						Effect effect = GetRandomEffect(effectSettings);
						playbackCoroutine = Coroutine.Create(PlayEffect(effect, false), false, null);
						break;
					}
				case LoopType.Effect: {
						if(CurrentEffectSettings.PickEffectType == PickType.Disabled) {
							Effect effect = effectSettings.Effects.FirstOrDefault();
							playbackCoroutine = Coroutine.Create(PlayEffect(effect, true), false, null);
						} else {
							playbackCoroutine = Coroutine.Create(PlayRandom(), false, null);
						}
						break;
					}
				case LoopType.SequenceRandomOrder: {
						playbackCoroutine = Coroutine.Create(PlaySequence(effectSettings, false, true), false, null);
						break;
					}
				case LoopType.Sequence: {
						playbackCoroutine = Coroutine.Create(PlaySequence(effectSettings), false, null);
						break;
					}
				case LoopType.SequenceLoopLast: {
						playbackCoroutine = Coroutine.Create(PlaySequence(effectSettings, true), false, null);
						break;
					}
				case LoopType.SequenceOnce: {
						playbackCoroutine = Coroutine.Create(PlaySequence(effectSettings, false, false, false), false, null);
						break;
					}
			}
			if(playbackCoroutine != null) {
				// Fires on kill as well as natural end, so onCompleted also runs after Stop; not
				// after a restart, which clears playbackCoroutine before the kill.
				playbackCoroutine.OnJobComplete += (bool wasKilled) => {
					if(playbackCoroutine == null) {
						return;
					}
					playbackCoroutine = null;
					if(onCompleted != null) {
						onCompleted(this);
					}
				};
				playbackCoroutine.Start();
			}
		}
		/// <summary>
		/// Chooses an effect by PickEffectType; any case that does not return falls through to a
		/// uniform random pick, which throws on an empty array.
		/// </summary>
		private Effect GetRandomEffect(EffectSettings effectSettings) {
			int effectsCount = effectSettings.Effects.Length;
			switch(effectSettings.PickEffectType) {
				case PickType.Disabled: {
						return effectSettings.Effects.FirstOrDefault();
					}
				case PickType.Random: {
						// Weights are not normalized: with weights 0.2 and 0.3, a roll of 0.25
						// returns the second effect, and a roll of 0.6 passes the 0.5 sum and
						// falls to the uniform pick.
						float chance = UnityEngine.Random.value;
						float probabilitySum = 0.0f;
						for(int i = 0; i < effectsCount; i++) {
							probabilitySum += effectSettings.Effects[i].Probability;
							if(chance < probabilitySum) {
								return effectSettings.Effects[i];
							}
						}
						break;
					}
				case PickType.Sequence: {
						if(effectsCount > 0) {
							// With three effects, successive calls return indices 0, 1, 2, 0.
							Effect effect = effectSettings.Effects[lastSequenceIndex % effectsCount];
							lastSequenceIndex++;
							lastSequenceIndex %= effectsCount;
							return effect;
						}
						break;
					}
				case PickType.RandomNotTwice:
				case PickType.LoopStartingWithFirst: {
						UnityEngine.Debug.LogWarning("The effect pick type is not implemented yet: " + effectSettings.PickEffectType);
						break;
					}
			}
			return effectSettings.Effects[UnityEngine.Random.Range(0, effectSettings.Effects.Length)];
		}
		/// <summary>
		/// Divides by the total only when it exceeds 1: weights 2 and 2 give halves, so a roll of
		/// 0.7 returns index 1; a roll past a sum below 1 returns index 0.
		/// </summary>
		private int GetRandomEffectIndex(EffectSettings effectSettings) {
			int effectsCount = effectSettings.Effects.Length;
			float chance = UnityEngine.Random.value;
			float probabilitySum = 0.0f;
			float totalProbability = 0.0f;
			for(int i = 0; i < effectsCount; i++) {
				totalProbability += effectSettings.Effects[i].Probability;
			}
			for(int i = 0; i < effectsCount; i++) {
				probabilitySum += effectSettings.Effects[i].Probability / Mathf.Max(totalProbability, 1.0f);
				if(chance < probabilitySum) {
					return i;
				}
			}
			return 0;
		}
		private IEnumerator PlaySequence(EffectSettings effectSettings, bool loopLast = false, bool random = false, bool loopSequence = true) {
			Effect[] effects = effectSettings.Effects;
			int effectsCount = effects.Length;
			if(effects.Length > 0) {
				int currentEffectIndex = effectSettings.PickEffectType == PickType.Random ? GetRandomEffectIndex(effectSettings) : 0;
				while(true) {
					IEnumerator effectCoroutine = PlayEffect(effects[currentEffectIndex]);
					while(effectCoroutine.MoveNext()) {
						yield return effectCoroutine.Current;
					}
					currentEffectIndex += random ? UnityEngine.Random.Range(0, effects.Length) : 1;
					// With three effects and loopLast, indices 0 and 1 play once, then the loop
					// exits at index 2, which is played below with looping.
					if(loopLast && currentEffectIndex >= effectsCount - 1) {
						break;
					} else if(!loopSequence && currentEffectIndex >= effectsCount) {
						break;
					} else {
						currentEffectIndex = currentEffectIndex % effectsCount;
					}
				}
				if(loopLast) {
					IEnumerator effectCoroutine = PlayEffect(effects[effectsCount - 1], true);
					while(effectCoroutine.MoveNext()) {
						yield return effectCoroutine.Current;
					}
				}
			}
		}
		private IEnumerator PlayRandom() {
			while(true) {
				Effect randomEffect = GetRandomEffect(CurrentEffectSettings);
				IEnumerator effectCoroutine = PlayEffect(randomEffect);
				while(effectCoroutine.MoveNext()) {
					yield return effectCoroutine.Current;
				}
			}
		}
		private float GetDelay(Effect effect) {
			// Effect delay plus the settings delay (when settings are set) plus
			// RandomDelay.RandomRange(), e.g. 0.5 + 1 + 0.2 = 1.7 seconds.
			return effect.Delay + (!CurrentEffectSettings ? 0.0f : CurrentEffectSettings.Delay) + effect.RandomDelay.RandomRange();
		}
		private IEnumerator PlayEffect(Effect effect, bool loop = false) {
			// NOTE: we save the current effect, probably there's a smarter way of doing this
			CurrentEffect = effect;
			// Each call returns the previous pooled instance and spawns a new one.
			if(cachedParticleSystem) {
				GameObjectPool.ReturnToPool(cachedParticleSystem.gameObject);
			}
			GameObject instance = GameObjectPool.Instantiate(CurrentEffect.Prefab, this.transform);
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localRotation = Quaternion.identity;
			instance.transform.localScale = Vector3.one;
			cachedParticleSystem = instance.GetComponent<ParticleSystem>();

			float delay = GetDelay(effect);
			if(delay > 0) {
				yield return new WaitForSeconds(delay);
			}
			// Waits until the particle system itself reports it has finished; a looped effect
			// plays it again until stopped.
			do {
				cachedParticleSystem.Play();

				while(cachedParticleSystem.isPlaying) {
					yield return null;
				}
			} while(loop);
		}
		/// <summary>
		/// Returns true only when this call ends a running playback; during shutdown it only clears
		/// IsRunning.
		/// </summary>
		public bool Stop() {
			if(IsRunning) {
				IsRunning = false;
				if(!CachedMonoBehaviour.IsApplicationShuttingDown) {
					if(OnStopped != null) {
						// Listeners hear the stop before the kill, whose completion handler may
						// return this object to the pool.
						OnStopped(this);
					}
					StopInternal();
					return true;
				}
			}
			return false;
		}
		private void StopInternal() {
			if(playbackCoroutine != null) {
				playbackCoroutine.KillCoroutine();
				playbackCoroutine = null;
			}
			if(cachedParticleSystem) {
				cachedParticleSystem.Stop(true);
			}
		}
		public bool Pause() {
			if(!IsPaused) {
				if(playbackCoroutine != null) {
					playbackCoroutine.Pause();
				}
				cachedParticleSystem.Pause(true);
				IsPaused = true;
				return true;
			}
			return false;
		}
		public bool Continue() {
			if(IsPaused) {
				if(playbackCoroutine != null) {
					playbackCoroutine.Continue();
				}
				cachedParticleSystem.Play(true);
				IsPaused = false;
				return true;
			}
			return false;
		}
		public void Destroy() {
			Stop();
		}
		/// <summary>
		/// Event lists are cleared after recycle listeners run, so the next user of the pooled
		/// object starts with no subscribers.
		/// </summary>
		private void OnReturnedToPool() {
			// NOTE: Stop() is not used because we need to clear coroutine delegates
			IsRunning = false;
			StopInternal();
			if(OnRecycled != null) {
				OnRecycled(this);
				OnRecycled = null;
			}
			OnDestroyed = null;
			OnStopped = null;
			cachedParticleSystem.time = 0.0f;
			cachedParticleSystem.Clear(true);
			GameObjectPool.ReturnToPool(cachedParticleSystem.gameObject);
			cachedParticleSystem = null;
			CurrentEffect = null;
			CurrentEffectSettings = null;
			IsPaused = false;
		}
	}
}
