// Stand-in for Unity's Resources: prefab templates the player registers by path (built once, on first
// load, and kept as assets outside every scene); an AudioClip is a silent placeholder named by its path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Func<GameObject>> s_Builders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> s_Templates = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, AudioClip> s_Placeholders = new Dictionary<string, AudioClip>();

		/// <summary>Registers the builder of the prefab at path (without "Resources/", e.g. "NORTATRA/Loading").</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			s_Builders[path] = build;
			s_Templates.Remove(path);
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
			{
				return null;
			}
			GameObject template = Template(path);
			if (template != null)
			{
				if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
				{
					return template;
				}
				if (typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsInterface)
				{
					return template.GetComponent(systemTypeInstance);
				}
				return null;
			}
			// A path with no resource still gives a silent clip in this stub, unlike Unity, whose
			// Resources.Load returns null when nothing is found.
			if (systemTypeInstance == typeof(AudioClip))
			{
				AudioClip clip;
				if (!s_Placeholders.TryGetValue(path, out clip))
				{
					clip = AudioClip.Create(path, 44100, 1, 44100, false);
					s_Placeholders[path] = clip;
				}
				return clip;
			}
			return null;
		}

		static GameObject Template(string path)
		{
			GameObject template;
			if (s_Templates.TryGetValue(path, out template) && template != null)
			{
				return template;
			}
			Func<GameObject> build;
			if (!s_Builders.TryGetValue(path, out build))
			{
				return null;
			}
			Engine.BeginBuild();
			try
			{
				template = build();
				if (template != null)
				{
					Engine.MakeAsset(template);
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				template = null;
			}
			finally
			{
				Engine.EndBuild();
			}
			s_Templates[path] = template;
			return template;
		}

		internal static void ResetState()
		{
			foreach (GameObject t in s_Templates.Values)
			{
				if ((object)t != null)
				{
					Engine.MarkDestroyedTree(t);
				}
			}
			s_Builders.Clear();
			s_Templates.Clear();
			s_Placeholders.Clear();
		}
	}
}
