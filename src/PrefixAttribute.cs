using UnityEngine;

/// <summary>
/// A label shown before a field in the inspector.
/// </summary>
public class PrefixAttribute : PropertyAttribute
{
	public string prefix;

	public PrefixAttribute(string prefix)
	{
		this.prefix = prefix;
	}
}
