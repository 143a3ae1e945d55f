// Stand-in for the local data plug-in: the saved data is PlayerPrefs here.
using UnityEngine;

public static class LocalDataStorage
{
	public static void WriteAllToFile()
	{
		PlayerPrefs.Save();
	}
}
