/*
 * Pairs a 2D Rect with a rotation, and is serializable so Unity can store it.
 */
using UnityEngine;

namespace elbeRo.Math
{
	[System.Serializable]
	public class Rect3D  {
		public Quaternion rotation;
		public Rect rect;

		
		public Rect3D (Rect rect,Quaternion rotation){
			this.rotation=rotation;
			this.rect=rect;
		}
	}
}
