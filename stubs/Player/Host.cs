// Stand-in for the Unity player's host side: registers the scenes and prefabs (built in code by Layouts),
// runs the frame loop and carries out the typed commands (wait, click, drag, key, resume, show, prefs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
	public static class Host
	{
		/// <summary>The scenes in build order (buildIndex = position).</summary>
		public static readonly string[] Scenes =
		{
			"Launch", "HomeScene", "StoryScene", "MapScene",
			"Level1", "Level2", "Level3", "Level4", "Level5", "Level6", "Level7", "EndingStoryScene"
		};

		/// <summary>The prefabs under Resources/NORTATRA/ that the scripts load.</summary>
		public static readonly string[] Prefabs =
		{
			"IapPopUp", "MiniIapPopup", "RateUsWhy", "Rateus", "ConfirmPopUp", "SceneLocked", "BlockLayer", "BlockLayer2",
			"AdBlocker", "Loading", "ProgressPopup", "Popup/WaterCollectPopUp", "Popup/MagicStickJointPopup",
			"StepParticle", "LevelFinishParticle", "PopupParticle", "RecoverParticle", "SelectParticle"
		};

		const string Prefix = "NORTATRA/";

		/// <summary>Starts the player afresh and opens scene (null = "Launch").</summary>
		public static void Boot(string scene)
		{
			Engine.Reset();
			Statics.Restore();
			foreach (string name in Scenes)
			{
				MethodInfo m = typeof(Layouts).GetMethod("Scene_" + name, BindingFlags.Public | BindingFlags.Static);
				SceneManager.RegisterScene(name, () =>
				{
					if (m != null)
					{
						Call(m);
					}
				});
			}
			List<string> paths = new List<string>(Prefabs);
			foreach (MethodInfo m in typeof(Layouts).GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				string path = m.Name.StartsWith("Prefab_") ? m.Name.Substring(7).Replace('_', '/') : null;
				if (path != null && !paths.Exists(p => p.Replace('/', '_') == m.Name.Substring(7)))
				{
					paths.Add(path);
				}
			}
			foreach (string path in paths)
			{
				MethodInfo m = typeof(Layouts).GetMethod("Prefab_" + path.Replace('/', '_'), BindingFlags.Public | BindingFlags.Static);
				string leaf = path.Substring(path.LastIndexOf('/') + 1);
				Resources.RegisterPrefab(Prefix + path, () => m != null ? (GameObject)Call(m) : Placeholder(leaf));
			}
			Engine.OnSceneLoaded -= PrintSceneLoaded;
			Engine.OnSceneLoaded += PrintSceneLoaded;
			SceneManager.LoadScene(scene ?? "Launch");
			Engine.Frame();
		}

		/// <summary>A prefab with no layout: an empty object (a particle system for the particle prefabs).</summary>
		static GameObject Placeholder(string name)
		{
			GameObject go = new GameObject(name);
			if (name.EndsWith("Particle"))
			{
				go.AddComponent<ParticleSystem>();
			}
			return go;
		}

		static object Call(MethodInfo m)
		{
			try
			{
				return m.Invoke(null, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		static void PrintSceneLoaded(string name)
		{
			Console.WriteLine("Scene loaded: " + name);
		}

		/// <summary>Runs one command line; returns what was printed meanwhile (also echoed to the console).</summary>
		public static string Exec(string line)
		{
			TextWriter old = Console.Out;
			Tee tee = new Tee(old);
			Console.SetOut(tee);
			try
			{
				Run(line.Trim());
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + e);
			}
			finally
			{
				Console.SetOut(old);
			}
			return tee.Text.ToString();
		}

		static void Run(string line)
		{
			if (line.Length == 0 || line.StartsWith("#"))
			{
				return;
			}
			string[] args = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring(args[0].Length).Trim();
			switch (args[0])
			{
				case "wait":
					double seconds = Number(args, 1, -1);
					if (seconds < 0)
					{
						Console.WriteLine("usage: wait S");
						return;
					}
					Frames((int)Math.Round(seconds * 60));
					break;
				case "click":
					Click(rest);
					break;
				case "drag":
					if (args.Length < 3)
					{
						Console.WriteLine("usage: drag PATH TARGET[,TARGET...] [S]");
						return;
					}
					Drag(args[1], args[2], Number(args, 3, 1));
					break;
				case "key":
					KeyCode key;
					if (!Enum.TryParse(rest, true, out key))
					{
						Console.WriteLine("unknown key: " + rest);
						return;
					}
					Input.PressKey(key);
					Engine.Frame();
					break;
				case "resume":
					GameObject global = Find("[GlobalManager]");
					if (global == null)
					{
						Console.WriteLine("no [GlobalManager] to resume");
						return;
					}
					global.SendMessage("OnApplicationWillEnterForeground", SendMessageOptions.DontRequireReceiver);
					Engine.Frame();
					break;
				case "show":
					Show(rest);
					break;
				case "prefs":
					Console.WriteLine(PlayerPrefs.Dump().TrimEnd());
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
			}
		}

		static double Number(string[] args, int i, double fallback)
		{
			double d;
			return args.Length > i && double.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : fallback;
		}

		static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				Engine.Frame();
			}
		}

		/// <summary>The object's screen point (through the main camera).</summary>
		static Vector2 ScreenPoint(GameObject go)
		{
			Camera cam = Camera.main;
			if (cam == null)
			{
				return new Vector2(Screen.width / 2f, Screen.height / 2f);
			}
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			return new Vector2(p.x, p.y);
		}

		static bool IsUi(GameObject go)
		{
			return go.GetComponent<RectTransform>() != null;
		}

		/// <summary>
		/// The UI object a press at p goes to, as Unity's raycaster finds it: the topmost graphic there. When that is
		/// not go or inside it, says what took the press (or that no UI did, for a UI object).
		/// </summary>
		static GameObject Pressed(GameObject go, Vector2 p)
		{
			GameObject hit = PointerDispatch.Raycast(p);
			Transform t = hit != null ? hit.transform : null;
			while (t != null && t != go.transform)
			{
				t = t.parent;
			}
			if (t == null && hit != null)
			{
				Console.WriteLine("the press on " + PathOf(go.transform) + " is taken by " + PathOf(hit.transform));
			}
			else if (hit == null && IsUi(go))
			{
				Console.WriteLine("the press on " + PathOf(go.transform) + " meets no UI that takes it");
			}
			return hit;
		}

		static void Click(string path)
		{
			GameObject go = FindOrReport(path);
			if (go == null)
			{
				return;
			}
			Vector2 p = ScreenPoint(go);
			GameObject hit = Pressed(go, p);
			Input.SetMousePosition(new Vector3(p.x, p.y, 0));
			Input.SetMouseButton(0, true);
			PointerDispatch.Down(hit, p);
			Engine.Frame();
			Input.SetMouseButton(0, false);
			PointerDispatch.Click(hit, p);
			Frames(4);
		}

		static void Drag(string path, string targetPath, double seconds)
		{
			GameObject go = FindOrReport(path);
			// "A,B": one drag that visits the targets in turn (pick up on A, put down on B), rubbing S seconds on each.
			string[] targetPaths = targetPath.Split(',');
			GameObject[] targets = new GameObject[targetPaths.Length];
			for (int t = 0; t < targets.Length; t++)
			{
				targets[t] = FindOrReport(targetPaths[t]);
				if (targets[t] == null)
				{
					return;
				}
			}
			if (go == null)
			{
				return;
			}
			Vector2 from = ScreenPoint(go);
			Vector2 to = from;
			GameObject hit = Pressed(go, from);
			Input.SetMousePosition(new Vector3(from.x, from.y, 0));
			Input.SetMouseButton(0, true);
			PointerDispatch.Down(hit, from);
			PointerDispatch.BeginDrag(hit, from);
			Engine.Frame();
			foreach (GameObject target in targets)
			{
				Vector2 start = to;
				const int steps = 10;
				for (int i = 1; i <= steps; i++)
				{
					to = Aim(target, to);
					MoveTo(hit, Vector2.Lerp(start, to, i / (float)steps));
				}
				int rub = (int)Math.Round(seconds * 60);
				for (int i = 0; i < rub; i++)
				{
					// Back and forth around the target, a few pixels each frame, so rubbing and hover scripts see motion.
					float dx = (i % 4 < 2 ? 6f : -6f);
					float dy = (i % 8 < 4 ? 3f : -3f);
					to = Aim(target, to);
					MoveTo(hit, to + new Vector2(dx, dy));
				}
			}
			Input.SetMousePosition(new Vector3(to.x, to.y, 0));
			Input.SetMouseButton(0, false);
			PointerDispatch.EndDrag(hit, to);
			Frames(4);
		}

		/// <summary>The target's screen point now: the hand follows a target that moves (a zooming character), and
		/// keeps its last point once the target is gone.</summary>
		static Vector2 Aim(GameObject target, Vector2 last)
		{
			return target != null ? ScreenPoint(target) : last;
		}

		static void MoveTo(GameObject hit, Vector2 p)
		{
			Input.SetMousePosition(new Vector3(p.x, p.y, 0));
			PointerDispatch.Drag(hit, p);
			Engine.Frame();
		}

		static void Show(string path)
		{
			GameObject go = FindOrReport(path);
			if (go == null)
			{
				return;
			}
			Transform t = go.transform;
			StringBuilder sb = new StringBuilder();
			sb.Append(PathOf(t)).Append(": activeSelf=").Append(go.activeSelf).Append(" activeInHierarchy=").Append(go.activeInHierarchy);
			sb.Append("\n  position=").Append(V(t.position)).Append(" scale=").Append(V(t.localScale));
			Image image = go.GetComponent<Image>();
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			Graphic graphic = go.GetComponent<Graphic>();
			if (image != null || sr != null)
			{
				Sprite sprite = image != null ? image.sprite : sr.sprite;
				sb.Append("\n  sprite=").Append(sprite != null ? sprite.name : "none");
			}
			if (graphic != null || sr != null)
			{
				sb.Append(" color=").Append(C(graphic != null ? graphic.color : sr.color));
			}
			Text text = go.GetComponent<Text>();
			if (text != null)
			{
				sb.Append("\n  text=\"").Append(text.text).Append('"');
			}
			Collider2D col = go.GetComponent<Collider2D>();
			if (col != null)
			{
				sb.Append("\n  collider enabled=").Append(col.enabled);
			}
			Slider slider = go.GetComponent<Slider>();
			if (slider != null)
			{
				sb.Append("\n  slider value=").Append(slider.value.ToString("0.###", CultureInfo.InvariantCulture));
			}
			Animator animator = go.GetComponent<Animator>();
			if (animator != null)
			{
				sb.Append("\n  animator state=").Append(animator.stateName);
			}
			Button button = go.GetComponent<Button>();
			if (button != null)
			{
				sb.Append("\n  button interactable=").Append(button.interactable).Append(" enabled=").Append(button.enabled);
			}
			Console.WriteLine(sb.ToString());
		}

		static string F(float f)
		{
			return f.ToString("0.###", CultureInfo.InvariantCulture);
		}

		static string V(Vector3 v)
		{
			return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
		}

		static string C(Color c)
		{
			return "(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")";
		}

		static GameObject FindOrReport(string path)
		{
			GameObject go = Find(path);
			if (go == null)
			{
				Console.WriteLine("not found: " + path);
			}
			return go;
		}

		/// <summary>
		/// "A/B/C" from a live root named A (DontDestroyOnLoad roots and inactive objects too), else the
		/// first object (an active one if any) whose full path ends with PATH.
		/// </summary>
		public static GameObject Find(string path)
		{
			path = path.Trim().Trim('/');
			if (path.Length == 0)
			{
				return null;
			}
			string[] parts = path.Split('/');
			foreach (GameObject root in Engine.AllRoots())
			{
				Transform found = root.name == parts[0] ? Match(root.transform, parts, 1) : null;
				if (found != null)
				{
					return found.gameObject;
				}
			}
			GameObject inactive = null;
			foreach (GameObject root in Engine.AllRoots())
			{
				GameObject go = FindBySuffix(root.transform, "", path, ref inactive);
				if (go != null)
				{
					return go;
				}
			}
			return inactive;
		}

		static Transform Match(Transform t, string[] parts, int i)
		{
			if (i == parts.Length)
			{
				return t;
			}
			for (int c = 0; c < t.childCount; c++)
			{
				Transform child = t.GetChild(c);
				Transform found = child.name == parts[i] ? Match(child, parts, i + 1) : null;
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		static GameObject FindBySuffix(Transform t, string prefix, string path, ref GameObject inactive)
		{
			string full = prefix + t.name;
			if (full == path || full.EndsWith("/" + path))
			{
				if (t.gameObject.activeInHierarchy)
				{
					return t.gameObject;
				}
				if (inactive == null)
				{
					inactive = t.gameObject;
				}
			}
			for (int c = 0; c < t.childCount; c++)
			{
				GameObject go = FindBySuffix(t.GetChild(c), full + "/", path, ref inactive);
				if (go != null)
				{
					return go;
				}
			}
			return null;
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		/// <summary>Writes to the console and keeps a copy of what was written.</summary>
		sealed class Tee : TextWriter
		{
			readonly TextWriter inner;
			public readonly StringBuilder Text = new StringBuilder();

			public Tee(TextWriter inner)
			{
				this.inner = inner;
			}

			public override Encoding Encoding
			{
				get { return inner.Encoding; }
			}

			public override void Write(char value)
			{
				Text.Append(value);
				inner.Write(value);
			}

			public override void Write(string value)
			{
				Text.Append(value);
				inner.Write(value);
			}

			public override void Write(char[] buffer, int index, int count)
			{
				Text.Append(buffer, index, count);
				inner.Write(buffer, index, count);
			}

			public override void Flush()
			{
				inner.Flush();
			}
		}

		/// <summary>
		/// The game's static fields back to their values at the first boot, as Unity's domain reload does on
		/// entering play: references and plain values restored, collections refilled with their first contents.
		/// </summary>
		static class Statics
		{
			sealed class Saved
			{
				public FieldInfo Field;
				public object Value;
				public ArrayList Items;
			}

			static readonly List<Saved> saved = new List<Saved>();
			static bool taken;

			public static void Restore()
			{
				if (!taken)
				{
					taken = true;
					Take();
					return;
				}
				foreach (Saved s in saved)
				{
					if (!s.Field.IsInitOnly)
					{
						s.Field.SetValue(null, s.Value);
					}
					if (s.Items == null)
					{
						continue;
					}
					IList list = s.Value as IList;
					IDictionary dict = s.Value as IDictionary;
					if (list != null)
					{
						list.Clear();
						foreach (object o in s.Items)
						{
							list.Add(o);
						}
					}
					else if (dict != null)
					{
						dict.Clear();
						foreach (DictionaryEntry e in s.Items)
						{
							dict.Add(e.Key, e.Value);
						}
					}
				}
			}

			static void Take()
			{
				foreach (Type type in typeof(NORTATRA.FileUtil).Assembly.GetTypes())
				{
					if (type.ContainsGenericParameters)
					{
						continue;
					}
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsLiteral)
						{
							continue;
						}
						Saved s = new Saved { Field = f };
						try
						{
							s.Value = f.GetValue(null);
						}
						catch (Exception)
						{
							continue;
						}
						IList list = s.Value as IList;
						IDictionary dict = s.Value as IDictionary;
						if (list != null && !list.IsFixedSize)
						{
							s.Items = new ArrayList(list);
						}
						else if (dict != null)
						{
							s.Items = new ArrayList();
							foreach (DictionaryEntry e in dict)
							{
								s.Items.Add(e);
							}
						}
						saved.Add(s);
					}
				}
			}
		}
	}
}
