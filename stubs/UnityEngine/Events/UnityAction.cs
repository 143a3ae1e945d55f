// Stand-in for the Unity engine: UnityAction, a callback with no argument.
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
