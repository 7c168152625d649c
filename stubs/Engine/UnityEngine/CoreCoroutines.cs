// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds (scaled time),
// CustomYieldInstruction and AsyncOperation. The Engine runs them.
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

	/// <summary>
	/// Unlike Unity's AsyncOperation, there is no progress, priority, allowSceneActivation or
	/// completed event, only isDone.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		bool m_IsDone;

		public bool isDone
		{
			get { return m_IsDone; }
		}

		internal void Complete()
		{
			m_IsDone = true;
		}
	}
}
