/*
 * Static geometry helpers for a single stroke: they measure a TimePoint path and resample it
 * evenly, then, once ConvertList yields Vector2s, rotate, scale and translate the points. No state
 * is shared, and each transform returns a new list without changing its input, so calls can be
 * chained freely. Rotation turns about the centroid of the points, while the scaling methods
 * multiply coordinates about the origin.
 */
namespace OneDollar {
	using System.Collections.Generic;
	using UnityEngine;

	public static class UnistrokeUtils {
		/// <summary>
		/// Sums the distances between consecutive points, so a list of zero or one point gives 0.
		/// </summary>
		public static float PathLength(List<TimePoint> points) {
			float d = 0;

			for (int i = 1, count = points.Count; i < count; i++) {
				d += points[i - 1].Distance(points[i]);
			}

			return d;
		}

		public static List<TimePoint> ResampleInSpace(List<TimePoint> points, float px) {
			var newPoints = new List<TimePoint>(points);

			// Output starts from the first point, so an empty list throws here.
			var outputPoints = new List<TimePoint> {newPoints[0]};

			var D = 0.0f;
			for (var i = 1; i < newPoints.Count; i++) {
				var prev = newPoints[i - 1];
				var curr = newPoints[i];

				var d = prev.Distance(curr);
				// D is the distance covered since the last emitted point, and a new point is
				// emitted once adding d would reach px.
				if (D + d < px) {
					D += d;
				} else {
					var qx = prev.x + ((px - D) / d) * (curr.x - prev.x);
					var qy = prev.y + ((px - D) / d) * (curr.y - prev.y);

					var q = new TimePoint(qx, qy, 0);
					outputPoints.Add(q);
					// Inserting q makes the next pass measure from q. For example, from (0,0) to
					// (10,0) with px 4 this emits (4,0) and (8,0), leaving D at 2.
					newPoints.Insert(i, q);
					D = 0f;
				}
			}

			// A leftover partial segment keeps the stroke's own end point, so (10,0) is added in
			// that example.
			if (D > 0.0f) outputPoints.Add(newPoints[newPoints.Count - 1]);

			return outputPoints;
		}

		public static float Angle(Vector2 start, Vector2 end, bool positiveOnly) {
			var angle = 0.0f;
			if (start.x != end.x) { angle = Mathf.Atan2(end.y - start.y, end.x - start.x); }
			else if (end.y < start.y) { angle = -(Mathf.PI * 0.5f); }
			else if (end.y > start.y) { angle = (Mathf.PI * 0.5f); }

			// Atan2 gives values in (-π, π], and this maps them to [0, 2π), so straight down
			// becomes 3π/2.
			if (positiveOnly && angle < 0.0f) { angle +=(Mathf.PI * 2.0f); }

			return angle;
		}

		public static Vector2 Centroid(List<Vector2> points) {
			var cx = 0.0f; var cy = 0.0f;

			foreach (var pt in points) { cx += pt.x; cy += pt.y; }
			// An empty list divides zero by zero and yields NaN.
			return new Vector2(cx / points.Count, cy / points.Count);
		}

		// Path Rotate/Scale/Translate

		public static List<Vector2> ConvertList(List<TimePoint> pts) {
			// convert TimePoint to Vector2 coordinates
			var pts2D = new List<Vector2>(pts.Count);
			foreach (var tp in pts) { pts2D.Add(tp.ToVector2()); }
			return pts2D;
		}

		public static List<Vector2> RotatePoints(List<Vector2> points, float radians) {
			var rotPoints = new List<Vector2>(points.Count);
			var midPoint = Centroid(points);

			var cosine = Mathf.Cos(radians);
			var sine = Mathf.Sin(radians);

			// perform rotation on all points
			for (var i = 0; i < points.Count; ++i) {
				var p = points[i];
				var dx = p.x - midPoint.x;
				var dy = p.y - midPoint.y;

				var rp = Vector2.zero;
				// Rotates each point's offset from the centroid, so (1,0) about (0,0) by π/2
				// becomes (0,1).
				rp.x = (dx * cosine) - (dy * sine) + midPoint.x;
				rp.y = (dx * sine) + (dy * cosine) + midPoint.y;
				rotPoints.Add(rp);
			}

			return rotPoints;
		}

		public static List<Vector2> ScaleBy(List<Vector2> points, Vector2 percents) {
			var scalePoints = new List<Vector2>(points.Count);

			FindBoundingBox(points);

			for (var i = 0; i < points.Count; ++i) {
				var p = points[i];
				// Scaling is about the origin, so a shape placed away from it also shifts.
				p.x = p.x * percents.x;
				p.y = p.y * percents.y;
				scalePoints.Add(p);
			}

			return scalePoints;
		}

		// Return a bounding box rectangle for the specified points
		public static Rect FindBoundingBox(List<Vector2> points) {
			float minX = float.MaxValue, maxX = float.MinValue,
				minY = float.MaxValue, maxY = float.MinValue;

			foreach (var p in points) {
				if (p.x < minX) { minX = p.x; }
				if (p.x > maxX) { maxX = p.x; }
				if (p.y < minY) { minY = p.y; }
				if (p.y > maxY) { maxY = p.y; }
			}

			return new Rect(minX, minY, maxX - minX, maxY - minY);
		}

		public static List<Vector2> ScaleTo(List<Vector2> points, Vector2 size) {
			var scalePoints = new List<Vector2>(points.Count);

			var box = FindBoundingBox(points);

			for (var i = 0; i < points.Count; ++i) {
				var p = points[i];
				// A zero extent, as in a straight horizontal stroke, leaves that axis unscaled;
				// otherwise a box 50 wide with size.x 100 doubles each x.
				if (box.width != 0) { p.x = p.x * (size.x / box.width); }
				if (box.height != 0) { p.y = p.y * (size.y / box.height); }
				scalePoints.Add(p);
			}

			return scalePoints;
		}

		/// <param name="centroid"> Set to <c>true</c> to use centroid to translate to <c>toPt</c> coords, otherwise we use bb .</param>
		public static List<Vector2> TranslateTo(List<Vector2> points, Vector2 toPt, bool centroid) {
			var translatedPoints = new List<Vector2>(points.Count);

			if (!centroid) {
				// Use bounding box
				var box = FindBoundingBox(points);

				for (var i = 0; i < points.Count; ++i) {
					var p = points[i];
					// Moves the box's minimum corner onto toPt.
					p.x = p.x + (toPt.x - box.x);
					p.y = p.y + (toPt.y - box.y);
					translatedPoints.Add(p);
				}
			} else {
				// Use centroid
				var c = Centroid(points);
				for (var i = 0; i < points.Count; ++i) {
					var p = points[i];
					p.x = p.x + (toPt.x - c.x);
					p.y = p.y + (toPt.y - c.y);
					translatedPoints.Add(p);
				}
			}

			return translatedPoints;
		}
	}
}
