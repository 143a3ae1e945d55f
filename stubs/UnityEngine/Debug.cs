// Stand-in for the Unity engine: the console log.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Context is ignored; Unity's editor highlights it.
		/// </summary>
		public static void Log(object message, Object context = null)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message, Object context = null)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message, Object context = null)
		{
			Console.WriteLine("Error: " + message);
		}
	}
}
