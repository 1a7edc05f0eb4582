namespace OneDollar {
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// A named gesture template as shipped data. Points are screen positions with y growing
	/// downward from the top edge, as the dressage input records them.
	/// </summary>
	[Serializable]
	public class SerializedGesture {
		public string gestureName;
		public List<TimePoint> points = new List<TimePoint>();

		/// <summary>
		/// The points as a local-space path around the origin (the centroid), y pointing up,
		/// scaled by <paramref name="scale"/> and converted from screen pixels into the canvas units of
		/// <paramref name="canvasScaler"/> (reference width / screen width; 1 without a scaler).
		/// </summary>
		public Vector3[] GetPath(float scale, CanvasScaler canvasScaler) {
			var path = new Vector3[points.Count];
			if (points.Count == 0) {
				return path;
			}

			float pixelsToCanvas = 1f;
			if (canvasScaler && Screen.width > 0 && canvasScaler.referenceResolution.x > 0f) {
				pixelsToCanvas = canvasScaler.referenceResolution.x / Screen.width;
			}

			Vector2 centroid = UnistrokeUtils.Centroid(UnistrokeUtils.ConvertList(points));
			float factor = scale * pixelsToCanvas;

			for (int i = 0; i < points.Count; i++) {
				path[i] = new Vector3((points[i].x - centroid.x) * factor, (centroid.y - points[i].y) * factor, 0f);
			}

			return path;
		}
	}
}
