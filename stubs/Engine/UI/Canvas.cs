// Stand-in for Unity's Canvas and RectTransformUtility. UI and world share one space here:
// every canvas is seen through the camera like a Screen Space - Camera canvas.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera;
		public int sortingOrder;
	}

	public static class RectTransformUtility
	{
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
