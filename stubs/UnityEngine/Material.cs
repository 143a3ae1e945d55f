// Stand-in for the Unity engine: Material. Draws nothing; it is known by its name.
namespace UnityEngine
{
	public class Material : Object
	{
	}
}
