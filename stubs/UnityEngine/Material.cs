// Stand-in for the Unity engine: Material. Draws nothing; keeps its name and color.
namespace UnityEngine
{
	public class Material : Object
	{
		[SerializeField]
		private Color m_Color = Color.white;

		public Material()
		{
		}

		/// <summary> A copy of source: its name and color. </summary>
		public Material(Material source)
		{
			name = source.name;
			m_Color = source.m_Color;
		}

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}
}
