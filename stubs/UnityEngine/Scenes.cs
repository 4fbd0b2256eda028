// Stand-in for Unity's scene loading (UnityEngine.SceneManagement, AsyncOperation). Unity is not rebuilt:
// a load, done on the next frame, destroys what isn't DontDestroyOnLoad, makes the named scene active, raises
// sceneLoaded so the host can build the scene's objects, and sends OnLevelWasLoaded to the objects that stayed.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		static Scene active;
		static (int index, AsyncOperation operation)? pending;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() => active;

		public static void LoadScene(string sceneName) => LoadSceneAsync(Array.IndexOf(Engine.buildScenes, sceneName));

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.buildScenes.Length)
			{
				Debug.LogError("Scene " + sceneBuildIndex + " is not in the build");
				return new AsyncOperation();
			}
			pending = (sceneBuildIndex, new AsyncOperation());
			return pending.Value.operation;
		}

		internal static void LoadPending()
		{
			if (pending == null) return;
			var (index, operation) = pending.Value;
			pending = null;
			var stayed = Engine.objects.Where(o => o.transform.root.gameObject.dontDestroyOnLoad).ToArray();
			foreach (var go in Engine.objects.Where(o => o.transform.parent is null && !o.dontDestroyOnLoad).ToArray())
				Object.Destroy(go);
			active = new Scene { name = Engine.buildScenes[index], buildIndex = index };
			operation.isDone = true;
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
			foreach (var go in stayed.Where(o => o)) go.SendMessage("OnLevelWasLoaded", index);
		}

		internal static void Reset()
		{
			active = default;
			pending = null;
			sceneLoaded = null;
		}
	}
}
