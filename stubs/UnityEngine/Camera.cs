// Stand-in for the Unity engine: a camera that maps screen points to rays and back; it renders nothing.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;

		/// <summary> The first enabled camera tagged "MainCamera" </summary>
		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		/// <summary> The half size of the view at a distance of one unit (perspective) or anywhere (orthographic) </summary>
		private Vector2 HalfView()
		{
			float halfHeight = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(halfHeight * aspect, halfHeight);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector2 half = HalfView();
			Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * half.x, (position.y / Screen.height * 2f - 1f) * half.y, 0);
			if (orthographic)
			{
				return new Ray(transform.TransformPoint(local), transform.forward);
			}
			return new Ray(transform.position, transform.rotation * (local + Vector3.forward));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfView();
			float scale = orthographic ? 1f : local.z;
			return new Vector3((local.x / scale / half.x + 1f) * 0.5f * Screen.width, (local.y / scale / half.y + 1f) * 0.5f * Screen.height, local.z);
		}
	}
}
