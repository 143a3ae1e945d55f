// Stand-in for the A* pathfinding plug-in: the scene's graph holder (a point graph of the "WayPoint" objects).
using System.Collections.Generic;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	/// <summary>
	/// Two nodes are linked when they are at most this far apart.
	/// </summary>
	public float maxDistance = 1.5f;

	/// <summary>
	/// The graph of the last Scan: node positions and, per node, the indices of its linked nodes.
	/// Null before the first Scan.
	/// </summary>
	public List<Vector3> nodes;
	public List<List<int>> links;

	public static string[] FindTagNames()
	{
		return new string[0];
	}

	/// <summary>
	/// Builds the graph anew from the active objects tagged "WayPoint" (occupied waypoints are
	/// untagged, so they are left out).
	/// </summary>
	public void Scan()
	{
		nodes = new List<Vector3>();
		foreach (Transform t in FindObjectsOfType<Transform>())
		{
			if (t.gameObject.activeInHierarchy && t.CompareTag("WayPoint"))
			{
				nodes.Add(t.position);
			}
		}

		links = new List<List<int>>();
		float maxSqr = maxDistance * maxDistance;
		for (int i = 0; i < nodes.Count; i++)
		{
			var l = new List<int>();
			for (int j = 0; j < nodes.Count; j++)
			{
				if (i != j && (nodes[i] - nodes[j]).sqrMagnitude <= maxSqr)
				{
					l.Add(j);
				}
			}
			links.Add(l);
		}
	}

	/// <summary>
	/// Index of the node nearest to the point, or -1 when the graph has no nodes.
	/// </summary>
	public int GetNearest(Vector3 point)
	{
		int best = -1;
		float bestSqr = float.MaxValue;
		for (int i = 0; nodes != null && i < nodes.Count; i++)
		{
			float d = (nodes[i] - point).sqrMagnitude;
			if (d < bestSqr)
			{
				bestSqr = d;
				best = i;
			}
		}
		return best;
	}

	/// <summary>
	/// A* over the graph with the straight distance as cost and heuristic. Returns the node
	/// indices from start to end, or null when end can't be reached.
	/// </summary>
	public List<int> FindPath(int start, int end)
	{
		int n = nodes.Count;
		var g = new float[n];
		var parent = new int[n];
		var closed = new bool[n];
		var open = new List<int>();
		for (int i = 0; i < n; i++)
		{
			g[i] = float.MaxValue;
			parent[i] = -1;
		}
		g[start] = 0;
		open.Add(start);

		while (open.Count > 0)
		{
			// The open node with the lowest g + h; the graphs here are small, so a list will do.
			int bestIndex = 0;
			float bestF = float.MaxValue;
			for (int k = 0; k < open.Count; k++)
			{
				float f = g[open[k]] + Vector3.Distance(nodes[open[k]], nodes[end]);
				if (f < bestF)
				{
					bestF = f;
					bestIndex = k;
				}
			}
			int current = open[bestIndex];
			open.RemoveAt(bestIndex);

			if (current == end)
			{
				var result = new List<int>();
				for (int c = end; c != -1; c = parent[c])
				{
					result.Add(c);
				}
				result.Reverse();
				return result;
			}

			closed[current] = true;
			foreach (int next in links[current])
			{
				if (closed[next])
				{
					continue;
				}
				float cost = g[current] + Vector3.Distance(nodes[current], nodes[next]);
				if (cost < g[next])
				{
					if (g[next] == float.MaxValue)
					{
						open.Add(next);
					}
					g[next] = cost;
					parent[next] = current;
				}
			}
		}
		return null;
	}
}
