using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
	/// <summary> A random element; the array must not be empty </summary>
	public static T RandomItem<T>(this T[] array)
	{
		return array[Random.Range(0, array.Length)];
	}

	/// <summary> A random element; the list must not be empty </summary>
	public static T RandomItem<T>(this List<T> list)
	{
		return list[Random.Range(0, list.Count)];
	}

	/// <summary> The vector on the ground plane: y is 0 </summary>
	public static Vector3 XZ(this Vector3 v)
	{
		return new Vector3(v.x, 0f, v.z);
	}

	public static Vector3 X(this Vector3 v)
	{
		return new Vector3(v.x, 0f, 0f);
	}

	public static Vector3 Y(this Vector3 v)
	{
		return new Vector3(0f, v.y, 0f);
	}

	public static Vector3 Z(this Vector3 v)
	{
		return new Vector3(0f, 0f, v.z);
	}

	/// <summary> Keeps x and y, and puts z in place of the z component (0 when left out) </summary>
	public static Vector3 XY(this Vector3 v, float z = 0f)
	{
		return new Vector3(v.x, v.y, z);
	}

	/// <summary> Keeps y and z, and puts x in place of the x component </summary>
	public static Vector3 YZ(this Vector3 v, float x)
	{
		return new Vector3(x, v.y, v.z);
	}
}
