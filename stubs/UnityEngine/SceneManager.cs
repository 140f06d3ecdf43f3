// Stand-in for UnityEngine.SceneManagement: scenes are built by the host's registered builders;
// a load takes effect at the start of the next frame (see README.md).
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public static class SceneManager
	{
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Engine.s_pendingLoads.Add((sceneName, mode));
		}
	}
}
