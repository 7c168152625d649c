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
		static readonly List<SkeletonComponent> live = new List<SkeletonComponent>();

		static SkeletonTicker()
		{
			Engine.OnFrame += Tick;
			Engine.OnReset += live.Clear;
		}

		public static void Register(SkeletonComponent c)
		{
			if (!live.Contains(c))
				live.Add(c);
		}

		static void Tick()
		{
			float dt = Time.deltaTime;
			foreach (var c in live.ToArray())
			{
				if (c == null)
				{
					live.Remove(c);
					continue;
				}
				if (c.enabled && c.gameObject.activeInHierarchy)
					c.Advance(dt);
			}
		}
	}

	/// <summary>What both skeleton components share: the skeleton, the state and the frame tick.</summary>
	public abstract class SkeletonComponent : MonoBehaviour
	{
		public float timeScale = 1f;

		protected Spine.AnimationState m_state;
		protected Skeleton m_skeleton;

		protected bool valid { get { return m_state != null && ReferenceEquals(m_state.owner, this); } }

		/// <summary>The animation (and its loop) started on track 0 when initialized.</summary>
		protected abstract string StartingAnimation { get; }
		protected abstract bool StartingLoop { get; }

		/// <summary>Makes the skeleton and state (again when overwrite, or when copied by Instantiate) and starts the starting animation.</summary>
		public void Initialize(bool overwrite)
		{
			if (valid && !overwrite)
				return;
			m_skeleton = new Skeleton();
			m_state = new Spine.AnimationState();
			m_state.owner = this;
			if (!string.IsNullOrEmpty(StartingAnimation))
				m_state.SetAnimation(0, StartingAnimation, StartingLoop);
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

		/// <summary>One frame: the state advances by deltaTime times timeScale.</summary>
		public void Advance(float deltaTime)
		{
			if (!valid)
				return;
			m_state.Update(deltaTime * timeScale);
		}
	}

	public class SkeletonAnimation : SkeletonComponent
	{
		public bool loop;
		[SerializeField]
		string _animationName;

		protected override string StartingAnimation { get { return _animationName; } }
		protected override bool StartingLoop { get { return loop; } }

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
	}

	public class SkeletonGraphic : SkeletonComponent
	{
		public string startingAnimation;
		public bool startingLoop;

		protected override string StartingAnimation { get { return startingAnimation; } }
		protected override bool StartingLoop { get { return startingLoop; } }

		public Spine.AnimationState AnimationState { get { Initialize(false); return m_state; } }
		public Skeleton Skeleton { get { Initialize(false); return m_skeleton; } }
	}
}
