// Plain stand-in for Unity's UnityEngine.SceneManagement (not the engine): the host registers
// one scene builder per build index; LoadScene runs it through Engine.LoadScene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name => "Scene" + buildIndex;
		public bool isLoaded => true;
		public bool IsValid() => true;
	}

	public static class SceneManager
	{
		static readonly Dictionary<int, Action> builds = new Dictionary<int, Action>();
		static int active;
		public static void Register(int buildIndex, Action build) => builds[buildIndex] = build;
		public static int sceneCountInBuildSettings => builds.Count;
		public static Scene GetActiveScene() => new Scene { buildIndex = active };
		// At the end of the running frame, or at once when no frame runs.
		public static void LoadScene(int sceneBuildIndex)
		{
			if (!builds.TryGetValue(sceneBuildIndex, out var build)) { Debug.LogError("Scene with build index " + sceneBuildIndex + " is not registered"); return; }
			Engine.LoadScene(() => { active = sceneBuildIndex; build(); });
		}
	}
}
