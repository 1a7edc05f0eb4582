namespace OneDollar {
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// A named template stroke, stored normalised: resampled to Recognizer.NumPoints points,
	/// rotated so its indicative angle is 0, scaled to Recognizer.SquareSize and centred on the
	/// origin.
	/// </summary>
	public class Gesture {
		public string Name { get; private set; }
		public List<Vector2> Points { get; private set; }

		public Gesture(string name, List<TimePoint> points) {
			Name = name;
			Points = Normalize(points);
		}

		/// <summary>
		/// The $1 preparation steps, shared by templates and candidates.
		/// </summary>
		public static List<Vector2> Normalize(List<TimePoint> points) {
			List<Vector2> resampled = UnistrokeUtils.ConvertList(Resample(points, Recognizer.NumPoints));
			float radians = IndicativeAngle(resampled);
			List<Vector2> rotated = UnistrokeUtils.RotatePoints(resampled, -radians);
			List<Vector2> scaled = UnistrokeUtils.ScaleTo(rotated, new Vector2(Recognizer.SquareSize, Recognizer.SquareSize));
			return UnistrokeUtils.TranslateTo(scaled, Vector2.zero, true);
		}

		/// <summary>
		/// Resamples the stroke to n points spaced evenly along its path. The spacing is path
		/// length / (n - 1); rounding can leave one point short, and the last point fills it.
		/// </summary>
		public static List<TimePoint> Resample(List<TimePoint> points, int n) {
			float interval = UnistrokeUtils.PathLength(points) / (n - 1);
			List<TimePoint> resampled = interval > 0f ? UnistrokeUtils.ResampleInSpace(points, interval) : new List<TimePoint> { points[0] };

			while (resampled.Count > n) {
				resampled.RemoveAt(resampled.Count - 1);
			}
			while (resampled.Count < n) {
				resampled.Add(points[points.Count - 1]);
			}

			return resampled;
		}

		/// <summary>
		/// Angle from the centroid to the first point, in radians.
		/// </summary>
		public static float IndicativeAngle(List<Vector2> points) {
			Vector2 c = UnistrokeUtils.Centroid(points);
			return Mathf.Atan2(c.y - points[0].y, c.x - points[0].x);
		}
	}
}
