// Stand-in for spine-unity's SkeletonAnimation (world space) and SkeletonGraphic (UI): each holds a Skeleton
// and an AnimationState, starts its starting animation when initialized, and is ticked on the engine's frame
// (Engine.OnFrame) with Time.deltaTime times its timeScale while active and enabled. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
	/// <summary>Ticks the live skeleton components once a frame; cleared on Engine.OnReset.</summary>
	internal static class SkeletonTicker
	{
		static readonly List<ISkeletonTicked> live = new List<ISkeletonTicked>();

		static SkeletonTicker()
		{
			Engine.OnFrame += Tick;
			Engine.OnReset += live.Clear;
		}

		public static void Register(ISkeletonTicked c)
		{
			if (!live.Contains(c))
				live.Add(c);
		}

		static void Tick()
		{
			float dt = Time.deltaTime;
			foreach (var c in live.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null)
				{
					live.Remove(c);
					continue;
				}
				if (mb.enabled && mb.gameObject.activeInHierarchy)
					c.Tick(dt);
			}
		}
	}

	internal interface ISkeletonTicked
	{
		void Tick(float deltaTime);
	}

	public class SkeletonAnimation : MonoBehaviour, ISkeletonTicked
	{
		public float timeScale = 1f;
		public bool loop;
		[SerializeField]
		string _animationName;

		Spine.AnimationState m_state;
		Skeleton m_skeleton;

		bool valid { get { return m_state != null && ReferenceEquals(m_state.owner, this); } }

		public Spine.AnimationState state { get { Initialize(false); return m_state; } }

		public Skeleton skeleton { get { Initialize(false); return m_skeleton; } }

		/// <summary>Setting it on an initialized component plays it on track 0 (an empty name clears the track).</summary>
		public string AnimationName
		{
			get
			{
				if (!valid)
					return _animationName;
				var entry = m_state.GetCurrent(0);
				return entry == null ? null : entry.Animation.name;
			}
			set
			{
				_animationName = value;
				if (!valid)
					return;
				if (string.IsNullOrEmpty(value))
					m_state.ClearTrack(0);
				else
					m_state.SetAnimation(0, value, loop);
			}
		}

		/// <summary>Makes the skeleton and state (again when overwrite, or when copied by Instantiate) and starts AnimationName.</summary>
		public void Initialize(bool overwrite)
		{
			if (valid && !overwrite)
				return;
			m_skeleton = new Skeleton();
			m_state = new Spine.AnimationState();
			m_state.owner = this;
			if (!string.IsNullOrEmpty(_animationName))
				m_state.SetAnimation(0, _animationName, loop);
		}

		void Awake()
		{
			Initialize(false);
			SkeletonTicker.Register(this);
		}

		void OnEnable()
		{
			SkeletonTicker.Register(this);
		}

		void ISkeletonTicked.Tick(float deltaTime)
		{
			Advance(deltaTime);
		}

		/// <summary>One frame: the state advances by deltaTime times timeScale.</summary>
		public void Advance(float deltaTime)
		{
			if (!valid)
				return;
			m_state.Update(deltaTime * timeScale);
		}
	}

	public class SkeletonGraphic : MonoBehaviour, ISkeletonTicked
	{
		public float timeScale = 1f;
		public string startingAnimation;
		public bool startingLoop;

		Spine.AnimationState m_state;
		Skeleton m_skeleton;

		bool valid { get { return m_state != null && ReferenceEquals(m_state.owner, this); } }

		public Spine.AnimationState AnimationState { get { Initialize(false); return m_state; } }
		public Skeleton Skeleton { get { Initialize(false); return m_skeleton; } }

		/// <summary>Makes the skeleton and state (again when overwrite, or when copied by Instantiate) and starts startingAnimation.</summary>
		public void Initialize(bool overwrite)
		{
			if (valid && !overwrite)
				return;
			m_skeleton = new Skeleton();
			m_state = new Spine.AnimationState();
			m_state.owner = this;
			if (!string.IsNullOrEmpty(startingAnimation))
				m_state.SetAnimation(0, startingAnimation, startingLoop);
		}

		void Awake()
		{
			Initialize(false);
			SkeletonTicker.Register(this);
		}

		void OnEnable()
		{
			SkeletonTicker.Register(this);
		}

		void ISkeletonTicked.Tick(float deltaTime)
		{
			Advance(deltaTime);
		}

		/// <summary>One frame: the state advances by deltaTime times timeScale.</summary>
		public void Advance(float deltaTime)
		{
			if (!valid)
				return;
			m_state.Update(deltaTime * timeScale);
		}
	}
}
