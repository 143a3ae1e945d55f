// Stand-in for the Unity engine: saved preferences, kept in memory and written to a file on Save. The file's path is a
// setting (FilePath, or the PLAYERPREFS_FILE environment variable), so runs and tests don't share progress.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;
		private static string filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.prefs";

		/// <summary> Stand-in only: setting it drops the values held and loads that file when it exists </summary>
		public static string FilePath
		{
			get { return filePath; }
			set
			{
				filePath = value;
				values = null;
			}
		}

		/// <summary> Stand-in only: the keys held now </summary>
		public static IEnumerable<string> Keys
		{
			get { return Values.Keys.OrderBy(k => k, StringComparer.Ordinal).ToArray(); }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(filePath))
					{
						foreach (string[] parts in File.ReadAllLines(filePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
						{
							values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
								: parts[0] == "float" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
						}
					}
				}
				return values;
			}
		}

		private static T Get<T>(string key, T defaultValue)
		{
			return Values.TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Get(key, defaultValue);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Get(key, defaultValue);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static void Save()
		{
			File.WriteAllLines(filePath, Values.Select(pair => (pair.Value is int ? "int" : pair.Value is float ? "float" : "string")
				+ "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
		}
	}
}
