// Stand-in for the Unity engine: a collider, seen by the plain physics as a box in its object's space.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		/// <summary> A capsule is round about its Y axis, so its box keeps to the world axes when it turns </summary>
		internal virtual bool Round
		{
			get { return false; }
		}

		/// <summary> The box's centre and half size in the object's own space </summary>
		internal abstract void LocalBox(out Vector3 center, out Vector3 halfSize);
	}
}
