// Stand-in for the Unity engine: touches and the mouse, set by the start (or a test) for the coming frames.
namespace UnityEngine
{
	public static class Input
	{
		private static Touch[] touchList = new Touch[0];
		private static readonly bool[] down = new bool[3];
		private static readonly bool[] up = new bool[3];

		public static Vector3 mousePosition
		{
			get;
			set;
		}

		public static int touchCount
		{
			get { return touchList.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touchList[index];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return down[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return up[button];
		}

		/// <summary> Stand-in only: a press or a release that the next frame sees </summary>
		public static void SetMouseButton(int button, bool pressed)
		{
			down[button] = pressed;
			up[button] = !pressed;
		}

		/// <summary> Stand-in only: the touches the next frames see; the first one also moves the mouse, as on a phone </summary>
		public static void SetTouches(params Touch[] touches)
		{
			touchList = touches;
			if (touches.Length > 0)
			{
				mousePosition = touches[0].position;
			}
		}

		internal static void EndFrame()
		{
			down[0] = down[1] = down[2] = false;
			up[0] = up[1] = up[2] = false;
		}

		internal static void Reset()
		{
			EndFrame();
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
