// Stand-in for the Unity engine: ContactPoint, one point where two colliders touch.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 normal { get; set; }
	}
}
