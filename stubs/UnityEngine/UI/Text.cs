// Stand-in for Unity UI: Text. Draws nothing; keeps its string.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text = "";
	}
}
