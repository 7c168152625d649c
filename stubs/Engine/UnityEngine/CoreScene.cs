// Stand-in for Unity's SceneManagement: scenes are builders the player registers in build order;
// a load happens at the start of the next frame: the roots not kept by DontDestroyOnLoad are destroyed,
// the builder runs with messages deferred, then the new objects get Awake and OnEnable.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0
	}

	public struct Scene : IEquatable<Scene>
	{
		readonly int m_Handle;

		internal Scene(int handle)
		{
			m_Handle = handle;
		}

		public string name
		{
			get { return SceneManager.InfoOf(m_Handle).name; }
		}

		public int buildIndex
		{
			get { return SceneManager.InfoOf(m_Handle).buildIndex; }
		}

		public bool Equals(Scene other) { return m_Handle == other.m_Handle; }
		public override bool Equals(object other) { return other is Scene && Equals((Scene)other); }
		public override int GetHashCode() { return m_Handle; }
	}

	public static class SceneManager
	{
		internal sealed class SceneInfo
		{
			public string name;
			public int buildIndex;
			public bool loaded;
		}

		sealed class PendingLoad
		{
			public int buildIndex;
			public LoadSceneMode mode;
			public AsyncOperation operation;
		}

		internal const int DontDestroyHandle = -1;

		static readonly List<string> s_Names = new List<string>();
		static readonly List<Action> s_Builders = new List<Action>();
		static readonly Dictionary<int, SceneInfo> s_Infos = new Dictionary<int, SceneInfo>();
		static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
		static int s_ActiveHandle;
		static int s_NextHandle = 1;
		static int s_BuildingHandle;

		static SceneManager()
		{
			ResetState();
		}

		/// <summary>Registers a scene's builder; build index = registration order (a name registered again keeps its index).</summary>
		public static void RegisterScene(string name, Action build)
		{
			int i = s_Names.IndexOf(name);
			if (i >= 0)
			{
				s_Builders[i] = build;
				return;
			}
			s_Names.Add(name);
			s_Builders.Add(build);
		}

		internal static SceneInfo InfoOf(int handle)
		{
			SceneInfo info;
			return s_Infos.TryGetValue(handle, out info) ? info : new SceneInfo { name = "", buildIndex = -1, loaded = false };
		}

		/// <summary>The scene new GameObjects go into: the one being built, else the active one.</summary>
		internal static int CurrentHandleForNewObjects
		{
			get { return s_BuildingHandle != 0 ? s_BuildingHandle : s_ActiveHandle; }
		}

		public static Scene GetActiveScene()
		{
			return new Scene(s_ActiveHandle);
		}

		static int IndexOf(string sceneName)
		{
			int i = s_Names.IndexOf(sceneName);
			if (i < 0)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
			}
			return i;
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			int i = IndexOf(sceneName);
			if (i >= 0)
			{
				Queue(i, mode, null);
			}
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			int i = IndexOf(sceneName);
			if (i < 0)
			{
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			// The returned operation completes in one step at the start of the next frame, whereas
			// Unity's asynchronous load progresses over several frames.
			Queue(i, mode, op);
			return op;
		}

		static void Queue(int buildIndex, LoadSceneMode mode, AsyncOperation op)
		{
			s_Pending.Add(new PendingLoad { buildIndex = buildIndex, mode = mode, operation = op });
		}

		/// <summary>Start of a frame: runs the loads asked for before it.</summary>
		internal static void ProcessPendingLoads()
		{
			if (s_Pending.Count == 0)
			{
				return;
			}
			PendingLoad[] pending = s_Pending.ToArray();
			foreach (PendingLoad p in pending)
			{
				s_Pending.Remove(p);
				LoadNow(p.buildIndex, p.mode);
				if (p.operation != null)
				{
					p.operation.Complete();
				}
			}
		}

		static void LoadNow(int buildIndex, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject root in Engine.AllRoots())
				{
					if (root.m_SceneHandle != DontDestroyHandle)
					{
						Engine.DestroyNow(root);
					}
				}
				foreach (KeyValuePair<int, SceneInfo> p in s_Infos)
				{
					if (p.Key != DontDestroyHandle)
					{
						p.Value.loaded = false;
					}
				}
			}
			int handle = s_NextHandle++;
			string name = s_Names[buildIndex];
			s_Infos[handle] = new SceneInfo { name = name, buildIndex = buildIndex, loaded = true };
			if (mode == LoadSceneMode.Single)
			{
				s_ActiveHandle = handle;
				Time.s_LevelLoadTime = Time.s_Time;
			}
			Engine.BeginBuild();
			int previousBuilding = s_BuildingHandle;
			s_BuildingHandle = handle;
			try
			{
				Action build = s_Builders[buildIndex];
				if (build != null)
				{
					build();
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				s_BuildingHandle = previousBuilding;
				Engine.EndBuild();
			}
			Engine.RaiseSceneLoaded(name);
		}

		internal static void ResetState()
		{
			s_Names.Clear();
			s_Builders.Clear();
			s_Infos.Clear();
			s_Pending.Clear();
			s_Infos[0] = new SceneInfo { name = "", buildIndex = -1, loaded = true };
			s_Infos[DontDestroyHandle] = new SceneInfo { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
			s_ActiveHandle = 0;
			s_NextHandle = 1;
			s_BuildingHandle = 0;
		}
	}
}
