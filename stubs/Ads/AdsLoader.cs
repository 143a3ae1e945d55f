// Stand-in for the ads plug-in: the ads loader; the load is reported finished, with false.
using System;
using UnityEngine;

public static class AdsLoader
{
	private static AdsLoadReporter reporter;

	/// <summary>
	/// The listener is told (false) on the next frame, not inside this call.
	/// </summary>
	public static void AddOnLoadListener(Action<bool> listener)
	{
		if (reporter == null)
		{
			reporter = new GameObject("AdsLoader").AddComponent<AdsLoadReporter>();
		}
		reporter.listeners.Add(listener);
	}

	public static void RemoveOnLoadListener(Action<bool> listener)
	{
		if (reporter != null)
		{
			reporter.listeners.Remove(listener);
		}
	}
}
