// Stand-in for the Unity engine: Renderer. Draws nothing; keeps whether it is on and its materials.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		private bool m_Enabled = true;
		[SerializeField]
		private Material[] m_Materials = new Material[0];

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary> The first material, or null when there is none. Setting it leaves that one only. </summary>
		public Material sharedMaterial
		{
			get { return m_Materials != null && m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new Material[] { value }; }
		}

		/// <summary> The same as sharedMaterial here: materials are not copied per renderer. </summary>
		public Material material
		{
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}

		/// <summary> A copy of the array each time, as in Unity. </summary>
		public Material[] sharedMaterials
		{
			get { return Copy(m_Materials); }
			set { m_Materials = Copy(value); }
		}

		public Material[] materials
		{
			get { return sharedMaterials; }
			set { sharedMaterials = value; }
		}

		private static Material[] Copy(Material[] source)
		{
			if (source == null)
			{
				return new Material[0];
			}
			return (Material[])source.Clone();
		}
	}
}
