// Stand-in for the event plug-in: named events with listeners.
using System;
using System.Collections.Generic;

public static class EventManager
{
	private static readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

	public static void AddEventListener(string name, Action listener)
	{
		Action current;
		listeners.TryGetValue(name, out current);
		listeners[name] = current + listener;
	}

	public static void RemoveEventListener(string name, Action listener)
	{
		Action current;
		if (listeners.TryGetValue(name, out current))
		{
			listeners[name] = current - listener;
		}
	}

	/// <summary>
	/// Calls the listeners of that name.
	/// </summary>
	public static void TriggerEvent(string name)
	{
		Action current;
		if (listeners.TryGetValue(name, out current) && current != null)
		{
			current();
		}
	}
}
