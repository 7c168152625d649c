// Stand-in for Unity's Animator: no controller data, only the current state's name and time (each state lasts one
// second: normalizedTime grows by speed per second of game time) and the parameters the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_NormalizedTime;
		internal float m_Speed;

		public float normalizedTime { get { return m_NormalizedTime; } }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		string m_State = "";
		float m_Time;
		// Parameters by name (bools and triggers as 0/1); lists so a copied Animator gets its own.
		List<string> m_ParamNames = new List<string>();
		List<float> m_ParamValues = new List<float>();

		static Animator()
		{
			Engine.OnFrame += Tick;
		}

		// Unity: the default normalizedTime (-infinity) keeps the time when the state is already playing, else starts at 0.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			string state = stateName ?? "";
			if (state.StartsWith("Base Layer.", StringComparison.Ordinal))
			{
				state = state.Substring("Base Layer.".Length);
			}
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (state != m_State)
				{
					m_Time = 0f;
				}
			}
			else
			{
				m_Time = normalizedTime;
			}
			m_State = state;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_Name = m_State;
			info.m_NormalizedTime = m_Time;
			info.m_Speed = speed;
			return info;
		}

		void SetParam(string name, float value)
		{
			int index = m_ParamNames.IndexOf(name);
			if (index >= 0)
			{
				m_ParamValues[index] = value;
			}
			else
			{
				m_ParamNames.Add(name);
				m_ParamValues.Add(value);
			}
		}

		public void SetBool(string name, bool value) { SetParam(name, value ? 1f : 0f); }

		static void Tick()
		{
			foreach (GameObject root in Engine.AllRoots())
			{
				if ((object)root == null || !root.activeInHierarchy)
				{
					continue;
				}
				foreach (Animator animator in root.GetComponentsInChildren<Animator>())
				{
					if (animator.enabled)
					{
						animator.m_Time += Time.deltaTime * animator.speed;
					}
				}
			}
		}
	}
}
