// Stand-in for Unity's Renderer, SpriteRenderer, MeshRenderer, Sprite, Material and Shader: the state a renderer
// keeps (sprite, colour, order, material properties) and its world bounds; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SpriteMeshType
	{
		FullRect = 0,
		Tight = 1,
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		Material m_Material;

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		public Material sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

		// Unity gives each renderer its own copy here; the stand-in shares the one material.
		public Material material
		{
			get
			{
				if ((object)m_Material == null)
				{
					m_Material = new Material(Shader.Find("Sprites/Default"));
				}
				return m_Material;
			}
			set { m_Material = value; }
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		// The world box around the corners of a local rectangle (z 0) under this transform.
		internal Bounds WorldBounds(Vector2 localMin, Vector2 localMax)
		{
			Transform t = transform;
			Vector3 a = t.TransformPoint(new Vector3(localMin.x, localMin.y, 0f));
			Vector3 b = t.TransformPoint(new Vector3(localMax.x, localMin.y, 0f));
			Vector3 c = t.TransformPoint(new Vector3(localMin.x, localMax.y, 0f));
			Vector3 d = t.TransformPoint(new Vector3(localMax.x, localMax.y, 0f));
			Bounds result = new Bounds(a, Vector3.zero);
			result.Encapsulate(b);
			result.Encapsulate(c);
			result.Encapsulate(d);
			return result;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public bool flipY;

		public override Bounds bounds
		{
			get
			{
				if ((object)sprite == null)
				{
					return new Bounds(transform.position, Vector3.zero);
				}
				Bounds local = sprite.bounds;
				return WorldBounds(local.min, local.max);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Sprite : Object
	{
		Texture2D m_Texture;
		Rect m_Rect;
		Vector2 m_Pivot;
		float m_PixelsPerUnit;
		Vector4 m_Border;

		Sprite()
		{
		}

		// pivot is normalized (0..1 of the rect), as in Unity.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0,
			SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default(Vector4), bool generateFallbackPhysicsShape = false)
		{
			if ((object)texture == null)
			{
				return null;
			}
			Sprite sprite = new Sprite();
			sprite.m_Texture = texture;
			sprite.m_Rect = rect;
			sprite.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			sprite.m_PixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
			sprite.m_Border = border;
			return sprite;
		}

		public Texture2D texture { get { return m_Texture; } }
		public Rect rect { get { return m_Rect; } }
		public Rect textureRect { get { return m_Rect; } }
		public Vector2 pivot { get { return m_Pivot; } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
		public Vector4 border { get { return m_Border; } }
		public bool packed { get { return false; } }

		// Local bounds in units: the rect's size over pixelsPerUnit, placed by the pivot.
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
				Vector3 center = new Vector3((m_Rect.width / 2f - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height / 2f - m_Pivot.y) / m_PixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static readonly List<string> s_PropertyNames = new List<string>();

		Shader()
		{
		}

		// Every name gives a shader of that name (the same one each time).
		public static Shader Find(string name)
		{
			lock (s_Shaders)
			{
				Shader shader;
				if (!s_Shaders.TryGetValue(name ?? "", out shader))
				{
					shader = new Shader();
					shader.name = name;
					s_Shaders[name ?? ""] = shader;
				}
				return shader;
			}
		}

		public static int PropertyToID(string name)
		{
			lock (s_PropertyNames)
			{
				int index = s_PropertyNames.IndexOf(name);
				if (index < 0)
				{
					s_PropertyNames.Add(name);
					index = s_PropertyNames.Count - 1;
				}
				return index;
			}
		}

		internal static string PropertyName(int id)
		{
			lock (s_PropertyNames)
			{
				return id >= 0 && id < s_PropertyNames.Count ? s_PropertyNames[id] : "";
			}
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();
		readonly HashSet<string> m_Keywords = new HashSet<string>();

		public Shader shader;
		public int renderQueue = -1;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = (object)shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			CopyPropertiesFromMaterial(source);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (KeyValuePair<string, object> pair in mat.m_Properties)
			{
				m_Properties[pair.Key] = pair.Value;
			}
			foreach (string keyword in mat.m_Keywords)
			{
				m_Keywords.Add(keyword);
			}
		}

		public bool HasProperty(string name) { return m_Properties.ContainsKey(name); }

		T Get<T>(string name, T fallback)
		{
			object value;
			if (m_Properties.TryGetValue(name, out value) && value is T)
			{
				return (T)value;
			}
			return fallback;
		}

		public void SetFloat(string name, float value) { m_Properties[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetInt(string name, int value) { m_Properties[name] = (float)value; }
		public int GetInt(string name) { return (int)Get(name, 0f); }
		public void SetColor(string name, Color value) { m_Properties[name] = value; }
		public Color GetColor(string name) { return Get(name, name == "_Color" ? Color.white : Color.clear); }
		public void SetVector(string name, Vector4 value) { m_Properties[name] = (Color)value; }
		public Vector4 GetVector(string name) { return Get(name, Color.clear); }
		public void SetTexture(string name, Texture value) { m_Properties[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }

		public void SetFloat(int nameID, float value) { SetFloat(Shader.PropertyName(nameID), value); }
		public float GetFloat(int nameID) { return GetFloat(Shader.PropertyName(nameID)); }
		public void SetColor(int nameID, Color value) { SetColor(Shader.PropertyName(nameID), value); }
		public Color GetColor(int nameID) { return GetColor(Shader.PropertyName(nameID)); }
		public void SetVector(int nameID, Vector4 value) { SetVector(Shader.PropertyName(nameID), value); }
		public Vector4 GetVector(int nameID) { return GetVector(Shader.PropertyName(nameID)); }
		public void SetTexture(int nameID, Texture value) { SetTexture(Shader.PropertyName(nameID), value); }
		public Texture GetTexture(int nameID) { return GetTexture(Shader.PropertyName(nameID)); }

		public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
	}
}
