// Stand-in for the A* pathfinding plug-in: a path from one point to another.
using UnityEngine;

namespace Pathfinding
{
	public class ABPath : Path
	{
		/// <summary>
		/// The start point as requested; startPoint and endPoint are the nodes found for the two ends.
		/// </summary>
		public Vector3 originalStartPoint;
		public Vector3 startPoint;
		public Vector3 endPoint;
	}
}
