using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the start does: a fresh world and preferences file, the start's scenes,
/// then the user's commands through the start's own command runner.
/// </summary>
public static class Play
{
	public static void Start(int scene, int seed = 1)
	{
		Engine.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "squad-test-" + Path.GetRandomFileName());
		Random.InitState(seed);
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Frame(Commands.Step);
	}

	public static string Do(string command)
	{
		return Commands.Run(command);
	}

	public static GameplayController Game
	{
		get { return GameplayController.Instance; }
	}
}
