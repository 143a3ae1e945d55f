// Stand-in for the Unity engine: the base of every script, with its coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool live;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary> Runs the routine at once up to its first yield; the frame loop resumes it </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		/// <summary> Stops only the routine given, not another one made by the same method </summary>
		public void StopCoroutine(IEnumerator routine)
		{
			coroutines.RemoveAll(c => c.routine == routine);
		}

		public void StopCoroutine(Coroutine coroutine)
		{
			coroutines.Remove(coroutine);
		}
	}
}
