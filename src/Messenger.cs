using System;
using System.Collections.Generic;
using UnityEngine;

namespace NORTATRA
{
	/// <summary>
	/// Global events by name. A listener takes no argument or one argument; every listener of one
	/// event name must have the same signature. Listeners whose owner object has been destroyed
	/// are skipped and dropped when the event is dispatched.
	/// </summary>
	public static class Messenger
	{
		private static Dictionary<string, Delegate> s_events = new Dictionary<string, Delegate>();

		public static void AddListener(string eventName, Action listener)
		{
			Add(eventName, listener);
		}

		public static void AddListener<T>(string eventName, Action<T> listener)
		{
			Add(eventName, listener);
		}

		/// <summary>
		/// Removing a listener that is not registered does nothing.
		/// </summary>
		public static void RemoveListener(string eventName, Action listener)
		{
			Remove(eventName, listener);
		}

		public static void RemoveListener<T>(string eventName, Action<T> listener)
		{
			Remove(eventName, listener);
		}

		/// <summary>
		/// Calls every listener of the event in the order they were added; an event nobody listens
		/// to is ignored.
		/// </summary>
		public static void DispatchEvent(string eventName)
		{
			Delegate d = Live(eventName);
			if (d == null)
			{
				return;
			}
			Action action = d as Action;
			if (action == null)
			{
				throw new InvalidOperationException("Messenger: event \"" + eventName + "\" has listeners of type " + d.GetType().Name + ", dispatched without an argument");
			}
			action();
		}

		public static void DispatchEvent<T>(string eventName, T arg)
		{
			Delegate d = Live(eventName);
			if (d == null)
			{
				return;
			}
			Action<T> action = d as Action<T>;
			if (action == null)
			{
				throw new InvalidOperationException("Messenger: event \"" + eventName + "\" has listeners of type " + d.GetType().Name + ", dispatched with " + typeof(T).Name);
			}
			action(arg);
		}

		private static void Add(string eventName, Delegate listener)
		{
			if (listener == null)
			{
				return;
			}
			Delegate d;
			if (s_events.TryGetValue(eventName, out d) && d != null && d.GetType() != listener.GetType())
			{
				throw new InvalidOperationException("Messenger: event \"" + eventName + "\" has listeners of type " + d.GetType().Name + ", cannot add " + listener.GetType().Name);
			}
			s_events[eventName] = Delegate.Combine(d, listener);
		}

		private static void Remove(string eventName, Delegate listener)
		{
			Delegate d;
			if (listener == null || !s_events.TryGetValue(eventName, out d) || d.GetType() != listener.GetType())
			{
				return;
			}
			d = Delegate.Remove(d, listener);
			if (d == null)
			{
				s_events.Remove(eventName);
			}
			else
			{
				s_events[eventName] = d;
			}
		}

		/// <summary>
		/// The event's listeners without those whose target object is destroyed.
		/// </summary>
		private static Delegate Live(string eventName)
		{
			Delegate d;
			if (!s_events.TryGetValue(eventName, out d))
			{
				return null;
			}
			Delegate live = null;
			bool dropped = false;
			foreach (Delegate item in d.GetInvocationList())
			{
				UnityEngine.Object owner = item.Target as UnityEngine.Object;
				if (item.Target is UnityEngine.Object && owner == null)
				{
					dropped = true;
					continue;
				}
				live = Delegate.Combine(live, item);
			}
			if (dropped)
			{
				if (live == null)
				{
					s_events.Remove(eventName);
				}
				else
				{
					s_events[eventName] = live;
				}
			}
			return live;
		}
	}
}
