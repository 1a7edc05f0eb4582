namespace OneDollar {
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// $1 unistroke recognizer (Wobbrock, Wilson, Li 2007): a stroke is normalised like the
	/// templates and compared with each of them; the smallest average point distance wins.
	/// </summary>
	public class Recognizer {
		public const int NumPoints = 64;
		public const float SquareSize = 250f;

		private static readonly float HalfDiagonal = 0.5f * Mathf.Sqrt(SquareSize * SquareSize + SquareSize * SquareSize);
		private static readonly float AngleRange = 45f * Mathf.Deg2Rad;
		private static readonly float AnglePrecision = 2f * Mathf.Deg2Rad;
		private static readonly float Phi = 0.5f * (-1f + Mathf.Sqrt(5f));

		private readonly List<Gesture> gestures = new List<Gesture>();

		public void ClearGestures() {
			gestures.Clear();
		}

		/// <summary>
		/// Adds a template; several templates may share a name.
		/// </summary>
		public void AddGesture(string name, List<TimePoint> points) {
			if (points != null && points.Count > 0) {
				gestures.Add(new Gesture(name, points));
			}
		}

		/// <summary>
		/// Scores the stroke against every template, best first. Scores are 1 - distance /
		/// half diagonal of the square (1 = identical); with useProtractor the angle comes from
		/// Protractor's closed form and the score is 1 / cosine distance. An empty stroke or an
		/// empty template set gives an empty list.
		/// </summary>
		public NBestList Recognize(List<TimePoint> points, bool useProtractor) {
			var result = new NBestList();

			if (points == null || points.Count == 0 || gestures.Count == 0) {
				return result;
			}

			List<Vector2> candidate = Gesture.Normalize(points);

			foreach (Gesture gesture in gestures) {
				float score;
				if (useProtractor) {
					float distance = OptimalCosineDistance(Vectorize(gesture.Points), Vectorize(candidate));
					score = 1f / Mathf.Max(distance, 1e-6f);
				} else {
					float distance = DistanceAtBestAngle(candidate, gesture.Points, -AngleRange, AngleRange, AnglePrecision);
					score = 1f - distance / HalfDiagonal;
				}
				result.AddResult(gesture.Name, score);
			}

			result.SortDescending();
			return result;
		}

		/// <summary>
		/// Golden section search for the rotation of the candidate (between a and b radians) with
		/// the smallest path distance to the template, to within the threshold.
		/// </summary>
		private static float DistanceAtBestAngle(List<Vector2> points, List<Vector2> template, float a, float b, float threshold) {
			float x1 = Phi * a + (1f - Phi) * b;
			float f1 = DistanceAtAngle(points, template, x1);
			float x2 = (1f - Phi) * a + Phi * b;
			float f2 = DistanceAtAngle(points, template, x2);

			while (Mathf.Abs(b - a) > threshold) {
				if (f1 < f2) {
					b = x2;
					x2 = x1;
					f2 = f1;
					x1 = Phi * a + (1f - Phi) * b;
					f1 = DistanceAtAngle(points, template, x1);
				} else {
					a = x1;
					x1 = x2;
					f1 = f2;
					x2 = (1f - Phi) * a + Phi * b;
					f2 = DistanceAtAngle(points, template, x2);
				}
			}

			return Mathf.Min(f1, f2);
		}

		private static float DistanceAtAngle(List<Vector2> points, List<Vector2> template, float radians) {
			return PathDistance(UnistrokeUtils.RotatePoints(points, radians), template);
		}

		/// <summary>
		/// Average distance between corresponding points.
		/// </summary>
		private static float PathDistance(List<Vector2> a, List<Vector2> b) {
			int count = Mathf.Min(a.Count, b.Count);
			float d = 0f;
			for (int i = 0; i < count; i++) {
				d += Vector2.Distance(a[i], b[i]);
			}
			return d / count;
		}

		private static List<float> Vectorize(List<Vector2> points) {
			var vector = new List<float>(points.Count * 2);
			float sum = 0f;
			foreach (Vector2 p in points) {
				vector.Add(p.x);
				vector.Add(p.y);
				sum += p.x * p.x + p.y * p.y;
			}
			float magnitude = Mathf.Sqrt(sum);
			if (magnitude > 0f) {
				for (int i = 0; i < vector.Count; i++) {
					vector[i] /= magnitude;
				}
			}
			return vector;
		}

		private static float OptimalCosineDistance(List<float> v1, List<float> v2) {
			float a = 0f;
			float b = 0f;
			int count = Mathf.Min(v1.Count, v2.Count);
			for (int i = 0; i + 1 < count; i += 2) {
				a += v1[i] * v2[i] + v1[i + 1] * v2[i + 1];
				b += v1[i] * v2[i + 1] - v1[i + 1] * v2[i];
			}
			float angle = (float)System.Math.Atan(b / a);
			float cosine = a * Mathf.Cos(angle) + b * Mathf.Sin(angle);
			return (float)System.Math.Acos(Mathf.Clamp(cosine, -1f, 1f));
		}
	}
}
