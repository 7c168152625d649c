// Stand-in for Unity's Transform and RectTransform: the parent chain with local and world position,
// rotation and scale, children by sibling order, Find by path; RectTransform adds size, pivot and anchors
// (anchoredPosition is localPosition's x and y, like a centred anchor).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		Self = 1
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		protected Transform()
		{
		}

		// ---- local ----

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		// ---- world ----

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			// Scales are multiplied axis by axis, ignoring rotations. This matches Unity only when
			// no rotation in the parent chain mixes axes, because Unity derives lossyScale from
			// the world matrix.
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
			return m_Parent == null ? p : m_Parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(SafeDiv(p.x, m_LocalScale.x), SafeDiv(p.y, m_LocalScale.y), SafeDiv(p.z, m_LocalScale.z));
		}

		static float SafeDiv(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public void Rotate(Vector3 eulers)
		{
			Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				m_LocalRotation = m_LocalRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		// ---- hierarchy ----

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
				{
					t = t.m_Parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return m_Children[index];
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == (object)m_Parent)
			{
				return;
			}
			for (Transform t = p; t != null; t = t.m_Parent)
			{
				if (t == this)
				{
					Debug.LogError("Cannot set the parent of " + name + " to itself or one of its children.");
					return;
				}
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;

			if (m_Parent != null)
			{
				m_Parent.m_Children.Remove(this);
			}
			else
			{
				Engine.RemoveRoot(m_GameObject);
			}
			m_Parent = p;
			if (p != null)
			{
				p.m_Children.Add(this);
				m_GameObject.SetSceneRecursive(p.m_GameObject.m_SceneHandle);
				SetAssetRecursive(this, p.m_GameObject.m_IsAsset);
			}
			else
			{
				Engine.AddRoot(m_GameObject);
			}

			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				if (p != null)
				{
					Vector3 ps = p.lossyScale;
					m_LocalScale = new Vector3(SafeDiv(worldScale.x, ps.x), SafeDiv(worldScale.y, ps.y), SafeDiv(worldScale.z, ps.z));
				}
				else
				{
					m_LocalScale = worldScale;
				}
			}
			Engine.RefreshTree(m_GameObject);
		}

		static void SetAssetRecursive(Transform t, bool asset)
		{
			t.m_GameObject.m_IsAsset = asset;
			foreach (Transform c in t.m_Children)
			{
				SetAssetRecursive(c, asset);
			}
		}

		List<Transform> SiblingList()
		{
			return m_Parent != null ? m_Parent.m_Children : null;
		}

		public int GetSiblingIndex()
		{
			List<Transform> list = SiblingList();
			return list != null ? list.IndexOf(this) : Engine.RootIndex(m_GameObject);
		}

		public void SetSiblingIndex(int index)
		{
			List<Transform> list = SiblingList();
			if (list == null)
			{
				Engine.SetRootIndex(m_GameObject, index);
				return;
			}
			list.Remove(this);
			if (index < 0)
			{
				index = 0;
			}
			if (index > list.Count)
			{
				index = list.Count;
			}
			list.Insert(index, this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		/// <summary>The descendant at path ("a/b/c"), inactive ones too; null if none.</summary>
		public Transform Find(string n)
		{
			if (n == null)
			{
				return null;
			}
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0 || part == ".")
				{
					continue;
				}
				if (part == "..")
				{
					t = t.m_Parent;
					if (t == null)
					{
						return null;
					}
					continue;
				}
				Transform next = null;
				foreach (Transform c in t.m_Children)
				{
					if (c.m_GameObject.name == part)
					{
						next = c;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		/// <summary>Copies the transform state of another transform (used by Instantiate).</summary>
		internal virtual void CopyFrom(Transform source)
		{
			m_LocalPosition = source.m_LocalPosition;
			m_LocalRotation = source.m_LocalRotation;
			m_LocalScale = source.m_LocalScale;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public sealed class RectTransform : Transform
	{
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
			set { m_Pivot = value; }
		}

		public Vector2 anchorMin
		{
			get { return m_AnchorMin; }
			set { m_AnchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return m_AnchorMax; }
			set { m_AnchorMax = value; }
		}

		/// <summary>Size: sizeDelta plus the parent's size times the anchor spread (stretching anchors).</summary>
		Vector2 Size
		{
			get
			{
				Vector2 spread = new Vector2(m_AnchorMax.x - m_AnchorMin.x, m_AnchorMax.y - m_AnchorMin.y);
				if ((spread.x == 0f && spread.y == 0f) || !(m_Parent is RectTransform))
				{
					return m_SizeDelta;
				}
				Vector2 parentSize = ((RectTransform)m_Parent).Size;
				return new Vector2(m_SizeDelta.x + parentSize.x * spread.x, m_SizeDelta.y + parentSize.y * spread.y);
			}
		}

		public Rect rect
		{
			get
			{
				Vector2 size = Size;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - new Vector2(m_SizeDelta.x * m_Pivot.x, m_SizeDelta.y * m_Pivot.y); }
			set
			{
				Vector2 offset = value - offsetMin;
				m_SizeDelta -= offset;
				anchoredPosition += new Vector2(offset.x * (1f - m_Pivot.x), offset.y * (1f - m_Pivot.y));
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + new Vector2(m_SizeDelta.x * (1f - m_Pivot.x), m_SizeDelta.y * (1f - m_Pivot.y)); }
			set
			{
				Vector2 offset = value - offsetMax;
				m_SizeDelta += offset;
				anchoredPosition += new Vector2(offset.x * m_Pivot.x, offset.y * m_Pivot.y);
			}
		}

		internal override void CopyFrom(Transform source)
		{
			base.CopyFrom(source);
			RectTransform rt = source as RectTransform;
			if (rt != null)
			{
				m_SizeDelta = rt.m_SizeDelta;
				m_Pivot = rt.m_Pivot;
				m_AnchorMin = rt.m_AnchorMin;
				m_AnchorMax = rt.m_AnchorMax;
			}
		}
	}
}
