// Stand-in for the Unity engine: Collision, what a collision message tells. The stand-in's physics sends none.
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider { get; set; }

		public ContactPoint[] contacts { get; set; }
	}
}
