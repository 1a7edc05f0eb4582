using System;
using UnityEngine;

namespace elbeRo.Audio
{
	/// <summary>
	/// Named group of audio objects sharing one volume, one mute state and one ducking level.
	/// </summary>
	[Serializable]
	public class AudioObjectCategory
	{
		[SerializeField]
		private string name;
		[SerializeField, Range(0, 1)]
		private float volume = 1f;
		[SerializeField]
		private bool isMuted;
		[SerializeField]
		private AudioObject[] audioObjects = new AudioObject[0];

		[NonSerialized]
		private float duckingVolume = 1f;

		/// <summary>
		/// For deserialization: keeps the field defaults (volume and ducking level 1).
		/// </summary>
		private AudioObjectCategory()
		{
		}

		public AudioObjectCategory(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		public bool IsMuted
		{
			get { return isMuted; }
			set { isMuted = value; }
		}

		/// <summary>
		/// Base volume set by the player (options sliders), 0..1.
		/// </summary>
		public float Volume
		{
			get { return volume; }
			set { volume = Mathf.Clamp01(value); }
		}

		/// <summary>
		/// Temporary level applied on top of the base volume while the category is ducked.
		/// </summary>
		public float DuckingVolume
		{
			set { duckingVolume = Mathf.Clamp01(value); }
		}

		/// <summary>
		/// The base volume scaled by the ducking level.
		/// </summary>
		public float FinalVolume
		{
			get { return volume * duckingVolume; }
		}

		public AudioObject[] AudioObjects
		{
			get { return audioObjects; }
		}
	}
}
