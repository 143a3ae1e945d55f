// Stand-in for the Unity engine: Canvas, the root of a UI; keeps the camera of a world-space canvas.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera;
	}
}
