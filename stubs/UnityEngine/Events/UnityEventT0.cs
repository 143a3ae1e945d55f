// Stand-in for the Unity engine: UnityEvent<T0>, a list of callbacks with one argument.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent<T0>
	{
		// Run-time listeners only, so not serialized; made when first needed.
		[NonSerialized]
		private List<UnityAction<T0>> calls;

		private List<UnityAction<T0>> Calls
		{
			get
			{
				if (calls == null)
				{
					calls = new List<UnityAction<T0>>();
				}
				return calls;
			}
		}

		public void AddListener(UnityAction<T0> call)
		{
			Calls.Add(call);
		}

		/// <summary> Calls the listeners in the order they were added; changes during the call apply next time. </summary>
		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in Calls.ToArray())
			{
				call(arg0);
			}
		}
	}
}
