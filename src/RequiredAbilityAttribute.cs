using System;

/// <summary>
/// Marks an ability that needs another ability on the same animal.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequiredAbilityAttribute : Attribute
{
	public Type abilityType;

	public RequiredAbilityAttribute(Type abilityType)
	{
		this.abilityType = abilityType;
	}
}
