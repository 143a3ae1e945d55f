// Stand-in for the A* pathfinding plug-in: a calculated path (points, error flag, claims).
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public class Path
	{
		/// <summary>
		/// The node positions from the start node to the end node.
		/// </summary>
		public List<Vector3> vectorPath = new List<Vector3>();
		public bool error;

		public void Error()
		{
			error = true;
		}

		public void Claim(object o)
		{
		}

		public void Release(object o)
		{
		}
	}
}
