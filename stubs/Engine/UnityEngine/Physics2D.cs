// Stand-in for Unity's 2D physics queries: Collider2D, BoxCollider2D (a box of size*scale around the transformed
// offset, rotation included) and Physics2D point overlaps over the enabled colliders of active scene objects
// (results in order of increasing z, as Unity sorts them).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); }
		}

		public virtual bool OverlapPoint(Vector2 point)
		{
			return false;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		// Corners in world space: bottom-left, bottom-right, top-left.
		void Corners(out Vector3 a, out Vector3 b, out Vector3 c)
		{
			Transform t = transform;
			Vector2 half = size * 0.5f;
			a = t.TransformPoint(new Vector3(offset.x - half.x, offset.y - half.y, 0f));
			b = t.TransformPoint(new Vector3(offset.x + half.x, offset.y - half.y, 0f));
			c = t.TransformPoint(new Vector3(offset.x - half.x, offset.y + half.y, 0f));
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 a, b, c;
				Corners(out a, out b, out c);
				Vector3 d = b + (c - a);
				float minX = Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x));
				float maxX = Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x));
				float minY = Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y));
				float maxY = Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y));
				float z = transform.TransformPoint(offset).z;
				Bounds result = new Bounds();
				result.SetMinMax(new Vector3(minX, minY, z), new Vector3(maxX, maxY, z));
				return result;
			}
		}

		// The point lies in the (possibly rotated) box when it is a + u*(b-a) + v*(c-a) with u, v in 0..1.
		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 a, b, c;
			Corners(out a, out b, out c);
			float ex = b.x - a.x, ey = b.y - a.y;
			float fx = c.x - a.x, fy = c.y - a.y;
			float det = ex * fy - ey * fx;
			if (Math.Abs(det) < 1E-12f || float.IsNaN(det))
			{
				return false;
			}
			float px = point.x - a.x, py = point.y - a.y;
			float u = (px * fy - py * fx) / det;
			float v = (ex * py - ey * px) / det;
			const float eps = 1E-5f;
			return u >= -eps && u <= 1f + eps && v >= -eps && v <= 1f + eps;
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = -5;

		// Every enabled Collider2D on an active object of the loaded scenes (and DontDestroyOnLoad), in hierarchy order.
		static List<Collider2D> LiveColliders()
		{
			List<Collider2D> result = new List<Collider2D>();
			foreach (GameObject root in Engine.AllRoots())
			{
				if ((object)root == null || !root.activeInHierarchy)
				{
					continue;
				}
				foreach (Collider2D collider in root.GetComponentsInChildren<Collider2D>())
				{
					if (collider.enabled)
					{
						result.Add(collider);
					}
				}
			}
			return result;
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			return OverlapPointAll(point, layerMask, float.NegativeInfinity, float.PositiveInfinity);
		}

		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask, float minDepth, float maxDepth)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (Collider2D collider in LiveColliders())
			{
				if ((layerMask & (1 << collider.gameObject.layer)) == 0)
				{
					continue;
				}
				float z = collider.transform.position.z;
				if (z < minDepth || z > maxDepth)
				{
					continue;
				}
				if (collider.OverlapPoint(point))
				{
					hits.Add(collider);
				}
			}
			// Like Unity: in order of increasing z (a stable sort keeps hierarchy order among equals).
			Collider2D[] result = hits.ToArray();
			float[] keys = new float[result.Length];
			for (int i = 0; i < result.Length; i++)
			{
				keys[i] = result[i].transform.position.z;
			}
			int[] order = new int[result.Length];
			for (int i = 0; i < order.Length; i++)
			{
				order[i] = i;
			}
			Array.Sort(order, (x, y) => keys[x] != keys[y] ? keys[x].CompareTo(keys[y]) : x.CompareTo(y));
			Collider2D[] sorted = new Collider2D[result.Length];
			for (int i = 0; i < order.Length; i++)
			{
				sorted[i] = result[order[i]];
			}
			return sorted;
		}
	}
}
