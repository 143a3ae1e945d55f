// Stand-in for the Unity engine: Canvas, the root of a UI; keeps the camera of a world-space canvas.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		[SerializeField]
		private Camera m_Camera;

		public Camera worldCamera
		{
			get { return m_Camera; }
			set { m_Camera = value; }
		}
	}
}
