// Stand-in for the Unity engine: a ray with a normalized direction.
namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 directionValue;

		public Vector3 origin;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			directionValue = direction.normalized;
		}

		public Vector3 direction
		{
			get { return directionValue; }
			set { directionValue = value.normalized; }
		}

		public Vector3 GetPoint(float distance)
		{
			return origin + directionValue * distance;
		}
	}
}
