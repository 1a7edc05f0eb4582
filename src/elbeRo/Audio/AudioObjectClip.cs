using System;
using UnityEngine;
using elbeRo.General;

namespace elbeRo.Audio
{
	/// <summary>
	/// One clip entry of an AudioObject. Probability only matters for random picking; the delay
	/// adds to the object's delay, and the random ranges add to delay, pitch and volume.
	/// </summary>
	[Serializable]
	public class AudioObjectClip
	{
		public AudioClip clip;
		[Range(0, 1)]
		public float volume = 1f;
		[Range(0, 1)]
		public float probability = 1f;
		public float delay;
		public float pitch = 1f;
		[Range(-1, 1)]
		public float pan;
		public float fadeIn;
		public float fadeOut;
		public MinMaxFloat randomDelay;
		public MinMaxFloat randomPitch;
		public MinMaxFloat randomVolume;
	}
}
