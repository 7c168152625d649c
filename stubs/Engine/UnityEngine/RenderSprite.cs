// Stand-in for Unity's Renderer, SpriteRenderer, MeshRenderer, Sprite, Material and Shader: the state a renderer
// keeps (sprite, colour, order, material properties) and its world bounds; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SpriteMeshType
	{
		Tight = 1,
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		Material m_Material;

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
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }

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
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = (object)shader != null ? shader.name : "";
		}

		public void SetTexture(string name, Texture value) { m_Properties[name] = value; }
	}
}
