/*
 * Stand-in for Unity's scene management: LoadScene asks the player loop for a scene by build index.
 */
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }

		public int buildIndex { get; }
		public string name { get; }
	}

	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Player.pendingScene = sceneBuildIndex; }
		public static Scene GetActiveScene() { return Player.activeScene; }
	}
}
