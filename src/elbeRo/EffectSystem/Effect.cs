/*
 * Serialized description of one effect variant: the prefab to spawn, a fixed delay, a random extra
 * delay range and a pick weight, each exposed through a read-only property.
 */
using UnityEngine;
using System;
using elbeRo.Attributes;
using elbeRo.General;

namespace elbeRo.EffectSystem {
	[Serializable]
	public class Effect {
		public string Name {
			get {
				return name;
			}
		}
		public GameObject Prefab {
			get {
				return prefab;
			}
		}
		public float Delay {
			get {
				return delay;
			}
		}
		public MinMaxFloat RandomDelay {
			get {
				return randomDelay;
			}
		}
		public float Probability {
			get {
				return probability;
			}
		}
		
		[SerializeField, HideInInspector]
		private string name;
		[SerializeField]
		private GameObject prefab;
		[SerializeField]
		private float delay;
		[SerializeField, MinMaxRange(0.0f, 60.0f)]
		private MinMaxFloat randomDelay;
		/// <summary>
		/// Pick weight; weighted picks add these up across the settings asset.
		/// </summary>
		[SerializeField, Range(0.0f, 1.0f)]
		private float probability = 1.0f;
	}
}
