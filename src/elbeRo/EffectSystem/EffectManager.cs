/*
 * Loads one registry asset from Resources on first use and plays named or direct EffectSettings
 * through pooled EffectComponent objects. Play spawns a pooled object and counts it against the
 * settings' simultaneous-playback limit. It also subscribes RemoveEffectInstance to the
 * component's stop, recycle and destroy events so the count drops again. A shared callback returns
 * each finished object to the pool. Every entry point throws PlayingOnlyException outside play
 * mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using elbeRo.Exceptions;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Singleton;
using elbeRo.Pooling;

namespace elbeRo.EffectSystem {
	public class EffectManager : ScriptableObject, ISingleton {
		[SerializeField]
		private bool debug = true;
		[SerializeField, VerifyContiguous]
		public List<EffectSettings> effects;

		private static EffectManager instance;
		private static string fileName = "EffectManager";

		private GameObject defaultPrefab;
		private Dictionary<string, EffectSettings> cachedAssetDictionary;
		/// <summary>
		/// Live playbacks per settings asset, checked against MaxSimultaneousPlaybacks in Play.
		/// </summary>
		private Dictionary<EffectSettings, int> playbackCounter = new Dictionary<EffectSettings, int>();
		private List<EffectComponent> activeEffects = new List<EffectComponent>();
		private GameObject effectManagerInstance;

		private static Action<EffectComponent> onCompleted;

		private static EffectManager Instance {
			get {
				// Initialize runs only in play mode, so access in edit mode gets the asset without
				// creating scene objects.
				if(!instance) {
					instance = Resources.Load<EffectManager>(fileName);
					if(Application.isPlaying) {
						instance.Initialize();
					}
				}
				return instance;
			}
		}
		private Dictionary<string, EffectSettings> CachedAssetDictionary {
			get {
				if(cachedAssetDictionary == null) {
					BuildAssetDictionary();
				}
				return cachedAssetDictionary;
			}
		}

		private void OnEnable() {
			if(effects == null) {
				effects = new List<EffectSettings>();
			}
		}
		private void BuildAssetDictionary() {
			if(Application.isPlaying) {
				cachedAssetDictionary = new Dictionary<string, EffectSettings>();
				for(int i = 0; i < effects.Count; i++) {
					if(effects[i] != null) {
						cachedAssetDictionary[effects[i].name] = effects[i];
					}
				}
			} else {
				throw new PlayingOnlyException();
			}
		}
		private void Initialize() {
			if(!Application.isPlaying) {
				throw new PlayingOnlyException();
			}
			// Guarded by defaultPrefab, so the root object and the pooled template are built once
			// even though Play calls Initialize every time.
			if(!defaultPrefab) {
				effectManagerInstance = new GameObject("_EffectManager");
				MonoBehaviour.DontDestroyOnLoad(effectManagerInstance);
				if(!debug) {
					effectManagerInstance.hideFlags = HideFlags.NotEditable | HideFlags.HideInHierarchy;
				} else {
					effectManagerInstance.hideFlags = HideFlags.NotEditable;
				}
				defaultPrefab = new GameObject("_EffectInstance");
				defaultPrefab.AddComponent<EffectComponent>();
				defaultPrefab.transform.parent = effectManagerInstance.transform;
				GameObjectPool.RegisterObject(defaultPrefab, 32);
			}
		}
		public static EffectComponent Play(string effectName, Transform parent = null, Vector3? worldPosition = null, Quaternion? worldRotation = null, Vector3? localScale = null) {
			if(!Application.isPlaying) {
				throw new PlayingOnlyException();
			}
			EffectSettings effectSettings;
			if(Instance.TryGetAsset(effectName, out effectSettings)) {
				return Play(effectSettings, parent, worldPosition, worldRotation, localScale);
			}
			return null;
		}
		public static EffectComponent Play(EffectSettings effectSettings, Transform parent = null, Vector3? worldPosition = null, Quaternion? worldRotation = null, Vector3? localScale = null) {
			if(!Application.isPlaying) {
				throw new PlayingOnlyException();
			}
			Instance.Initialize();
			if(effectSettings) {
				var counter = Instance.playbackCounter;
				if(!counter.ContainsKey(effectSettings)) {
					counter.Add(effectSettings, 0);
				}
				// A limit of zero or less means unlimited; with a limit of 2 and two live
				// playbacks, a third call returns null.
				if(counter[effectSettings] < effectSettings.MaxSimultaneousPlaybacks ||
					effectSettings.MaxSimultaneousPlaybacks <= 0) {
					// Without a parent the effect sits under the manager root; the resets below
					// touch only the transform parts the caller left null.
					GameObject instanceObj = GameObjectPool.Instantiate(Instance.defaultPrefab, (!parent) ? Instance.effectManagerInstance.transform : parent, worldPosition, worldRotation, localScale);
					Transform instance = instanceObj.transform;
					if(worldPosition == null) {
						instance.localPosition = Vector3.zero;
					}
					if(worldRotation == null) {
						instance.localRotation = Quaternion.identity;
					}
					if(localScale == null) {
						instance.localScale = Vector3.one;
					}
					EffectComponent effect = instanceObj.GetComponent<EffectComponent>();
					counter[effectSettings] = counter[effectSettings] + 1;
					Instance.activeEffects.Add(effect);
					effect.OnRecycled += Instance.RemoveEffectInstance;
					effect.OnStopped += Instance.RemoveEffectInstance;
					effect.OnDestroyed += Instance.RemoveEffectInstance;
					// The callback is created once, cached in a static field and shared by every
					// playback.
					effect.Play(effectSettings, onCompleted ?? (onCompleted = (obj) => {
						GameObjectPool.ReturnToPool(obj.gameObject);
					}));
					return effect;
				}
			}
			return null;
		}
		private void RemoveEffectInstance(EffectComponent component) {
			// Only a component still in the list lowers the count, so stop and recycle for one
			// playback decrement it once.
			if(activeEffects.Remove(component)) {
				if(playbackCounter.ContainsKey(component.CurrentEffectSettings)) {
					playbackCounter[component.CurrentEffectSettings] = playbackCounter[component.CurrentEffectSettings] - 1;
				}
			}
		}
		private bool TryGetAsset(string name, out EffectSettings asset) {
			if(Application.isPlaying) {
				return CachedAssetDictionary.TryGetValue(name, out asset);
			} else {
				throw new PlayingOnlyException();
			}
		}
	}
}
