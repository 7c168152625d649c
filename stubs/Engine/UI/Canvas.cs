// Stand-in for Unity's Canvas, CanvasGroup, RenderMode and RectTransformUtility. UI and world share one space here:
// every canvas is seen through the camera like a Screen Space - Camera canvas (see the contract).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode = RenderMode.ScreenSpaceCamera;
		public Camera worldCamera;
		public int sortingOrder;
		public bool overrideSorting;
		public string sortingLayerName = "Default";
		public float planeDistance = 100f;
		public float scaleFactor = 1f;
		public float referencePixelsPerUnit = 100f;

		public bool isRootCanvas
		{
			get { return FindCanvasAbove(transform.parent) == null; }
		}

		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (Canvas c = FindCanvasAbove(transform.parent); c != null; c = FindCanvasAbove(c.transform.parent))
					root = c;
				return root;
			}
		}

		private static Canvas FindCanvasAbove(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				Canvas c = t.GetComponent<Canvas>();
				if (c != null)
					return c;
			}
			return null;
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		private float m_Alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}
	}

	public static class RectTransformUtility
	{
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			return ScreenPointToPlane(rect, screenPoint, cam, out worldPoint);
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 worldPoint;
			if (!ScreenPointToPlane(rect, screenPoint, cam, out worldPoint))
				return false;
			Vector3 local = rect.InverseTransformPoint(worldPoint);
			localPoint = new Vector2(local.x, local.y);
			return true;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			return RectangleContainsScreenPoint(rect, screenPoint, null);
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 localPoint;
			if (rect == null || !ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out localPoint))
				return false;
			return rect.rect.Contains(localPoint);
		}

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null)
				cam = Camera.main;
			if (cam == null)
				return new Vector2(worldPoint.x, worldPoint.y);
			Vector3 screen = cam.WorldToScreenPoint(worldPoint);
			return new Vector2(screen.x, screen.y);
		}

		// The point where the ray through `screenPoint` meets the plane of `t`. A null camera means the main camera
		// (no overlay canvases here); with no camera at all, screen points are world points.
		internal static bool ScreenPointToPlane(Transform t, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;
			if (t == null)
				return false;
			if (cam == null)
				cam = Camera.main;
			Vector3 origin;
			Vector3 direction;
			if (cam != null)
			{
				origin = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f));
				direction = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 2f)) - origin;
				if (direction.sqrMagnitude < 1e-12f)
					direction = Vector3.forward;
			}
			else
			{
				origin = new Vector3(screenPoint.x, screenPoint.y, -100f);
				direction = Vector3.forward;
			}
			Vector3 normal = t.rotation * Vector3.back;
			float denominator = Vector3.Dot(direction, normal);
			if (Mathf.Abs(denominator) < 1e-6f)
				return false;
			float enter = Vector3.Dot(t.position - origin, normal) / denominator;
			worldPoint = origin + direction * enter;
			return true;
		}
	}
}
