// Stand-in for the Unity engine: a character controller; Move moves the transform, with no collision response.
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		public void Move(Vector3 motion)
		{
			transform.position += motion;
		}

		internal override bool Round
		{
			get { return true; }
		}

		internal override void LocalBox(out Vector3 center, out Vector3 halfSize)
		{
			center = this.center;
			halfSize = new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius);
		}
	}
}
