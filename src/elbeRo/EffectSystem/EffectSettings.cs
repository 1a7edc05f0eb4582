/*
 * Asset describing how a group of effects plays: shared delay, pick rule, loop rule,
 * simultaneous-playback limit and the effect list, all exposed read-only.
 */
using UnityEngine;
using elbeRo.General;

namespace elbeRo.EffectSystem {
	public class EffectSettings : ScriptableObject {
		public string Name {
			get {
				return name;
			}
		}
		public float Delay {
			get {
				return delay;
			}
		}
		public float PlaybackInterval {
			get {
				return playbackInterval;
			}
		}
		public int MaxSimultaneousPlaybacks {
			get {
				return maxSimultaneousPlaybacks;
			}
		}
		public LoopType Loop {
			get {
				return loopType;
			}
		}
		public bool StopOnSceneLoad {
			get {
				return stopOnSceneLoad;
			}
		}
		public PickType PickEffectType {
			get {
				return pickType;
			}
		}
		public Effect[] Effects {
			get {
				return effects;
			}
		}

		[SerializeField]
		private float delay;
		[SerializeField]
		private float playbackInterval;
		[SerializeField, Tooltip("< 1: Unlimited playback allowed")]
		private int maxSimultaneousPlaybacks;
		[SerializeField]
		private PickType pickType;
		[SerializeField]
		private LoopType loopType;
		[SerializeField]
		private bool stopOnSceneLoad = true;
		/// <summary>
		/// Starts as an empty array rather than null, so EffectComponent's Length reads work on a
		/// fresh asset.
		/// </summary>
		[SerializeField]
		private Effect[] effects = new Effect[0];
	}
}
