// Stand-in for the Unity engine: an upright capsule collider, taken as its bounding box.
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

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
