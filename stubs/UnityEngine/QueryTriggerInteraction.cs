// Stand-in for the Unity engine: QueryTriggerInteraction, whether a physics query hits trigger colliders.
namespace UnityEngine
{
	public enum QueryTriggerInteraction
	{
		UseGlobal,
		Ignore,
		Collide
	}
}
