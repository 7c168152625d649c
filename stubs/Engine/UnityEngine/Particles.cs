// Stand-in for Unity's ParticleSystem: no particles, only the play state. A system plays on becoming active in a
// scene when playOnAwake (default), runs for `duration` seconds of game time (1 s by default) and then stops
// unless it loops; Play/Stop act on the children's systems too, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemStopBehavior
	{
		StopEmitting = 1,
	}

	public class ParticleSystem : Component
	{
		float m_Duration = 1f;
		bool m_Loop;
		bool m_PlayOnAwake = true;
		bool m_Playing;
		bool m_Paused;
		float m_Time;
		// The last frame this system was seen active in a scene; a gap means it (re)became active.
		int m_LiveFrame = int.MinValue;

		static ParticleSystem()
		{
			Engine.OnFrame += Tick;
		}

		public struct MainModule
		{
			readonly ParticleSystem m_System;

			internal MainModule(ParticleSystem system)
			{
				m_System = system;
			}

			public bool playOnAwake
			{
				get { return m_System.m_PlayOnAwake; }
				set { m_System.m_PlayOnAwake = value; }
			}
		}

		public MainModule main { get { return new MainModule(this); } }

		public bool isPlaying { get { Touch(); return m_Playing && !m_Paused; } }
		public bool isStopped { get { Touch(); return !m_Playing; } }

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem system in Family(withChildren))
			{
				system.Touch();
				if (!system.m_Playing)
				{
					system.m_Time = 0f;
				}
				system.m_Playing = true;
				system.m_Paused = false;
			}
		}

		public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
		{
			foreach (ParticleSystem system in Family(withChildren))
			{
				system.Touch();
				system.m_Playing = false;
				system.m_Paused = false;
				system.m_Time = 0f;
			}
		}

		List<ParticleSystem> Family(bool withChildren)
		{
			List<ParticleSystem> result = new List<ParticleSystem>();
			result.Add(this);
			if (withChildren)
			{
				foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
				{
					if (!ReferenceEquals(system, this))
					{
						result.Add(system);
					}
				}
			}
			return result;
		}

		static bool InScene(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return false;
			}
			GameObject root = go.transform.root.gameObject;
			foreach (GameObject r in Engine.AllRoots())
			{
				if (ReferenceEquals(r, root))
				{
					return true;
				}
			}
			return false;
		}

		// Brings the awake state up to date: a system that has just become active in a scene plays on awake.
		void Touch()
		{
			Touch(InScene(gameObject));
		}

		void Touch(bool live)
		{
			int frame = Time.frameCount;
			if (m_LiveFrame == frame)
			{
				return;
			}
			if (!live)
			{
				m_LiveFrame = int.MinValue;
				return;
			}
			bool justActive = m_LiveFrame != frame - 1;
			m_LiveFrame = frame;
			if (justActive && m_PlayOnAwake && !m_Playing)
			{
				m_Playing = true;
				m_Paused = false;
				m_Time = 0f;
			}
		}

		static void Tick()
		{
			foreach (GameObject root in Engine.AllRoots())
			{
				if ((object)root == null || !root.activeInHierarchy)
				{
					continue;
				}
				foreach (ParticleSystem system in root.GetComponentsInChildren<ParticleSystem>())
				{
					system.Touch(true);
					if (!system.m_Playing || system.m_Paused)
					{
						continue;
					}
					system.m_Time += Time.deltaTime;
					if (system.m_Time >= system.m_Duration)
					{
						if (system.m_Loop)
						{
							system.m_Time = system.m_Duration > 0f ? system.m_Time % system.m_Duration : 0f;
						}
						else
						{
							system.m_Playing = false;
							system.m_Time = 0f;
						}
					}
				}
			}
		}
	}
}
