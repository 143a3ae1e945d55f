// Stand-in for the Unity engine: Animator. Runs no animation; keeps the parameters it is given.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		private readonly HashSet<string> triggers = new HashSet<string>();

		/// <summary> With no state machine to use it up, a trigger stays set. </summary>
		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		/// <summary> Also true for a trigger that is set. </summary>
		public bool GetBool(string name)
		{
			bool value;
			return triggers.Contains(name) || (bools.TryGetValue(name, out value) && value);
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float value;
			return floats.TryGetValue(name, out value) ? value : 0f;
		}

		public void SetInteger(string name, int value)
		{
			ints[name] = value;
		}
	}
}
