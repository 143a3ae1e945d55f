// Stand-in for the Unity engine: ControllerColliderHit, what a CharacterController ran into. The stand-in's physics sends none.
namespace UnityEngine
{
	public class ControllerColliderHit
	{
	}
}
