// Stand-in for the Unity engine: assets by path; the start registers them.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			return assets.TryGetValue(path, out Object asset) ? asset as T : null;
		}

		/// <summary> Stand-in only: what Load returns for that path </summary>
		public static void Register(string path, Object asset)
		{
			assets[path] = asset;
		}

		internal static void Clear()
		{
			foreach (Object asset in assets.Values)
			{
				asset.destroyed = true;
			}
			assets.Clear();
		}
	}
}
