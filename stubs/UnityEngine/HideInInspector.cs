// Stand-in for the Unity engine: HideInInspector, a saved field the inspector does not show.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class HideInInspector : Attribute
	{
	}
}
