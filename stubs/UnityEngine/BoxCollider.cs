// Stand-in for the Unity engine: a box collider.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void LocalBox(out Vector3 center, out Vector3 halfSize)
		{
			center = this.center;
			halfSize = size * 0.5f;
		}
	}
}
