// Stand-in for the A* pathfinding plug-in: its vector helpers.
using UnityEngine;

namespace Pathfinding
{
	public static class VectorMath
	{
		/// <summary>
		/// Factor of the point's projection on the line: 0 at lineStart, 1 at lineEnd, not clamped.
		/// A zero-length line gives 0.
		/// </summary>
		public static float ClosestPointOnLineFactor(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
		{
			Vector3 dir = lineEnd - lineStart;
			float sqrMagn = dir.sqrMagnitude;
			if (sqrMagn <= 0.000001f)
			{
				return 0;
			}
			return Vector3.Dot(point - lineStart, dir) / sqrMagn;
		}
	}
}
