// Stand-in for the Unity engine: a running coroutine, resumed by the frame loop.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		private int resumeFrame;
		private double resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Due
		{
			get { return Time.frameCount >= resumeFrame && Time.timeAsDouble >= resumeTime; }
		}

		/// <summary> Runs to the next yield; a null yield waits a frame, WaitForSeconds waits scaled time </summary>
		internal void Step()
		{
			if (!routine.MoveNext())
			{
				owner.coroutines.Remove(this);
				return;
			}

			resumeFrame = Time.frameCount + 1;
			resumeTime = routine.Current is WaitForSeconds wait ? Time.timeAsDouble + wait.seconds : 0;
		}
	}
}
