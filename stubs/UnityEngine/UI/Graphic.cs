// Stand-in for Unity UI: Graphic, the base of UI elements that draw.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		/// <summary> The object's RectTransform; a plain Transform is swapped for one first. </summary>
		public RectTransform rectTransform
		{
			get
			{
				RectTransform rect = transform as RectTransform;
				if (rect == null)
				{
					rect = gameObject.AddComponent<RectTransform>();
				}
				return rect;
			}
		}

		/// <summary> Fills the mesh the canvas would draw: by default a quad over the rect. Nothing draws here. </summary>
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			vh.currentVertCount = 4;
		}
	}
}
