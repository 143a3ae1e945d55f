using System;

/// <summary>
/// Names an animation (or animator trigger, by tag) that an ability plays.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class UsesAnimationAttribute : Attribute
{
	public enum MoveType
	{
		All
	}

	public string name;
	public string description;
	public MoveType moveType;

	public string tag { get; set; }

	public UsesAnimationAttribute(string name, string description, MoveType moveType)
	{
		this.name = name;
		this.description = description;
		this.moveType = moveType;
	}
}
