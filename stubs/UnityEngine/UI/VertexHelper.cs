// Stand-in for Unity UI: VertexHelper, the vertices a Graphic hands to the canvas; only their count is kept.
namespace UnityEngine.UI
{
	public class VertexHelper
	{
		public int currentVertCount;

		public void Clear()
		{
			currentVertCount = 0;
		}
	}
}
