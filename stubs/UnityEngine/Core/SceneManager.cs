// Stand-in for UnityEngine.SceneManagement (Unity engine is not available here): LoadScene happens at the end of the
// frame: the objects not kept by DontDestroyOnLoad are destroyed, the active scene is renamed, and the host's
// SceneManager.SceneBuilder(name) builds the new scene's objects.
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string sceneName;
		public string name { get { return sceneName; } }
		public GameObject[] GetRootGameObjects()
		{
			if (sceneName != SceneManager.activeName) return new GameObject[0];
			return EngineLoop.roots.FindAll(g => !g.destroyed && !g.dontDestroyOnLoad).ToArray();
		}
	}

	public static class SceneManager
	{
		internal static string activeName = "";
		static string pending;

		// Set by the host: builds the objects of the named scene (called after the old scene's objects are destroyed).
		public static Action<string> SceneBuilder;

		public static Scene GetActiveScene() { return new Scene { sceneName = activeName }; }
		public static void LoadScene(string sceneName) { pending = sceneName; }

		internal static void ProcessPendingLoad()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			foreach (GameObject go in EngineLoop.roots.ToArray())
				if (go && !go.dontDestroyOnLoad) go.DestroyNow();
			activeName = name;
			try { SceneBuilder?.Invoke(name); }
			catch (Exception e) { Debug.LogException(e); }
		}
		internal static void ResetState() { pending = null; activeName = ""; }
	}
}
