using UnityEngine;

/// <summary>
/// The build settings: the three scenes in build order and the assets under Resources.
/// </summary>
public static class Scenes
{
	public const int Loading = 0;
	public const int Menu = 1;
	public const int Battle = 2;

	/// <summary>
	/// Registers the scene builders, the bot prefabs and the GamePrefabs asset. Call it after
	/// Engine.Reset(), which drops them.
	/// </summary>
	public static void Register()
	{
		Art.Create();
		BotPrefabs.Create();

		GamePrefabsSO prefabs = ScriptableObject.CreateInstance<GamePrefabsSO>();
		prefabs.name = "GamePrefabs";
		prefabs.gameMusic = Art.GameMusic;
		prefabs.winSound = Art.WinSound;
		prefabs.loseSound = Art.LoseSound;
		Resources.Register("GamePrefabs", prefabs);

		Engine.RegisterScene(Loading, LoadingScene.Build);
		Engine.RegisterScene(Menu, MenuScene.Build);
		Engine.RegisterScene(Battle, BattleScene.Build);
	}
}
