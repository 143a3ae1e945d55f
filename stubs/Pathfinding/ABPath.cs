// Stand-in for the A* pathfinding plug-in: a path from one point to another.
using UnityEngine;

namespace Pathfinding
{
	public class ABPath : Path
	{
		/// <summary>
		/// The start point as requested.
		/// </summary>
		public Vector3 originalStartPoint;
	}
}
