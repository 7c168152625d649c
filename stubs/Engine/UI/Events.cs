// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
// Listeners are kept in a plain List<Delegate> field so that Object.Instantiate's copy can remap them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		private List<Delegate> m_Calls = new List<Delegate>();

		protected void AddCall(Delegate call)
		{
			if (m_Calls == null)
				m_Calls = new List<Delegate>();
			m_Calls.Add(call);
		}

		// Snapshot of the listeners whose target is not a destroyed Object (as Unity's InvokableCall skips them).
		protected Delegate[] PrepareInvoke()
		{
			if (m_Calls == null || m_Calls.Count == 0)
				return Array.Empty<Delegate>();
			List<Delegate> calls = new List<Delegate>(m_Calls.Count);
			foreach (Delegate d in m_Calls)
			{
				if (d == null)
					continue;
				Object target = d.Target as Object;
				if (!ReferenceEquals(target, null) && target == null)
					continue;
				calls.Add(d);
			}
			return calls.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddCall(call);
		}

		public void Invoke()
		{
			foreach (Delegate d in PrepareInvoke())
				((UnityAction)d)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddCall(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in PrepareInvoke())
				((UnityAction<T0>)d)(arg0);
		}
	}
}
