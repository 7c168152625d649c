// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds (scaled time),
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, WaitUntil,
// WaitWhile and AsyncOperation. The Engine runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal bool m_Running;

		// what the coroutine waits for
		internal int m_WaitKind;
		internal object m_Wait;
		internal double m_WaitUntil;
		internal int m_YieldFrame;
		internal int m_YieldEndPhase;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		double m_WaitUntil = -1;

		public WaitForSecondsRealtime(float time)
		{
			waitTime = time;
		}

		public float waitTime { get; set; }

		public override bool keepWaiting
		{
			get
			{
				if (m_WaitUntil < 0)
				{
					m_WaitUntil = Time.s_UnscaledTime + waitTime;
				}
				bool wait = Time.s_UnscaledTime < m_WaitUntil - 1e-6;
				if (!wait)
				{
					m_WaitUntil = -1;
				}
				return wait;
			}
		}

		public override void Reset()
		{
			m_WaitUntil = -1;
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !m_Predicate(); }
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return m_Predicate(); }
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		bool m_IsDone;
		Action<AsyncOperation> m_Completed;

		internal bool m_HasStarted;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		public float progress
		{
			get { return m_IsDone ? 1f : (allowSceneActivation ? 0f : 0.9f); }
		}

		public int priority { get; set; }

		public bool allowSceneActivation { get; set; } = true;

		public event Action<AsyncOperation> completed
		{
			add
			{
				if (m_IsDone)
				{
					value(this);
				}
				else
				{
					m_Completed += value;
				}
			}
			remove
			{
				m_Completed -= value;
			}
		}

		internal void Complete()
		{
			if (m_IsDone)
			{
				return;
			}
			m_IsDone = true;
			Action<AsyncOperation> handlers = m_Completed;
			m_Completed = null;
			if (handlers != null)
			{
				foreach (Delegate d in handlers.GetInvocationList())
				{
					try
					{
						((Action<AsyncOperation>)d)(this);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
		}
	}
}
