// Stand-in for the Unity engine: UnityEvent, a list of callbacks with no argument.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent
	{
		// Run-time listeners only, so not serialized; made when first needed.
		[NonSerialized]
		private List<UnityAction> calls;

		private List<UnityAction> Calls
		{
			get
			{
				if (calls == null)
				{
					calls = new List<UnityAction>();
				}
				return calls;
			}
		}

		public void AddListener(UnityAction call)
		{
			Calls.Add(call);
		}

		/// <summary> Removes every registration of this callback. </summary>
		public void RemoveListener(UnityAction call)
		{
			Calls.RemoveAll(c => c == call);
		}

		public void RemoveAllListeners()
		{
			Calls.Clear();
		}

		/// <summary> Calls the listeners in the order they were added; changes during the call apply next time. </summary>
		public void Invoke()
		{
			foreach (UnityAction call in Calls.ToArray())
			{
				call();
			}
		}
	}
}
