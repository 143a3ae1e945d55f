using System;

public abstract partial class Ability
{
	/// <summary>
	/// The ability's name and description for the editor.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class PrefixAttribute : Attribute
	{
		public enum PrefixType
		{
			None,
			Show
		}

		public string name;
		public string description;
		public PrefixType type;

		public PrefixAttribute(string name, string description = null, PrefixType type = PrefixType.None)
		{
			this.name = name;
			this.description = description;
			this.type = type;
		}
	}
}
