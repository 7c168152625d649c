// Stand-in for DOTween: TweenSettingsExtensions (Set..., On..., Sequence building) and TweenExtensions (control, WaitForCompletion).
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (t != null && t.parent == null && !t.startupDone)
				t.loops = loops == 0 ? 1 : loops;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null && t.parent == null && !t.startupDone)
			{
				t.loops = loops == 0 ? 1 : loops;
				t.loopType = loopType;
			}
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null)
				t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && t.parent == null && !t.startupDone)
				t.delay = delay;
			return t;
		}

		/// <summary>
		/// Unlike DOTween, which leaves a killed tween unchanged, this stub also sets the callback
		/// on an inactive tween; the callback still never fires, because a killed tween is no
		/// longer played.
		/// </summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
				t.onComplete = action;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null)
				s.Add(s.duration, t, null);
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active && t.parent == null && !t.isComplete)
				t.isPlaying = true;
			return t;
		}

		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null)
				t.DoKill(complete);
		}

		public static bool IsActive(this Tween t)
		{
			return t != null && t.active;
		}

		// Waits while the tween is alive and not complete.
		public static CustomYieldInstruction WaitForCompletion(this Tween t)
		{
			return new TweenWait(t);
		}
	}

	internal sealed class TweenWait : CustomYieldInstruction
	{
		readonly Tween tween;

		internal TweenWait(Tween t)
		{
			tween = t;
		}

		public override bool keepWaiting
		{
			get { return tween != null && tween.active && !tween.isComplete; }
		}
	}
}
