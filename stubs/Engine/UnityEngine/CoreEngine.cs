// Stand-in for the Unity engine's native core: the one static world (root objects, scenes'
// membership), the frame loop the player calls, MonoBehaviour messages found by name (private ones too),
// coroutines, Invoke timers, deferred Destroy, the deferred-message build mode and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

// TypeAttributes.Serializable is the plain metadata flag of [System.Serializable] classes.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>One frame of game time.</summary>
		public const float FrameTime = 1f / 60f;

		/// <summary>Raised once per frame after Update and coroutines, before LateUpdate (tweens, Spine, Animator tick here).</summary>
		public static event Action OnFrame;

		/// <summary>Raised by Reset(); every stand-in with static state clears it here.</summary>
		public static event Action OnReset;

		/// <summary>Raised after a scene has been loaded and its objects have had Awake and OnEnable.</summary>
		public static event Action<string> OnSceneLoaded;

		const BindingFlags InstanceAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly HashSet<GameObject> s_All = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<DestroyEntry> s_DestroyQueue = new List<DestroyEntry>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_MessageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static readonly Dictionary<Type, FieldInfo[]> s_FieldCache = new Dictionary<Type, FieldInfo[]>();
		static int s_BuildDepth;
		static bool s_InFrame;

		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public bool done;
		}

		sealed class DestroyEntry
		{
			public Object target;
			public double due;
			public bool atFrameEnd;
		}

		// =====================================================================
		// The frame
		// =====================================================================

		/// <summary>One frame: time, input edges, pending scene load, Start, mouse messages, Update, Invoke timers,
		/// coroutines, OnFrame, LateUpdate, the Destroy queue, frameCount++.</summary>
		public static void Frame()
		{
			// Unlike Unity's player loop, a frame here runs no physics step and sends no
			// FixedUpdate or OnGUI.
			s_InFrame = true;
			try
			{
				// Each frame passes the fixed FrameTime to Time.Advance, where Unity would measure
				// the real time the frame took.
				Time.Advance(FrameTime);
				Input.BeginFrame();
				Guard(SceneManager.ProcessPendingLoads);
				Guard(StartPass);
				Guard(MousePass);
				Guard(() => UpdatePass("Update"));
				Guard(InvokePass);
				Guard(CoroutinePass);
				RaiseAll(OnFrame);
				Guard(() => UpdatePass("LateUpdate"));
				Guard(DestroyPass);
			}
			finally
			{
				Time.s_FrameCount++;
				Input.EndFrame();
				s_InFrame = false;
			}
		}

		/// <summary>Destroys every object at once (no messages) and clears scenes, prefabs, Time, Input and the
		/// PlayerPrefs cache; then raises OnReset.</summary>
		public static void Reset()
		{
			foreach (GameObject go in new List<GameObject>(s_All))
			{
				MarkDestroyed(go);
			}
			s_All.Clear();
			s_Roots.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_DestroyQueue.Clear();
			s_BuildDepth = 0;
			s_InFrame = false;
			Resources.ResetState();
			SceneManager.ResetState();
			Time.ResetState();
			Input.ResetState();
			PlayerPrefs.ResetCache();
			RaiseAll(OnReset);
		}

		/// <summary>Live root objects: the scenes' roots, then the DontDestroyOnLoad ones.</summary>
		public static IEnumerable<GameObject> AllRoots()
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject go in s_Roots)
			{
				if (!go.m_Destroyed && !go.m_IsAsset && go.m_SceneHandle != SceneManager.DontDestroyHandle)
				{
					result.Add(go);
				}
			}
			foreach (GameObject go in s_Roots)
			{
				if (!go.m_Destroyed && !go.m_IsAsset && go.m_SceneHandle == SceneManager.DontDestroyHandle)
				{
					result.Add(go);
				}
			}
			return result;
		}

		/// <summary>Starts building a scene or prefab: messages (Awake, OnEnable) wait until the matching EndBuild.</summary>
		public static void BeginBuild()
		{
			s_BuildDepth++;
		}

		/// <summary>Ends a build; the outermost one sends Awake and OnEnable to the new active objects in hierarchy order.</summary>
		public static void EndBuild()
		{
			if (s_BuildDepth > 0)
			{
				s_BuildDepth--;
			}
			if (s_BuildDepth == 0)
			{
				foreach (GameObject root in AllRoots())
				{
					RefreshTree(root);
				}
			}
		}

		internal static void RaiseSceneLoaded(string name)
		{
			Action<string> handlers = OnSceneLoaded;
			if (handlers == null)
			{
				return;
			}
			foreach (Delegate d in handlers.GetInvocationList())
			{
				try
				{
					((Action<string>)d)(name);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		static void RaiseAll(Action handlers)
		{
			if (handlers == null)
			{
				return;
			}
			foreach (Delegate d in handlers.GetInvocationList())
			{
				try
				{
					((Action)d)();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		static void Guard(Action pass)
		{
			try
			{
				pass();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> result = new List<MonoBehaviour>();
			foreach (GameObject go in AllLiveObjects())
			{
				foreach (Component c in go.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed)
					{
						result.Add(mb);
					}
				}
			}
			return result;
		}

		static void StartPass()
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.m_Destroyed || mb.m_Started || !mb.m_OnEnableSent)
				{
					continue;
				}
				mb.m_Started = true;
				IEnumerator routine = CallMessage(mb, "Start") as IEnumerator;
				if (routine != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
				{
					StartCoroutine(mb, routine, "Start");
				}
			}
		}

		static void UpdatePass(string message)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (!mb.m_Destroyed && mb.m_Started && mb.m_OnEnableSent)
				{
					CallMessage(mb, message);
				}
			}
		}

		/// <summary>OnMouseOver for the objects whose Collider2D is under the mouse.</summary>
		static void MousePass()
		{
			List<GameObject> hits = new List<GameObject>();
			Camera cam = Camera.main;
			if (cam != null)
			{
				Vector3 world = cam.ScreenToWorldPoint(Input.mousePosition);
				Collider2D[] colliders = Physics2D.OverlapPointAll(new Vector2(world.x, world.y));
				if (colliders != null)
				{
					foreach (Collider2D col in colliders)
					{
						if (col != null && IndexOfRef(hits, col.gameObject) < 0)
						{
							hits.Add(col.gameObject);
						}
					}
				}
			}
			// Unlike Unity, which sends mouse messages only to the nearest collider hit, every
			// object with a Collider2D under the pointer gets OnMouseOver, and this pass sends no
			// OnMouseEnter, OnMouseExit, OnMouseDown or OnMouseUp.
			foreach (GameObject go in hits)
			{
				SendToEnabled(go, "OnMouseOver");
			}
		}

		static void SendToEnabled(GameObject go, string message)
		{
			if (go == null || !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed && mb.m_OnEnableSent)
				{
					CallMessage(mb, message);
				}
			}
		}

		// =====================================================================
		// World bookkeeping
		// =====================================================================

		internal static void RegisterGameObject(GameObject go)
		{
			s_All.Add(go);
			s_Roots.Add(go);
		}

		internal static void AddRoot(GameObject go)
		{
			if (!go.m_IsAsset && !go.m_Destroyed && IndexOfRef(s_Roots, go) < 0)
			{
				s_Roots.Add(go);
			}
		}

		internal static void RemoveRoot(GameObject go)
		{
			int i = IndexOfRef(s_Roots, go);
			if (i >= 0)
			{
				s_Roots.RemoveAt(i);
			}
		}

		internal static int RootIndex(GameObject go)
		{
			int n = 0;
			foreach (GameObject r in s_Roots)
			{
				if (ReferenceEquals(r, go))
				{
					return n;
				}
				if (r.m_SceneHandle == go.m_SceneHandle && !r.m_Destroyed)
				{
					n++;
				}
			}
			return -1;
		}

		internal static void SetRootIndex(GameObject go, int index)
		{
			RemoveRoot(go);
			if (go.m_IsAsset)
			{
				return;
			}
			int n = 0;
			for (int i = 0; i < s_Roots.Count; i++)
			{
				if (s_Roots[i].m_SceneHandle == go.m_SceneHandle && !s_Roots[i].m_Destroyed)
				{
					if (n == index)
					{
						s_Roots.Insert(i, go);
						return;
					}
					n++;
				}
			}
			s_Roots.Add(go);
		}

		internal static int IndexOfRef<T>(List<T> list, T item) where T : class
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (ReferenceEquals(list[i], item))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>Every live object, depth first in hierarchy order.</summary>
		internal static List<GameObject> AllLiveObjects()
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject root in AllRoots())
			{
				AddTree(root, result);
			}
			return result;
		}

		static void AddTree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
			{
				AddTree(child.m_GameObject, into);
			}
		}

		/// <summary>Turns a freshly built prefab hierarchy into an asset: outside every scene, never sent messages.</summary>
		internal static void MakeAsset(GameObject template)
		{
			RemoveRoot(template);
			List<GameObject> tree = new List<GameObject>();
			AddTree(template, tree);
			foreach (GameObject go in tree)
			{
				go.m_IsAsset = true;
				foreach (Component c in go.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						StopCoroutines(mb, co => true);
						CancelInvokes(mb, null);
					}
				}
			}
		}

		// =====================================================================
		// Components and messages
		// =====================================================================

		/// <summary>Creates a component of type on go (no messages); gives it the serialization defaults.</summary>
		internal static Component AttachComponent(GameObject go, Type type)
		{
			// Unlike Unity, DisallowMultipleComponent is not checked, so a second component of
			// such a type is attached like any other.
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + type + "' is not a component type that can be added.");
				return null;
			}
			if (type == typeof(Transform) && go.m_Transform != null)
			{
				return go.m_Transform;
			}
			if (type == typeof(RectTransform) && go.m_Transform is RectTransform)
			{
				return go.m_Transform;
			}
			GameObject previous = Component.s_Attaching;
			Component.s_Attaching = go;
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			finally
			{
				Component.s_Attaching = previous;
			}
			c.m_GameObject = go;
			if (c is Transform)
			{
				Transform t = (Transform)c;
				Transform old = go.m_Transform;
				if (old == null)
				{
					go.m_Transform = t;
					go.m_Components.Insert(0, t);
				}
				else
				{
					ReplaceTransform(go, old, t);
				}
				return t;
			}
			go.m_Components.Add(c);
			ApplySerializationDefaults(c, c.GetType(), 0);
			return c;
		}

		/// <summary>A RectTransform taking the place of a plain Transform (same parent, children, pose).</summary>
		static void ReplaceTransform(GameObject go, Transform old, Transform t)
		{
			t.CopyFrom(old);
			t.m_Parent = old.m_Parent;
			if (old.m_Parent != null)
			{
				int i = IndexOfRef(old.m_Parent.m_Children, old);
				old.m_Parent.m_Children[i] = t;
			}
			foreach (Transform child in old.m_Children)
			{
				child.m_Parent = t;
				t.m_Children.Add(child);
			}
			old.m_Children.Clear();
			old.m_Parent = null;
			go.m_Components[IndexOfRef(go.m_Components, old)] = t;
			go.m_Transform = t;
			old.m_Destroyed = true;
		}

		/// <summary>AddComponent: required components first, then the component, then Awake/OnEnable if the object is live.</summary>
		internal static Component AddComponentWithMessages(GameObject go, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (needed != null && !needed.IsAbstract && go.GetComponent(needed) == null
						&& !(needed == typeof(RectTransform) && go.m_Transform is RectTransform))
					{
						AddComponentWithMessages(go, needed);
					}
				}
			}
			Component c = AttachComponent(go, type);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				RefreshBehaviour(mb);
			}
			return c;
		}

		static bool IsCoreBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform);
		}

		/// <summary>The instance fields of type and its bases below the engine's own base classes.</summary>
		static FieldInfo[] OwnFields(Type type)
		{
			FieldInfo[] fields;
			if (s_FieldCache.TryGetValue(type, out fields))
			{
				return fields;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType)
			{
				list.AddRange(t.GetFields(InstanceAll));
			}
			fields = list.ToArray();
			s_FieldCache[type] = fields;
			return fields;
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly;
		}

		/// <summary>Unity's serialization defaults: public and [SerializeField] fields of string, array, List and
		/// [Serializable] class type that are null become empty / new.</summary>
		static void ApplySerializationDefaults(object target, Type type, int depth)
		{
			if (depth > 7)
			{
				return;
			}
			IEnumerable<FieldInfo> fields = depth == 0 ? OwnFields(type) : AllFields(type);
			foreach (FieldInfo f in fields)
			{
				if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
				{
					continue;
				}
				Type ft = f.FieldType;
				object value = f.GetValue(target);
				try
				{
					if (value == null)
					{
						if (ft == typeof(string))
						{
							f.SetValue(target, "");
						}
						else if (ft.IsArray && ft.GetArrayRank() == 1)
						{
							f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
						}
						else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						{
							f.SetValue(target, Activator.CreateInstance(ft));
						}
						else if (IsSerializableClass(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
						{
							object created = Activator.CreateInstance(ft, true);
							ApplySerializationDefaults(created, ft, depth + 1);
							f.SetValue(target, created);
						}
					}
					else if (IsSerializableClass(value.GetType()))
					{
						ApplySerializationDefaults(value, value.GetType(), depth + 1);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(InstanceAll))
				{
					yield return f;
				}
			}
		}

		/// <summary>Sends Awake / OnEnable / OnDisable to every behaviour under go as its state now requires.</summary>
		internal static void RefreshTree(GameObject go)
		{
			if (s_BuildDepth > 0 || go == null || go.m_IsAsset)
			{
				return;
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					RefreshBehaviour(mb);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (ReferenceEquals(child.m_Parent, go.m_Transform))
				{
					RefreshTree(child.m_GameObject);
				}
			}
		}

		/// <summary>Brings one behaviour's messages up to date: Awake once when first active, OnEnable / OnDisable on
		/// changes of (active and enabled); coroutines stop when its object goes inactive.</summary>
		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (s_BuildDepth > 0 || mb.m_Destroyed)
			{
				return;
			}
			GameObject go = mb.m_GameObject;
			if (go == null || go.m_IsAsset || go.m_Destroyed)
			{
				return;
			}
			bool active = go.ActiveInTree && !go.m_Destroying;
			if (active && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				CallMessage(mb, "Awake");
				if (mb.m_Destroyed)
				{
					return;
				}
				active = go.ActiveInTree && !go.m_Destroying;
			}
			bool shouldBeEnabled = active && mb.m_Enabled && mb.m_Awoken;
			if (shouldBeEnabled && !mb.m_OnEnableSent)
			{
				mb.m_OnEnableSent = true;
				CallMessage(mb, "OnEnable");
			}
			else if (!shouldBeEnabled && mb.m_OnEnableSent)
			{
				mb.m_OnEnableSent = false;
				CallMessage(mb, "OnDisable");
			}
			if (!go.ActiveInTree && !mb.m_Destroyed)
			{
				StopCoroutines(mb, c => true);
			}
		}

		/// <summary>The method called name on the behaviour's class or a base class (private too), most derived first.</summary>
		static MethodInfo FindMethod(Type type, string name, object value, bool hasValue)
		{
			Dictionary<string, MethodInfo> cache;
			string key = hasValue ? name + "/" + (value == null ? "null" : value.GetType().FullName) : name;
			if (!s_MessageCache.TryGetValue(type, out cache))
			{
				cache = new Dictionary<string, MethodInfo>();
				s_MessageCache[type] = cache;
			}
			MethodInfo found;
			if (cache.TryGetValue(key, out found))
			{
				return found;
			}
			found = null;
			MethodInfo fallback = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(InstanceAll))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (!hasValue)
					{
						if (ps.Length == 0)
						{
							found = m;
							break;
						}
						continue;
					}
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : Accepts(ps[0].ParameterType, value)))
					{
						found = m;
						break;
					}
					if (ps.Length == 0 && fallback == null)
					{
						fallback = m;
					}
				}
			}
			found = found ?? fallback;
			cache[key] = found;
			return found;
		}

		static bool Accepts(Type parameterType, object value)
		{
			if (parameterType.IsInstanceOfType(value))
			{
				return true;
			}
			return parameterType.IsPrimitive && value is IConvertible && value.GetType().IsPrimitive;
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		static object[] Args(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0)
			{
				return null;
			}
			Type pt = ps[0].ParameterType;
			if (value != null && !pt.IsInstanceOfType(value))
			{
				value = Convert.ChangeType(value, pt);
			}
			return new object[] { value };
		}

		/// <summary>Calls a parameterless message (Awake, Update ...) if the behaviour has it; exceptions are printed.</summary>
		internal static object CallMessage(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, null, false);
			return m == null ? null : Invoke(m, mb, null);
		}

		/// <summary>SendMessage to one object: every behaviour (enabled or not) with a method of that name gets it.</summary>
		internal static bool SendMessageTo(GameObject go, string name, object value)
		{
			if (go == null || go.m_Destroyed)
			{
				return false;
			}
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
				{
					continue;
				}
				MethodInfo m = FindMethod(mb.GetType(), name, value, value != null);
				if (m == null && value == null)
				{
					m = FindMethod(mb.GetType(), name, null, true);
				}
				if (m == null)
				{
					continue;
				}
				received = true;
				object[] args;
				try
				{
					args = Args(m, value);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					continue;
				}
				Invoke(m, mb, args);
			}
			return received;
		}

		// =====================================================================
		// Coroutines
		// =====================================================================

		const int WaitFrame = 0, WaitSeconds = 1, WaitCoroutine = 2, WaitCustom = 3, WaitAsync = 4;

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			GameObject go = mb.m_GameObject;
			if (mb.m_Destroyed || go == null || !go.activeInHierarchy || go.m_Destroying)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (go != null ? go.name : "") + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_Owner = mb;
			c.m_Routine = routine;
			c.m_MethodName = methodName;
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			for (int i = s_Coroutines.Count - 1; i >= 0; i--)
			{
				Coroutine c = s_Coroutines[i];
				if (ReferenceEquals(c.m_Owner, mb) && which(c))
				{
					c.m_Done = true;
					s_Coroutines.RemoveAt(i);
				}
			}
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			int i = IndexOfRef(s_Coroutines, c);
			if (i >= 0)
			{
				s_Coroutines.RemoveAt(i);
			}
		}

		static bool OwnerAlive(Coroutine c)
		{
			MonoBehaviour mb = c.m_Owner;
			GameObject go = mb.m_GameObject;
			return !mb.m_Destroyed && go != null && !go.m_Destroyed && !go.m_Destroying && go.activeInHierarchy;
		}

		/// <summary>Runs the coroutine until it yields something to wait for (or ends).</summary>
		static void Advance(Coroutine c)
		{
			if (c.m_Running)
			{
				return;
			}
			c.m_Running = true;
			try
			{
				Step(c);
			}
			finally
			{
				c.m_Running = false;
			}
			if (c.m_Done && c.m_Stack.Count == 0)
			{
				ResumeWaitersOf(c);
			}
		}

		/// <summary>A coroutine that waited for c (yield return StartCoroutine(...)) goes on in the same frame.</summary>
		static void ResumeWaitersOf(Coroutine c)
		{
			foreach (Coroutine w in s_Coroutines.ToArray())
			{
				if (!w.m_Done && !w.m_Running && w.m_WaitKind == WaitCoroutine && ReferenceEquals(w.m_Wait, c) && OwnerAlive(w))
				{
					Advance(w);
				}
			}
		}

		static void Step(Coroutine c)
		{
			int guard = 0;
			while (!c.m_Done)
			{
				if (c.m_Stack.Count == 0)
				{
					Finish(c);
					return;
				}
				IEnumerator top = c.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.m_Done)
				{
					return;
				}
				if (!more)
				{
					c.m_Stack.Pop();
					continue;
				}
				bool wait;
				try
				{
					wait = SetWait(c, top.Current);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (wait)
				{
					return;
				}
				if (++guard > 100000)
				{
					c.m_WaitKind = WaitFrame;
					return;
				}
			}
		}

		/// <summary>Records what the coroutine yielded; false when it can go on at once (nested enumerator, done wait).</summary>
		static bool SetWait(Coroutine c, object y)
		{
			c.m_YieldFrame = s_InFrame ? Time.s_FrameCount : Time.s_FrameCount - 1;
			c.m_Wait = y;
			if (y == null)
			{
				c.m_WaitKind = WaitFrame;
				return true;
			}
			if (y is WaitForSeconds)
			{
				c.m_WaitKind = WaitSeconds;
				c.m_WaitUntil = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
				return true;
			}
			if (y is Coroutine)
			{
				if (((Coroutine)y).m_Done)
				{
					return false;
				}
				c.m_WaitKind = WaitCoroutine;
				return true;
			}
			if (y is AsyncOperation)
			{
				if (((AsyncOperation)y).isDone)
				{
					return false;
				}
				c.m_WaitKind = WaitAsync;
				return true;
			}
			if (y is CustomYieldInstruction)
			{
				if (!((CustomYieldInstruction)y).keepWaiting)
				{
					return false;
				}
				c.m_WaitKind = WaitCustom;
				return true;
			}
			if (y is IEnumerator)
			{
				c.m_Stack.Push((IEnumerator)y);
				return false;
			}
			c.m_WaitKind = WaitFrame;
			return true;
		}

		static bool Ready(Coroutine c)
		{
			if (Time.s_FrameCount <= c.m_YieldFrame)
			{
				return false;
			}
			switch (c.m_WaitKind)
			{
				case WaitSeconds:
					return Time.s_Time >= c.m_WaitUntil - 1e-5;
				case WaitCoroutine:
					return ((Coroutine)c.m_Wait).m_Done;
				case WaitAsync:
					return ((AsyncOperation)c.m_Wait).isDone;
				case WaitCustom:
					return !((CustomYieldInstruction)c.m_Wait).keepWaiting;
				default:
					return true;
			}
		}

		static void CoroutinePass()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done)
				{
					continue;
				}
				if (!OwnerAlive(c))
				{
					Finish(c);
					continue;
				}
				bool ready;
				try
				{
					ready = Ready(c);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					continue;
				}
				if (ready)
				{
					Advance(c);
				}
			}
		}

		// =====================================================================
		// Invoke
		// =====================================================================

		internal static void AddInvoke(MonoBehaviour mb, string methodName, float time)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = mb;
			e.method = methodName;
			e.due = Time.s_Time + time;
			s_Invokes.Add(e);
		}

		internal static void CancelInvokes(MonoBehaviour mb, string methodName)
		{
			foreach (InvokeEntry e in s_Invokes)
			{
				if (ReferenceEquals(e.owner, mb) && (methodName == null || e.method == methodName))
				{
					e.done = true;
				}
			}
			s_Invokes.RemoveAll(e => e.done);
		}

		static void InvokePass()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.done)
				{
					continue;
				}
				if (e.owner.m_Destroyed)
				{
					e.done = true;
					continue;
				}
				if (Time.s_Time < e.due - 1e-5)
				{
					continue;
				}
				e.done = true;
				if (FindMethod(e.owner.GetType(), e.method, null, false) == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
					continue;
				}
				CallMessage(e.owner, e.method);
			}
			s_Invokes.RemoveAll(x => x.done);
		}

		// =====================================================================
		// Destroy
		// =====================================================================

		internal static void QueueDestroy(Object obj, float t)
		{
			DestroyEntry e = new DestroyEntry();
			e.target = obj;
			e.atFrameEnd = t <= 0f;
			e.due = Time.s_Time + t;
			s_DestroyQueue.Add(e);
		}

		static void DestroyPass()
		{
			for (int round = 0; round < 100 && s_DestroyQueue.Count > 0; round++)
			{
				List<DestroyEntry> due = new List<DestroyEntry>();
				foreach (DestroyEntry e in s_DestroyQueue)
				{
					if (e.atFrameEnd || Time.s_Time >= e.due - 1e-5)
					{
						due.Add(e);
					}
				}
				if (due.Count == 0)
				{
					return;
				}
				foreach (DestroyEntry e in due)
				{
					int i = IndexOfRef(s_DestroyQueue, e);
					if (i >= 0)
					{
						s_DestroyQueue.RemoveAt(i);
					}
				}
				foreach (DestroyEntry e in due)
				{
					try
					{
						DestroyNow(e.target);
					}
					catch (Exception ex)
					{
						Debug.LogException(ex);
					}
				}
			}
		}

		/// <summary>Destroys at once: OnDisable and OnDestroy for the behaviours, then the object is gone (== null).</summary>
		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			if (obj is GameObject)
			{
				DestroyGameObject((GameObject)obj);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			}
			else if (obj is Component)
			{
				DestroyComponent((Component)obj);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		/// <summary>
		/// Unlike Unity, nothing stops the removal of a component that another one on the object
		/// needs through RequireComponent.
		/// </summary>
		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			GameObject go = c.m_GameObject;
			if (mb != null && go != null && !go.m_IsAsset)
			{
				if (mb.m_OnEnableSent)
				{
					mb.m_OnEnableSent = false;
					CallMessage(mb, "OnDisable");
				}
				if (mb.m_Awoken && !mb.m_Destroyed)
				{
					CallMessage(mb, "OnDestroy");
				}
				StopCoroutines(mb, x => true);
				CancelInvokes(mb, null);
			}
			if (go != null)
			{
				int i = IndexOfRef(go.m_Components, c);
				if (i >= 0)
				{
					go.m_Components.RemoveAt(i);
				}
			}
			c.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_Destroyed || go.m_Destroying)
			{
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			AddTree(go, tree);
			foreach (GameObject g in tree)
			{
				g.m_Destroying = true;
			}
			if (!go.m_IsAsset)
			{
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && !mb.m_Destroyed && mb.m_OnEnableSent)
						{
							mb.m_OnEnableSent = false;
							CallMessage(mb, "OnDisable");
						}
					}
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && !mb.m_Destroyed && mb.m_Awoken)
						{
							CallMessage(mb, "OnDestroy");
						}
					}
				}
			}
			Transform parent = go.m_Transform.m_Parent;
			if (parent != null)
			{
				int i = IndexOfRef(parent.m_Children, go.m_Transform);
				if (i >= 0)
				{
					parent.m_Children.RemoveAt(i);
				}
			}
			else
			{
				RemoveRoot(go);
			}
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						StopCoroutines(mb, x => true);
						CancelInvokes(mb, null);
					}
				}
				MarkDestroyed(g);
				s_All.Remove(g);
				RemoveRoot(g);
			}
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components)
			{
				c.m_Destroyed = true;
			}
		}

		/// <summary>Marks a whole hierarchy destroyed without messages (Reset, dropped prefab templates).</summary>
		internal static void MarkDestroyedTree(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			AddTree(go, tree);
			foreach (GameObject g in tree)
			{
				MarkDestroyed(g);
				s_All.Remove(g);
			}
		}

		// =====================================================================
		// Instantiate
		// =====================================================================

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject;
			if (source == null && original is Component)
			{
				source = ((Component)original).m_GameObject;
			}
			if (source == null)
			{
				return original.CloneAsset();
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject copy;
			s_BuildDepth++;
			try
			{
				copy = CopyTree(source, null, map, sources);
				foreach (Component src in sources)
				{
					CopyFields(src, (Component)map[src], map);
				}
			}
			finally
			{
				s_BuildDepth--;
			}
			copy.name = source.name + "(Clone)";
			Transform ct = copy.m_Transform;
			Transform st = source.m_Transform;
			if (parent != null)
			{
				if (worldPositionStays && !setPose)
				{
					ct.m_LocalPosition = st.position;
					ct.m_LocalRotation = st.rotation;
					ct.m_LocalScale = st.lossyScale;
				}
				ct.SetParent(parent, worldPositionStays && !setPose);
			}
			else if (!setPose)
			{
				ct.m_LocalPosition = st.position;
				ct.m_LocalRotation = st.rotation;
			}
			if (setPose)
			{
				ct.position = position;
				ct.rotation = rotation;
			}
			RefreshTree(copy);
			object result;
			return original is GameObject ? copy : (map.TryGetValue(original, out result) ? (Object)result : copy);
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject copy = new GameObject(source.name);
			if (source.m_Transform is RectTransform)
			{
				AttachComponent(copy, typeof(RectTransform));
			}
			copy.m_Transform.CopyFrom(source.m_Transform);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = copy;
			map[source.m_Transform] = copy.m_Transform;
			if (parent != null)
			{
				copy.m_Transform.SetParent(parent, false);
			}
			foreach (Component c in source.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed)
				{
					continue;
				}
				Component cc = AttachComponent(copy, c.GetType());
				if (cc == null)
				{
					continue;
				}
				if (c is Behaviour)
				{
					((Behaviour)cc).m_Enabled = ((Behaviour)c).m_Enabled;
				}
				map[c] = cc;
				sources.Add(c);
			}
			foreach (Transform child in source.m_Transform.m_Children.ToArray())
			{
				CopyTree(child.m_GameObject, copy.m_Transform, map, sources);
			}
			return copy;
		}

		/// <summary>
		/// Unlike Unity's Instantiate, which copies only serialized fields, every own instance
		/// field is copied here, private and NonSerialized ones too; values of non-serializable
		/// reference types, such as a Dictionary, end up shared between the original and the copy.
		/// </summary>
		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in OwnFields(source.GetType()))
			{
				if (f.IsLiteral)
				{
					continue;
				}
				try
				{
					f.SetValue(target, CloneValue(f.GetValue(source), map, 0));
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>A field value for the copy: references into the copied hierarchy are remapped, arrays, lists and
		/// [Serializable] objects are copied the same way, delegates on copied objects re-created; the rest is shared.</summary>
		static object CloneValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null || depth > 16)
			{
				return value;
			}
			object mapped;
			if (value is Object)
			{
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			if (value is Delegate)
			{
				return RemapDelegate((Delegate)value, map);
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string)
			{
				return value;
			}
			if (value is Array)
			{
				Array source = (Array)value;
				if (source.Rank != 1)
				{
					return source.Clone();
				}
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					copy.SetValue(CloneValue(source.GetValue(i), map, depth + 1), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList source = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in source)
				{
					copy.Add(CloneValue(item, map, depth + 1));
				}
				return copy;
			}
			bool serializable = (type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly != typeof(object).Assembly;
			if (!serializable)
			{
				return value;
			}
			if (type.IsValueType)
			{
				object boxed = RuntimeHelpers.GetUninitializedObject(type);
				foreach (FieldInfo f in AllFields(type))
				{
					f.SetValue(boxed, CloneValue(f.GetValue(value), map, depth + 1));
				}
				return boxed;
			}
			// Unlike Unity, which serializes these objects inline by value, one source object
			// reached through several fields gets one shared copy, so shared references and cycles
			// survive, and a null field stays null rather than becoming a new instance.
			if (map.TryGetValue(value, out mapped))
			{
				return mapped;
			}
			object clone = RuntimeHelpers.GetUninitializedObject(type);
			map[value] = clone;
			foreach (FieldInfo f in AllFields(type))
			{
				if (f.IsLiteral)
				{
					continue;
				}
				f.SetValue(clone, CloneValue(f.GetValue(value), map, depth + 1));
			}
			return clone;
		}

		static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
		{
			Delegate[] parts = d.GetInvocationList();
			bool changed = false;
			for (int i = 0; i < parts.Length; i++)
			{
				object target;
				if (parts[i].Target is Object && map.TryGetValue(parts[i].Target, out target))
				{
					try
					{
						parts[i] = Delegate.CreateDelegate(parts[i].GetType(), target, parts[i].Method);
						changed = true;
					}
					catch (Exception)
					{
					}
				}
				else if (parts[i].Target != null && parts[i].Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
				{
					// A lambda (how layouts bind a persistent call with an argument): its captured objects inside the
					// copied hierarchy point to the copies, as Unity remaps a persistent call's argument.
					object closure = RemapClosure(parts[i].Target, map);
					if (closure != parts[i].Target)
					{
						try
						{
							parts[i] = Delegate.CreateDelegate(parts[i].GetType(), closure, parts[i].Method);
							changed = true;
						}
						catch (Exception)
						{
						}
					}
				}
			}
			return changed ? Delegate.Combine(parts) : d;
		}

		/// <summary>A lambda's captured state with its objects remapped into the copy (itself when none is).</summary>
		static object RemapClosure(object closure, Dictionary<object, object> map)
		{
			object mapped;
			if (map.TryGetValue(closure, out mapped))
			{
				return mapped;
			}
			FieldInfo[] fields = closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object[] values = new object[fields.Length];
			bool changed = false;
			for (int i = 0; i < fields.Length; i++)
			{
				object v = fields[i].GetValue(closure);
				values[i] = v;
				if (v is Object && map.TryGetValue(v, out mapped))
				{
					values[i] = mapped;
				}
				else if (v != null && v.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
				{
					values[i] = RemapClosure(v, map);
				}
				changed |= values[i] != v;
			}
			if (!changed)
			{
				return closure;
			}
			object copy = RuntimeHelpers.GetUninitializedObject(closure.GetType());
			map[closure] = copy;
			for (int i = 0; i < fields.Length; i++)
			{
				fields[i].SetValue(copy, values[i]);
			}
			return copy;
		}
	}
}
