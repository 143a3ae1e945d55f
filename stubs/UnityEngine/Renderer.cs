// Stand-in for the Unity engine: Renderer. Draws nothing; keeps its materials.
namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] materialList = new Material[0];

		/// <summary> The first material, or null when there is none. Setting it leaves that one only. </summary>
		public Material sharedMaterial
		{
			get { return materialList.Length > 0 ? materialList[0] : null; }
			set { materialList = new Material[] { value }; }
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
			get { return (Material[])materialList.Clone(); }
			set { materialList = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
	}
}
