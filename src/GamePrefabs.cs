using UnityEngine;

/// <summary>
/// The game's prefabs and clips: the GamePrefabsSO asset in Resources ("GamePrefabs").
/// </summary>
public static class GamePrefabs
{
	private static GamePrefabsSO prefabs;

	public static GamePrefabsSO Prefabs
	{
		get
		{
			if (prefabs == null)
			{
				prefabs = Resources.Load<GamePrefabsSO>("GamePrefabs");
			}

			return prefabs;
		}
	}
}
