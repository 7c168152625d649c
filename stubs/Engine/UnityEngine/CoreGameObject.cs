// Stand-in for Unity's GameObject: components, active state, tag and layer, scene membership,
// Find / FindWithTag, GetComponent(s)(InChildren), AddComponent, SendMessage.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_Destroying;
		internal int m_SceneHandle;
		string m_Tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			m_SceneHandle = SceneManager.CurrentHandleForNewObjects;
			Engine.RegisterGameObject(this);
			Engine.AttachComponent(this, typeof(Transform));
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value ?? "Untagged"; }
		}

		/// <summary>
		/// Any int is kept in this stub, unlike Unity, which accepts only layers 0 to 31 and
		/// reports an error otherwise.
		/// </summary>
		public int layer { get; set; }


		// ---- active state ----

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		/// <summary>Active itself and in all parents, ignoring whether it is a live object.</summary>
		internal bool ActiveInTree
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>Live (not a prefab template, not destroyed) and active in the hierarchy.</summary>
		public bool activeInHierarchy
		{
			get { return !m_Destroyed && !m_IsAsset && ActiveInTree; }
		}

		public void SetActive(bool value)
		{
			// A destroyed object is skipped silently here, whereas Unity throws
			// MissingReferenceException when SetActive is called on a destroyed GameObject.
			if (m_Destroyed || m_ActiveSelf == value)
			{
				return;
			}
			m_ActiveSelf = value;
			Engine.RefreshTree(this);
		}

		internal void SetSceneRecursive(int handle)
		{
			m_SceneHandle = handle;
			foreach (Transform child in m_Transform.m_Children)
			{
				child.m_GameObject.SetSceneRecursive(handle);
			}
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			// The stub throws InvalidOperationException with this message, while Unity throws
			// MissingReferenceException for a destroyed GameObject.
			if (m_Destroyed)
			{
				throw new InvalidOperationException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			}
			return Engine.AddComponentWithMessages(this, componentType);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T && !c.m_Destroyed)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			GetComponents(result);
			return result.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in m_Components)
			{
				if (c is T && !c.m_Destroyed)
				{
					results.Add((T)(object)c);
				}
			}
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> all = new List<T>();
			CollectInChildren(this, includeInactive, all, true);
			return all.Count > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> all = new List<T>();
			CollectInChildren(this, includeInactive, all, false);
			return all.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> into, bool firstOnly)
		{
			if (!includeInactive && !go.ActiveInTree)
			{
				return;
			}
			foreach (Component c in go.m_Components)
			{
				if (c is T && !c.m_Destroyed)
				{
					into.Add((T)(object)c);
					if (firstOnly)
					{
						return;
					}
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				CollectInChildren(child.m_GameObject, includeInactive, into, firstOnly);
				if (firstOnly && into.Count > 0)
				{
					return;
				}
			}
		}

		// ---- messages ----

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Engine.SendMessageTo(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// ---- static lookup ----

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			bool fromRoot = name.StartsWith("/");
			string[] parts = (fromRoot ? name.Substring(1) : name).Split('/');
			foreach (GameObject go in Engine.AllLiveObjects())
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
				{
					continue;
				}
				Transform t = go.m_Transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0; i--)
				{
					t = t.m_Parent;
					if (t == null || t.m_GameObject.name != parts[i])
					{
						match = false;
						break;
					}
				}
				if (match && fromRoot && t.m_Parent != null)
				{
					match = false;
				}
				if (match)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined just gives null in this stub, unlike Unity, which throws
			// UnityException for an undefined tag.
			foreach (GameObject go in Engine.AllLiveObjects())
			{
				if (go.m_Tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}
	}
}
