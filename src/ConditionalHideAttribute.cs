using UnityEngine;

/// <summary>
/// Shows a field in the inspector only while the bool field named conditionalSourceField is set.
/// hideInInspector hides it instead of greying it out.
/// </summary>
public class ConditionalHideAttribute : PropertyAttribute
{
	public string conditionalSourceField;
	public bool hideInInspector;

	public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
	{
		this.conditionalSourceField = conditionalSourceField;
		this.hideInInspector = hideInInspector;
	}
}
