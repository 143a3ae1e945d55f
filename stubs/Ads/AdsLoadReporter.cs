// Stand-in for the ads plug-in: tells AdsLoader's listeners, a frame after they were added, that the load finished.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdsLoadReporter : MonoBehaviour
{
	[NonSerialized]
	public List<Action<bool>> listeners = new List<Action<bool>>();

	void Update()
	{
		var told = new List<Action<bool>>(listeners);
		listeners.Clear();
		foreach (Action<bool> listener in told)
		{
			listener(false);
		}
	}
}
