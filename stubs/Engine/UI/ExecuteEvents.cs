// Stand-in for Unity's UnityEngine.EventSystems.ExecuteEvents: sends an event to the handlers on an object or up its hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			if ((data as T) == null)
				throw new ArgumentException(String.Format("Invalid type: {0} passed to event expecting {1}", data.GetType(), typeof(T)));
			return data as T;
		}

		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } =
			(h, e) => h.OnPointerDown(ValidateEventData<PointerEventData>(e));
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } =
			(h, e) => h.OnPointerClick(ValidateEventData<PointerEventData>(e));
		public static EventFunction<IBeginDragHandler> beginDragHandler { get; } =
			(h, e) => h.OnBeginDrag(ValidateEventData<PointerEventData>(e));
		public static EventFunction<IDragHandler> dragHandler { get; } =
			(h, e) => h.OnDrag(ValidateEventData<PointerEventData>(e));
		public static EventFunction<IEndDragHandler> endDragHandler { get; } =
			(h, e) => h.OnEndDrag(ValidateEventData<PointerEventData>(e));

		// The components of `go` that take events of type T: enabled Behaviours (or other Components) on an active object.
		private static List<T> GetEventList<T>(GameObject go) where T : IEventSystemHandler
		{
			List<T> results = new List<T>();
			if (go == null || !go.activeInHierarchy)
				return results;
			foreach (Component component in go.GetComponents<Component>())
			{
				if (ShouldSendToComponent<T>(component))
					results.Add((T)(object)component);
			}
			return results;
		}

		private static bool ShouldSendToComponent<T>(Component component) where T : IEventSystemHandler
		{
			if (component == null || !(component is T))
				return false;
			Behaviour behaviour = component as Behaviour;
			if (behaviour != null)
				return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
			return true;
		}

		// Like Unity, an exception in one handler is logged and the other handlers still run.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = GetEventList<T>(target);
			foreach (T handler in handlers)
			{
				try
				{
					functor(handler, eventData);
				}
				catch (Exception e)
				{
					// Unity logs the caught exception with Debug.LogException; this stub logs its
					// text with Debug.LogError.
					Debug.LogError(e.ToString());
				}
			}
			return handlers.Count > 0;
		}

		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			if (root == null)
				return null;
			for (Transform t = root.transform; t != null; t = t.parent)
			{
				if (Execute(t.gameObject, eventData, callbackFunction))
					return t.gameObject;
			}
			return null;
		}
	}
}
