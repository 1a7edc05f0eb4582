/*
 * Serializable stroke sample, as stored in gesture templates and passed to the recognizer.
 */
namespace OneDollar {
	using System;
	using UnityEngine;

	/// <summary>
	/// One sampled stroke point: screen position and time stamp.
	/// </summary>
	[Serializable]
	public struct TimePoint {
		public float x;
		public float y;
		public float t;

		public TimePoint(float x, float y, float t) {
			this.x = x;
			this.y = y;
			this.t = t;
		}

		public TimePoint(Vector2 position, float t) : this(position.x, position.y, t) {
		}

		/// <summary>
		/// Plain distance in the plane that ignores the time stamp t, so two equal positions at
		/// different times give 0.
		/// </summary>
		public float Distance(TimePoint other) {
			float dx = other.x - x;
			float dy = other.y - y;
			return Mathf.Sqrt(dx * dx + dy * dy);
		}

		public Vector2 ToVector2() {
			return new Vector2(x, y);
		}
	}
}
