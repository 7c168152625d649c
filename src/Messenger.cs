using System;
using System.Collections.Generic;

namespace NORTATRA
{
    /// <summary>
    /// Global events by name. A listener takes no argument or one argument; every listener of one
    /// event name has the same signature.
    /// </summary>
    public static class Messenger
    {
        private static Dictionary<string, Delegate> m_events = new Dictionary<string, Delegate>();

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
            Delegate d;
            if (m_events.TryGetValue(eventName, out d))
            {
                ((Action)d)();
            }
        }

        public static void DispatchEvent<T>(string eventName, T arg)
        {
            Delegate d;
            if (m_events.TryGetValue(eventName, out d))
            {
                ((Action<T>)d)(arg);
            }
        }

        private static void Add(string eventName, Delegate listener)
        {
            Delegate d;
            m_events.TryGetValue(eventName, out d);
            m_events[eventName] = Delegate.Combine(d, listener);
        }

        private static void Remove(string eventName, Delegate listener)
        {
            Delegate d;
            if (!m_events.TryGetValue(eventName, out d))
            {
                return;
            }
            d = Delegate.Remove(d, listener);
            if (d == null)
            {
                m_events.Remove(eventName);
            }
            else
            {
                m_events[eventName] = d;
            }
        }
    }
}
