// Stand-in for the A* pathfinding plug-in: the per-unit path requester (synchronous here).
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public class Seeker : MonoBehaviour
	{
		/// <summary>
		/// Told of every path this seeker finishes.
		/// </summary>
		public OnPathDelegate pathCallback;

		public int traversableTags = -1;

		private Path currentPath;
		private bool calculating;

		public bool IsDone()
		{
			return !calculating;
		}

		public Path GetCurrentPath()
		{
			return currentPath;
		}

		/// <summary>
		/// Runs A* on the scene's scanned graph from the node nearest start to the node nearest
		/// end, then hands the path to callback and to pathCallback. The path has its error set
		/// when there is no graph, no node or no way.
		/// </summary>
		public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback, int graphMask)
		{
			var p = new ABPath();
			p.originalStartPoint = start;
			currentPath = p;
			calculating = true;

			AstarPath astar = FindObjectOfType<AstarPath>();

			int startNode = astar != null ? astar.GetNearest(start) : -1;
			int endNode = astar != null ? astar.GetNearest(end) : -1;
			List<int> found = startNode >= 0 && endNode >= 0 ? astar.FindPath(startNode, endNode) : null;
			if (found == null)
			{
				p.Error();
			}
			else
			{
				foreach (int i in found)
				{
					p.vectorPath.Add(astar.nodes[i]);
				}
			}

			calculating = false;
			if (callback != null)
			{
				callback(p);
			}
			if (pathCallback != null)
			{
				pathCallback(p);
			}
			return p;
		}
	}
}
