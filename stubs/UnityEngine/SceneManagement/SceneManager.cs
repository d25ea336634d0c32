// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode). There are no scene files:
// a scene is built by the code registered in Host.SceneBuilders under its name; loading a scene Single destroys
// the objects of the loaded scenes (not those kept with DontDestroyOnLoad), runs the builder, then sends sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal int m_Handle;
		internal Scene(int handle) { m_Handle = handle; }
		SceneManager.Data Data => SceneManager.DataOf(m_Handle);
		public int handle => m_Handle;
		public string name => m_Handle == SceneManager.DontDestroyHandle ? "DontDestroyOnLoad" : Data?.name;
		public string path => Data == null ? null : "Assets/Scenes/" + Data.name + ".unity";
		public int buildIndex => Data?.buildIndex ?? -1;
		public bool isLoaded => m_Handle == SceneManager.DontDestroyHandle || (Data?.loaded ?? false);
		public bool IsValid() => m_Handle == SceneManager.DontDestroyHandle || Data != null;
		public int rootCount => GetRootGameObjects().Length;
		public GameObject[] GetRootGameObjects()
		{
			int h = m_Handle;
			return Host.gameObjects.FindAll(g => !g.m_Destroyed && g.transform.m_Parent == null && g.sceneHandle == h).ToArray();
		}
		public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
		public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
		public override bool Equals(object o) => o is Scene s && s.m_Handle == m_Handle;
		public override int GetHashCode() => m_Handle;
	}

	public static class SceneManager
	{
		internal const int DontDestroyHandle = -1, AssetHandle = -2;
		internal sealed class Data { public int handle; public string name; public int buildIndex; public bool loaded; }
		static readonly Dictionary<int, Data> all = new Dictionary<int, Data>();
		static readonly List<Data> loaded = new List<Data>();
		static int lastHandle;
		internal static int activeHandle, buildingHandle;

		static SceneManager() { ResetState(); }

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		internal static Data DataOf(int handle) { all.TryGetValue(handle, out Data d); return d; }
		static List<string> BuildNames() => Host.BuildOrder.Count > 0 ? Host.BuildOrder : new List<string>(Host.SceneBuilders.Keys);

		public static int sceneCount => loaded.Count;
		public static int sceneCountInBuildSettings => BuildNames().Count;
		public static Scene GetActiveScene() => new Scene(activeHandle);
		public static Scene GetSceneAt(int index) => new Scene(loaded[index].handle);
		public static Scene GetSceneByName(string name) { foreach (Data d in loaded) if (d.name == name) return new Scene(d.handle); return default(Scene); }
		public static Scene GetSceneByBuildIndex(int buildIndex) { foreach (Data d in loaded) if (d.buildIndex == buildIndex) return new Scene(d.handle); return default(Scene); }
		public static bool SetActiveScene(Scene scene)
		{
			Data d = DataOf(scene.m_Handle);
			if (d == null || !d.loaded) return false;
			Scene prev = GetActiveScene();
			activeHandle = d.handle;
			activeSceneChanged?.Invoke(prev, scene);
			return true;
		}

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { string n = NameOf(sceneBuildIndex); if (n != null) LoadScene(n, mode); }
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation { sceneName = sceneName, sceneMode = mode };
			if (Host.InFrame) Host.pendingLoads.Add(op); else DoLoad(op);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { string n = NameOf(sceneBuildIndex); return n == null ? null : LoadSceneAsync(n, mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation { sceneName = sceneName, sceneMode = mode, startFrame = Time.frameCount };
			Host.sceneOps.Add(op);
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			var op = new AsyncOperation();
			Data d = DataOf(scene.m_Handle);
			if (d == null || !d.loaded) return null;
			Unload(d);
			if (activeHandle == d.handle && loaded.Count > 0) activeHandle = loaded[0].handle;
			op.Complete();
			return op;
		}

		static string NameOf(int index)
		{
			List<string> names = BuildNames();
			if (index >= 0 && index < names.Count) return names[index];
			Debug.LogError("Cannot load scene: Invalid scene index " + index + ".");
			return null;
		}

		static void Unload(Data d)
		{
			Host.DestroyScene(d.handle);
			d.loaded = false;
			loaded.Remove(d);
			Raise(sceneUnloaded, h => h(new Scene(d.handle)));
		}

		internal static void DoLoad(AsyncOperation op)
		{
			if (op.sceneMode == LoadSceneMode.Single) foreach (Data old in loaded.ToArray()) Unload(old);
			var d = new Data { handle = ++lastHandle, name = op.sceneName, buildIndex = BuildNames().IndexOf(op.sceneName), loaded = true };
			all[d.handle] = d;
			loaded.Add(d);
			Scene prev = GetActiveScene();
			if (op.sceneMode == LoadSceneMode.Single || loaded.Count == 1) { activeHandle = d.handle; Time.s_LevelLoad = Time.s_Time; }
			int saved = buildingHandle;
			buildingHandle = d.handle;
			try
			{
				if (Host.SceneBuilders.TryGetValue(op.sceneName, out Action build)) build();
				else Debug.LogWarning("Scene '" + op.sceneName + "' has no builder in Host.SceneBuilders: loaded empty.");
			}
			catch (Exception e) { Host.Report(e, null); }
			finally { buildingHandle = saved; }
			if (activeHandle != prev.m_Handle) Raise(activeSceneChanged, h => h(prev, new Scene(d.handle)));
			Raise(sceneLoaded, h => h(new Scene(d.handle), op.sceneMode));
			op.Complete();
		}

		static void Raise<T>(T handlers, Action<T> call) where T : Delegate
		{
			if (handlers == null) return;
			foreach (Delegate h in handlers.GetInvocationList())
			{
				try { call((T)h); }
				catch (Exception e) { Host.Report(e, null); }
			}
		}

		internal static void ResetState()
		{
			all.Clear();
			loaded.Clear();
			var d = new Data { handle = ++lastHandle, name = "", buildIndex = -1, loaded = true };
			all[d.handle] = d;
			loaded.Add(d);
			activeHandle = d.handle;
			buildingHandle = 0;
		}
	}
}
