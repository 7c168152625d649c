// Stand-in for DOTween: TweenSettingsExtensions (Set..., On..., Sequence building) and TweenExtensions (control, WaitForCompletion).
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
		{
			if (t != null)
				t.autoKill = autoKillOnCompletion;
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween
		{
			if (t != null)
				t.id = id;
			return t;
		}

		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			if (t != null)
				t.target = target;
			return t;
		}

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

		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			if (t != null && !t.startupDone)
				t.isRelative = isRelative;
			return t;
		}

		// true: the tween runs in unscaled time (Time.unscaledDeltaTime).
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (t != null)
				t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
				t.onStart = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
				t.onUpdate = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
				t.onComplete = action;
			return t;
		}

		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
				t.onKill = action;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null)
			{
				s.lastAppendAt = s.duration;
				s.Add(s.duration, t, null);
			}
			return s;
		}

		public static Sequence Join(this Sequence s, Tween t)
		{
			if (s != null)
				s.Add(s.lastAppendAt, t, null);
			return s;
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			if (s != null)
			{
				s.lastAppendAt = atPosition;
				s.Add(atPosition, t, null);
			}
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			if (s != null && !s.startupDone)
				s.duration += Math.Max(0f, interval);
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			if (s != null && callback != null)
				s.Add(s.duration, null, callback);
			return s;
		}

		public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
		{
			if (s != null && callback != null)
				s.Add(atPosition, null, callback);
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

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null && t.active && t.parent == null)
				t.isPlaying = false;
			return t;
		}

		public static void Restart(this Tween t, bool includeDelay = true)
		{
			if (t != null)
				t.DoRestart(includeDelay);
		}

		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null)
				t.DoKill(complete);
		}

		// Goes to the end (OnComplete fires); no effect on infinite loops.
		public static void Complete(this Tween t)
		{
			if (t != null)
				t.DoComplete();
		}

		public static bool IsActive(this Tween t)
		{
			return t != null && t.active;
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.active && t.isPlaying && !t.isComplete;
		}

		public static bool IsComplete(this Tween t)
		{
			return t != null && t.active && t.isComplete;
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
