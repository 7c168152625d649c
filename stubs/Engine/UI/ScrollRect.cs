// Stand-in for Unity's UnityEngine.UI.ScrollRect: content moved by normalized positions.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// Unlike Unity's ScrollRect, this one takes no drag or scroll-wheel events and has no inertia,
	/// elasticity, movement clamping or scrollbars, so the content moves only when a normalized
	/// position is set.
	/// </summary>
	public class ScrollRect : UIBehaviour
	{
		[SerializeField] private RectTransform m_Content;
		[SerializeField] private RectTransform m_Viewport;

		protected RectTransform viewRect
		{
			get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
		}

		public float horizontalNormalizedPosition
		{
			get { return GetNormalizedPosition(0); }
			set { SetNormalizedPosition(value, 0); }
		}

		public float verticalNormalizedPosition
		{
			get { return GetNormalizedPosition(1); }
			set { SetNormalizedPosition(value, 1); }
		}

		// Content and view bounds in the view's local space, the content grown to at least the view's size around its pivot.
		private bool GetBounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
		{
			viewMin = viewSize = contentMin = contentSize = 0;
			RectTransform view = viewRect;
			if (m_Content == null || view == null)
				return false;
			Rect viewR = view.rect;
			viewMin = axis == 0 ? viewR.xMin : viewR.yMin;
			viewSize = axis == 0 ? viewR.width : viewR.height;
			Rect r = m_Content.rect;
			float min = float.MaxValue;
			float max = float.MinValue;
			Vector2[] corners = { new Vector2(r.xMin, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax), new Vector2(r.xMax, r.yMin) };
			foreach (Vector2 corner in corners)
			{
				Vector3 p = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(corner.x, corner.y, 0)));
				float v = axis == 0 ? p.x : p.y;
				min = Mathf.Min(min, v);
				max = Mathf.Max(max, v);
			}
			contentMin = min;
			contentSize = max - min;
			float excess = viewSize - contentSize;
			if (excess > 0)
			{
				float pivot = axis == 0 ? m_Content.pivot.x : m_Content.pivot.y;
				contentMin -= excess * pivot;
				contentSize = viewSize;
			}
			return true;
		}

		private float GetNormalizedPosition(int axis)
		{
			float viewMin, viewSize, contentMin, contentSize;
			if (!GetBounds(axis, out viewMin, out viewSize, out contentMin, out contentSize))
				return 0;
			if (contentSize <= viewSize)
				return viewMin > contentMin ? 1 : 0;
			return (viewMin - contentMin) / (contentSize - viewSize);
		}

		protected virtual void SetNormalizedPosition(float value, int axis)
		{
			float viewMin, viewSize, contentMin, contentSize;
			if (!GetBounds(axis, out viewMin, out viewSize, out contentMin, out contentSize))
				return;
			float hiddenLength = contentSize - viewSize;
			float contentBoundsMinPosition = viewMin - value * hiddenLength;
			Vector2 anchoredPosition = m_Content.anchoredPosition;
			float current = axis == 0 ? anchoredPosition.x : anchoredPosition.y;
			float newAnchoredPosition = current + contentBoundsMinPosition - contentMin;
			if (Mathf.Abs(current - newAnchoredPosition) > 0.01f)
			{
				if (axis == 0)
					anchoredPosition.x = newAnchoredPosition;
				else
					anchoredPosition.y = newAnchoredPosition;
				m_Content.anchoredPosition = anchoredPosition;
			}
		}
	}
}
