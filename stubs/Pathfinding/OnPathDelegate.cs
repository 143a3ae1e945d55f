// Stand-in for the A* pathfinding plug-in: the path callback delegate.
namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);
}
