// Stand-in for the Unity engine: a rigidbody; a non-kinematic one moves by its velocity each physics step.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
	}
}
