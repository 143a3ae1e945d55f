/*
 * Forwards a UI element's pointer down, up, drag, enter and exit events to optional callbacks,
 * passing the event and this button. It also keeps an active flag that down or enter sets and up
 * or exit clears.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlsButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IPointerEnterHandler, IPointerExitHandler
{
	public System.Action<PointerEventData, ControlsButton> Drag;
	public System.Action<PointerEventData, ControlsButton> PointerUp;
	public System.Action<PointerEventData, ControlsButton> PointerDown;
	public System.Action<PointerEventData, ControlsButton> PointerEnter;
	public System.Action<PointerEventData, ControlsButton> PointerExit;
	public bool active = false;
	public bool forward = false;

	public void OnDrag(PointerEventData data)
	{
		if (Drag != null)
			Drag(data, this);
	}

	public void OnPointerUp(PointerEventData data)
	{
		active =  false;
		if (PointerUp != null)
			PointerUp(data, this);
	}

	public void OnPointerDown(PointerEventData data)
	{
		active =  true;
		if (PointerDown != null)
			PointerDown(data, this);
	}

	public void OnPointerEnter(PointerEventData data)
	{
		// Hovering counts as active even without a press, so a pointer leaving while still held
		// clears the flag.
		active =  true;
		if (PointerEnter != null)
			PointerEnter(data, this);
	}

	public void OnPointerExit(PointerEventData data)
	{
		active =  false;
		if (PointerExit != null)
			PointerExit(data, this);
	}
}
