// Stand-in for the Unity engine: PropertyAttribute, the base of field attributes that the inspector draws.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
	}
}
