// Stand-in for the Unity engine: ControllerColliderHit, what a CharacterController ran into. The stand-in's physics sends none.
namespace UnityEngine
{
	public class ControllerColliderHit
	{
		public Collider collider { get; set; }

		public Vector3 point { get; set; }

		public Vector3 normal { get; set; }

		public GameObject gameObject
		{
			get { return collider != null ? collider.gameObject : null; }
		}
	}
}
