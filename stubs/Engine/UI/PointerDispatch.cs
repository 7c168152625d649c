// Stand-in for Unity's input module (StandaloneInputModule) and graphic raycasters: what UI lies under a screen point, and
// the player's pointer events, sent like ExecuteEvents.ExecuteHierarchy to the first object up from the target (itself,
// then its parents) that has an enabled handler. Not a Unity API.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class PointerDispatch
	{
		// The pointer of the current press: made by Down (or by the first event after a reset) and kept until the next Down.
		private static PointerEventData s_Data;

		static PointerDispatch()
		{
			Engine.OnReset += () => s_Data = null;
		}

		public static GameObject Down(GameObject target, Vector2 screen)
		{
			s_Data = null;
			return Send(target, screen, ExecuteEvents.pointerDownHandler);
		}

		public static GameObject Click(GameObject target, Vector2 screen)
		{
			return Send(target, screen, ExecuteEvents.pointerClickHandler);
		}

		public static GameObject BeginDrag(GameObject target, Vector2 screen)
		{
			return Send(target, screen, ExecuteEvents.beginDragHandler);
		}

		public static GameObject Drag(GameObject target, Vector2 screen)
		{
			return Send(target, screen, ExecuteEvents.dragHandler);
		}

		public static GameObject EndDrag(GameObject target, Vector2 screen)
		{
			return Send(target, screen, ExecuteEvents.endDragHandler);
		}

		// The pointer moves to `screen` and the event goes to target or the first parent that handles it; only an active
		// object can be under the pointer (Unity's raycasters never hit inactive ones).
		private static GameObject Send<T>(GameObject target, Vector2 screen, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy)
				return null;
			if (s_Data == null)
				s_Data = new PointerEventData(EventSystem.current);
			s_Data.position = screen;
			return ExecuteEvents.ExecuteHierarchy(target, s_Data, handler);
		}

		// Stand-in for the graphic raycasters: the topmost active Graphic with raycastTarget on whose rect holds the
		// screen point, on a canvas (higher canvas sortingOrder first, then later in hierarchy order); null when none.
		public static GameObject Raycast(Vector2 screen)
		{
			GameObject top = null;
			int topOrder = 0;
			foreach (GameObject go in Engine.AllLiveObjects())
			{
				UI.Graphic graphic = go.GetComponent<UI.Graphic>();
				Canvas canvas = CanvasOf(go.transform);
				if (graphic == null || !graphic.IsActive() || !graphic.raycastTarget || canvas == null || !canvas.enabled
					|| graphic.rectTransform == null || (top != null && canvas.sortingOrder < topOrder))
					continue;
				// A graphic scaled to nothing covers no point.
				Vector3 scale = go.transform.lossyScale;
				Vector2 local;
				Rect r = graphic.rectTransform.rect;
				if (scale.x != 0f && scale.y != 0f && RectTransformUtility.ScreenPointToLocalPointInRectangle(graphic.rectTransform, screen, canvas.worldCamera, out local)
					&& local.x >= r.x && local.x <= r.x + r.width && local.y >= r.y && local.y <= r.y + r.height)
				{
					top = go;
					topOrder = canvas.sortingOrder;
				}
			}
			return top;
		}

		private static Canvas CanvasOf(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				Canvas canvas = t.GetComponent<Canvas>();
				if (canvas != null)
					return canvas;
			}
			return null;
		}
	}
}
