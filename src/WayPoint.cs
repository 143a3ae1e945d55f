using UnityEngine;

/// <summary>
/// A tile of the battle grid. A unit standing on it is its currentAnimal; an occupied tile is
/// untagged, so the path graph leaves it out.
/// </summary>
public class WayPoint : MonoBehaviour
{
	public Animal currentAnimal;
}
