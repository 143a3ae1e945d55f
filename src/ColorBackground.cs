/*
 * Attribute data for a field: a required color category plus an optional palette color and line
 * settings.
 */
using UnityEngine;

public class ColorBackground : PropertyAttribute {

	public MaterialColor materialColor;
	public enum ColorType{
		None,
		DebugOnly,
		ModelDependent,
		GUI,
		Susla,
	}
	public ColorType type;
	public float spaceHeight;
	public float lineHeight;
	public float lineWidth;
	/// <summary>
	/// Red unless a named argument sets it where the attribute is applied.
	/// </summary>
	public Color lineColor = Color.red;

	public ColorBackground (ColorType _type){
		type = _type;
	}

	public enum MaterialColor
	{
		None,
		RED,
		PINK,
		PURPLE,
		DEEP_PURPLE,
		INDIGO,
		BLUE,
		LIGHT_BLUE,
		CYAN,
		TEAL,
		GREEN,
		LIGHT_GREEN,
		LIME,
		YELLOW,
		AMBER,
		ORANGE,
		DEEP_ORANGE,
		BROWN,
		GREY,
		BLUE_GREY,
	}
}
