// Stand-in for Unity UI: Graphic, the base of UI elements that draw; keeps color and raycast target.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField]
		private Color m_Color = Color.white;
		[SerializeField]
		private bool m_RaycastTarget = true;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public virtual bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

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
	}
}
