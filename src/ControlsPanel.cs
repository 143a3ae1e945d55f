/*
 * Turns pointer drags into a per-frame vector: Drag accumulates pixel deltas, and Update scales
 * them by multiplier over screen height, then clears them. PointerExit zeroes the output.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlsPanel : MonoBehaviour
{
	private static ControlsPanel instance;
	/// <summary>
	/// Searches the scene while no instance is cached, and stays null if none exists.
	/// </summary>
	public static ControlsPanel Instance
	{
		get 
		{
			if (instance == null)
			{
				instance = FindObjectOfType<ControlsPanel>();
			}
			return instance; 
		}
	}

	public Vector3 currentVector;
	private Vector2 deltaVector2;
	private Vector2 lastPoint;
	public float multiplier = 5f;
	public bool active { get; private set; }

	public void PointerDown(BaseEventData eventData)
	{
		var pointer = eventData as PointerEventData;
		lastPoint = pointer.position;
		active = true;
	}

	public void Drag(BaseEventData eventData)
	{
		var pointer = eventData as PointerEventData;
		// Last minus current, so dragging right by 10 pixels adds -10 to x.
		deltaVector2 += lastPoint - pointer.position;
		lastPoint = pointer.position;
		active = true;
	}

	public void PointerExit(BaseEventData eventData)
	{
		active = false;
		currentVector = Vector3.zero;
	}

	public void Update()
	{
		currentVector = multiplier * (Vector3)deltaVector2 / (float)Screen.height;
		deltaVector2 = Vector2.zero;
	}
}
