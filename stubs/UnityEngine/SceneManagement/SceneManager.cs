// Stand-in for the Unity engine: scene loading by build index, through the builders that the start registered.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary> The scene is swapped at the end of the frame </summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.RequestScene(sceneBuildIndex);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = Engine.activeScene };
		}
	}
}
