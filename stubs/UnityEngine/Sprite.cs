// Stand-in for the Unity engine: Sprite, an image asset; holds nothing but its name.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}
}
