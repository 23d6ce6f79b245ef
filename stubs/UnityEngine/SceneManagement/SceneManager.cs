// Stand-in for the Unity engine's SceneManager (UnityEngine.SceneManagement). Scenes are not written:
// every scene loads empty. A Single load destroys every root object not kept by DontDestroyOnLoad;
// an Additive load adds an empty scene. Loads are carried out at the end of the frame (LoadScene) or
// once allowSceneActivation holds (LoadSceneAsync), then sceneLoaded and OnLevelWasLoaded fire.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal sealed class SceneRecord
		{
			public int handle;
			public string name;
			public string path;
			public int buildIndex;
			public readonly List<GameObject> roots = new List<GameObject>();
		}

		private sealed class PendingLoad
		{
			public string name;
			public LoadSceneMode mode;
			public AsyncOperation op;
		}

		internal static readonly List<string> s_BuildNames = new List<string> { "Startup" };

		private static readonly List<SceneRecord> s_Loaded = new List<SceneRecord>();
		private static readonly Dictionary<int, SceneRecord> s_ByHandle = new Dictionary<int, SceneRecord>();
		private static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
		private static SceneRecord s_Active;
		private static SceneRecord s_DontDestroy;
		private static int s_NextHandle = 1;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static SceneRecord RecordOf(int handle)
		{
			EnsureStarted();
			SceneRecord r;
			return s_ByHandle.TryGetValue(handle, out r) ? r : null;
		}

		private static void EnsureStarted()
		{
			if (s_Active == null)
			{
				s_Active = NewRecord(s_BuildNames.Count > 0 ? s_BuildNames[0] : "Startup");
				s_Loaded.Add(s_Active);
			}
		}

		private static SceneRecord NewRecord(string name)
		{
			SceneRecord r = new SceneRecord();
			r.handle = s_NextHandle++;
			r.name = name;
			// Any name gets a build index here and is added to s_BuildNames if new, so loading a
			// name that is not in the list still succeeds in this stub; Unity instead logs an
			// error and loads nothing for a scene missing from the build settings.
			r.buildIndex = BuildIndexOf(name, true);
			r.path = "Assets/Scenes/" + name + ".unity";
			s_ByHandle[r.handle] = r;
			return r;
		}

		private static int BuildIndexOf(string name, bool add)
		{
			int i = s_BuildNames.IndexOf(name);
			if (i < 0 && add)
			{
				s_BuildNames.Add(name);
				i = s_BuildNames.Count - 1;
			}
			return i;
		}

		// ---- placing objects ----

		// Puts a GameObject built outside every scene (new, or a finished clone) into a scene
		// (the active one when null), then runs Awake/OnEnable if it is active.
		internal static void PlaceInScene(GameObject go, SceneRecord scene)
		{
			EnsureStarted();
			SetSceneOfHierarchy(go, scene ?? s_Active);
			if (go.IsLive)
			{
				EngineHost.ActivateHierarchy(go);
			}
		}

		internal static void SetSceneOfHierarchy(GameObject go, SceneRecord scene)
		{
			if (go.transform.parentRaw == null)
			{
				if (go.sceneRecord != null)
				{
					go.sceneRecord.roots.Remove(go);
				}
				scene.roots.Add(go);
			}
			SetSceneRecursive(go, scene);
		}

		private static void SetSceneRecursive(GameObject go, SceneRecord scene)
		{
			bool wasOutside = go.sceneRecord == null;
			go.sceneRecord = scene;
			if (wasOutside)
			{
				EngineHost.RegisterGameObject(go);
			}
			foreach (Transform child in go.transform.children)
			{
				SetSceneRecursive(child.gameObject, scene);
			}
		}

		internal static void MoveToDontDestroyOnLoad(GameObject go)
		{
			if (go.sceneRecord == null)
			{
				return;
			}
			if (s_DontDestroy == null)
			{
				s_DontDestroy = new SceneRecord();
				s_DontDestroy.handle = s_NextHandle++;
				s_DontDestroy.name = "DontDestroyOnLoad";
				s_DontDestroy.path = "";
				s_DontDestroy.buildIndex = -1;
				s_ByHandle[s_DontDestroy.handle] = s_DontDestroy;
			}
			SetSceneOfHierarchy(go, s_DontDestroy);
		}

		// ---- queries ----

		public static Scene GetActiveScene()
		{
			EnsureStarted();
			return new Scene(s_Active.handle);
		}

		public static Scene GetSceneByName(string name)
		{
			EnsureStarted();
			foreach (SceneRecord r in s_Loaded)
			{
				if (r.name == name || r.path == name)
				{
					return new Scene(r.handle);
				}
			}
			return default(Scene);
		}

		// ---- loading ----

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Queue(sceneName, mode, null);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			Queue(sceneName, mode, op);
			return op;
		}

		private static void Queue(string name, LoadSceneMode mode, AsyncOperation op)
		{
			EnsureStarted();
			if (string.IsNullOrEmpty(name))
			{
				Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index -1");
				return;
			}
			PendingLoad p = new PendingLoad();
			p.name = name;
			p.mode = mode;
			p.op = op;
			if (op != null)
			{
				// Progress jumps straight to 0.9 when the load is queued in this stub; Unity
				// raises it step by step while the scene loads and holds it at 0.9 until
				// allowSceneActivation is set.
				op.m_Progress = 0.9f;
			}
			s_Pending.Add(p);
		}

		// Called by the host at the end of each frame.
		internal static void ProcessPendingLoads()
		{
			EnsureStarted();
			while (s_Pending.Count > 0)
			{
				PendingLoad p = s_Pending[0];
				if (p.op != null && !p.op.allowSceneActivation)
				{
					return;
				}
				s_Pending.RemoveAt(0);
				DoLoad(p.name, p.mode);
				if (p.op != null)
				{
					p.op.SetDone();
				}
			}
		}

		private static void DoLoad(string name, LoadSceneMode mode)
		{
			SceneRecord rec = NewRecord(name);
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneRecord r in s_Loaded.ToArray())
				{
					Unload(r);
				}
				s_Loaded.Clear();
				s_Loaded.Add(rec);
				s_Active = rec;
				Time.s_LevelLoadTime = Time.s_Time;
			}
			else
			{
				s_Loaded.Add(rec);
			}
			UnityAction<Scene, LoadSceneMode> loaded = sceneLoaded;
			if (loaded != null)
			{
				try
				{
					loaded(new Scene(rec.handle), mode);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			if (mode == LoadSceneMode.Single)
			{
				EngineHost.SendLevelLoaded(rec.buildIndex);
			}
		}

		private static void Unload(SceneRecord r)
		{
			foreach (GameObject root in r.roots.ToArray())
			{
				EngineHost.DestroyNow(root);
			}
			r.roots.Clear();
			s_Loaded.Remove(r);
			s_ByHandle.Remove(r.handle);
		}
	}
}
