using UnityEngine;

using elbeRo.Attributes;
using elbeRo.Extensions;
using elbeRo.Singleton;

namespace HorseHotel.GameLogic.World
{
	/// <summary>
	/// Rectangle in local space that marks the playable world.
	/// </summary>
	[AddComponentMenu("HorseHotel/GameLogic/World/WorldBounds")]
	public sealed class WorldBounds : WeakMonoBehaviourSingleton<WorldBounds>
	{
		// Public Properties

		/// <summary>
		/// Local Bounds of the World Rect
		/// </summary>
		public Rect LocalBounds
		{
			get { return bounds; }
		}

		/// <summary>
		/// Corner points in world space
		/// </summary>
		public Vector3[] WorldPoints
		{
			get
			{
				// The points are recomputed on each access, so they follow the transform as it
				// moves, and each call allocates a new array.
				Matrix4x4 localToWorld = transform.localToWorldMatrix;

				Vector3[] points = new Vector3[4];

				for (int i = 0; i < 4; i++)
				{
					Vector2 point = bounds.GetLocalRectPoint(i);

					points[i] = localToWorld.MultiplyPoint(point);
				}

				return points;
			}
		}

		// Unity Callbacks

		protected override void OnStart()
		{
			base.OnStart();

			// If no object root is assigned, this transform is used instead.
			if (!objectRoot)
			{
				objectRoot = cachedTransform;
			}
		}

		// Serialized Fields

		[SerializeField]
		private Transform uiRoot;

		[SerializeField]
		private Transform objectRoot;

		[SerializeField]
		private Rect bounds;
	}
}
