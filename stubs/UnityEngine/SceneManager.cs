// Stand-in for Unity's UnityEngine.SceneManagement: loading a scene asks the host (sceneLoaded) to build it.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		internal static Scene active;

		public static Scene GetActiveScene() => active;
		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			string[] names = Engine.SceneNames;
			// An index outside the name list still requests a load, under the name "Scene" plus
			// the index; Unity instead logs an error and loads nothing.
			string n = names != null && sceneBuildIndex >= 0 && sceneBuildIndex < names.Length ? names[sceneBuildIndex] : "Scene" + sceneBuildIndex;
			Engine.RequestLoad(new Scene { name = n, buildIndex = sceneBuildIndex }, mode);
		}
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			int i = Engine.SceneNames == null ? -1 : Array.IndexOf(Engine.SceneNames, sceneName);
			Engine.RequestLoad(new Scene { name = sceneName, buildIndex = i }, mode);
		}
		internal static void RaiseLoaded(Scene s, LoadSceneMode mode) => sceneLoaded?.Invoke(s, mode);
	}
}
