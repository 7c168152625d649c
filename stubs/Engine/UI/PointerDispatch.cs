// Stand-in for Unity's input module (StandaloneInputModule): the player's pointer events, sent like ExecuteEvents.ExecuteHierarchy
// to the first object up from the target (itself, then its parents) that has an enabled handler. Not a Unity API.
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
			if (!IsLive(target))
				return null;
			s_Data = null;
			PointerEventData data = Move(target, screen);
			data.pressPosition = screen;
			data.pointerPressRaycast = data.pointerCurrentRaycast;
			data.eligibleForClick = true;
			data.rawPointerPress = target;
			data.pointerDrag = null;
			data.dragging = false;
			GameObject handled = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
			data.pointerPress = handled != null ? handled : ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
			return handled;
		}

		public static GameObject Up(GameObject target, Vector2 screen)
		{
			if (!IsLive(target))
				return null;
			PointerEventData data = Move(target, screen);
			return ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
		}

		public static GameObject Click(GameObject target, Vector2 screen)
		{
			if (!IsLive(target))
				return null;
			PointerEventData data = Move(target, screen);
			data.pointerPress = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
			data.clickCount = 1;
			data.clickTime = Time.unscaledTime;
			GameObject handled = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
			data.eligibleForClick = false;
			return handled;
		}

		public static GameObject BeginDrag(GameObject target, Vector2 screen)
		{
			if (!IsLive(target))
				return null;
			PointerEventData data = Move(target, screen);
			data.eligibleForClick = false;
			ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.initializePotentialDrag);
			data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
			data.dragging = true;
			GameObject handled = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.beginDragHandler);
			if (handled != null && data.pointerDrag == null)
				data.pointerDrag = handled;
			return handled;
		}

		public static GameObject Drag(GameObject target, Vector2 screen)
		{
			if (!IsLive(target))
				return null;
			PointerEventData data = Move(target, screen);
			data.dragging = true;
			return ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dragHandler);
		}

		public static GameObject EndDrag(GameObject target, Vector2 screen)
		{
			if (!IsLive(target))
				return null;
			PointerEventData data = Move(target, screen);
			GameObject handled = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.endDragHandler);
			data.dragging = false;
			return handled;
		}

		public static GameObject Drop(GameObject target, Vector2 screen)
		{
			if (!IsLive(target))
				return null;
			PointerEventData data = Move(target, screen);
			return ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dropHandler);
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

		// Only an active object can be under the pointer (Unity's raycasters never hit inactive ones).
		private static bool IsLive(GameObject target)
		{
			return target != null && target.activeInHierarchy;
		}

		// Moves the pointer to `screen` over `target`: position, delta since the previous event, pointerEnter and the raycast.
		private static PointerEventData Move(GameObject target, Vector2 screen)
		{
			if (s_Data == null)
			{
				s_Data = new PointerEventData(EventSystem.current);
				s_Data.position = screen;
				s_Data.pressPosition = screen;
			}
			PointerEventData data = s_Data;
			data.delta = screen - data.position;
			data.position = screen;
			data.pointerEnter = target;
			data.button = PointerEventData.InputButton.Left;
			data.useDragThreshold = true;
			data.Reset();
			RaycastResult hit = new RaycastResult();
			hit.gameObject = target;
			hit.screenPosition = screen;
			Vector3 world;
			hit.worldPosition = RectTransformUtility.ScreenPointToPlane(target.transform, screen, Camera.main, out world)
				? world : target.transform.position;
			data.pointerCurrentRaycast = hit;
			return data;
		}
	}
}
