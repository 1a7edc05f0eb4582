using UnityEngine;

namespace elbeRo.Math
{
	/// <summary>
	/// Each outcode bit marks one side of the rectangle that a point lies beyond. A segment whose
	/// two end codes share a bit lies wholly outside.
	/// </summary>
	public static class CohenSutherland  { //Line reject https://en.wikipedia.org/wiki/Cohen%E2%80%93Sutherland_algorithm
		const byte INSIDE = 0; // 0000
		const byte LEFT = 1;   // 0001
		const byte RIGHT = 2;  // 0010
		const byte BOTTOM = 4; // 0100
		const byte TOP = 8;    // 1000

		// Compute the bit code for a point (x, y) using the clip rectangle
		// bounded diagonally by (xmin, ymin), and (xmax, ymax)
		private static byte ComputeOutCode (Rect extents, float x, float y)
		{
			// initialized as being inside of clip window
			byte code = INSIDE;
			
			// Comparisons are strict, so points on an edge count as inside. Left and right exclude
			// each other, as do bottom and top. A point that is left and above gives LEFT|TOP = 9.
			if (x < extents.xMin){ // to the left of clip window
				code |= LEFT;
			} else if (x > extents.xMax) {  // to the right of clip window
				code |= RIGHT;
			}
			
			if (y < extents.yMin){  // below the clip window
				code |= BOTTOM;
			} else if (y > extents.yMax) { // above the clip window
				code |= TOP;
			}
			
			return code;
		}
	}
}
