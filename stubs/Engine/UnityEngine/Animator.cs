// Stand-in for Unity's Animator: no controller data, only the current state's name and time (each state lasts one
// second: normalizedTime grows by speed per second of game time), the parameters the scripts set, and the clip end
// events a layout registers (as a clip asset's animation event at its last frame would send them).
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
		// Clip end events: the method sent when the state's normalizedTime reaches 1, by state name.
		List<string> m_EndStates = new List<string>();
		List<string> m_EndMethods = new List<string>();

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

		/// <summary>For the layouts (the clip asset's part): when stateName's clip reaches its end (normalizedTime 1),
		/// methodName is sent to this GameObject by SendMessage.</summary>
		public void AddEndEvent(string stateName, string methodName)
		{
			m_EndStates.Add(stateName);
			m_EndMethods.Add(methodName);
		}

		/// <summary>The current state's name (for the player's show command).</summary>
		public string stateName
		{
			get { return m_State; }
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
						float before = animator.m_Time;
						animator.m_Time += Time.deltaTime * animator.speed;
						int index = animator.m_EndStates.IndexOf(animator.m_State);
						if (index >= 0 && before < 1f && animator.m_Time >= 1f)
						{
							animator.gameObject.SendMessage(animator.m_EndMethods[index], SendMessageOptions.RequireReceiver);
						}
					}
				}
			}
		}
	}
}
