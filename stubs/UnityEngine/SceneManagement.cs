// Stand-in for the Unity engine: scene loading. The host registers one builder per build index (its
// build settings); a load runs at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		/// <summary>The build settings: builder i makes scene i.</summary>
		public static readonly List<Action> buildSettings = new List<Action>();
		static int active = -1;
		static int pending = -1;
		static AsyncOperation pendingOperation;
		public static event Action<Scene> sceneLoaded;

		public static Scene GetActiveScene() => new Scene { buildIndex = active };

		public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			pending = sceneBuildIndex;
			return pendingOperation = new AsyncOperation();
		}

		internal static void LoadPending()
		{
			if (pending < 0 || pendingOperation != null && !pendingOperation.allowSceneActivation) return;
			int index = pending;
			pending = -1;
			pendingOperation = null;
			EngineLoop.UnloadScene();
			active = index;
			buildSettings[index]();
			sceneLoaded?.Invoke(GetActiveScene());
		}

		internal static void Reset()
		{
			active = pending = -1;
			pendingOperation = null;
		}
	}
}
