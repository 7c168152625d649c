// Stand-in for DOTween: the tween types (Tween, Tweener, Sequence), their enums and eases, played on the engine frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public enum RotateMode
	{
		Fast,
		FastBeyond360
	}

	public enum Ease
	{
		Linear,
		InSine,
		InOutSine,
		OutQuad,
		InQuart,
		OutQuart,
		InOutQuart,
		InBack,
		OutBack
	}

	// A tween's life: created playing (autoplay), waits its delay, starts (start values read), runs its loops
	// in game time, completes (OnComplete), then is killed unless autoKill is off.
	public abstract class Tween
	{
		internal object target;
		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease;
		internal bool autoKill = true;
		internal TweenCallback onComplete;
		internal Sequence parent;
		internal bool active = true;
		internal bool isPlaying = true;
		internal bool isComplete;
		internal bool startupDone;
		internal float delayElapsed;
		internal float elapsed;

		// Length of all loops after the delay (a nested tween's infinite loops count as one).
		internal float FullDuration
		{
			get
			{
				if (duration <= 0f)
					return 0f;
				if (loops < 0)
					return parent != null ? duration : float.PositiveInfinity;
				return duration * Math.Max(loops, 1);
			}
		}

		// Reads the start values; runs once, when the tween first plays after its delay.
		internal abstract void Startup();

		// Shows the state at `position` (0..duration) of loop number `loop`.
		internal abstract void Apply(int loop, float position);

		// Back to the start without callbacks (a sequence's next loop).
		internal abstract void Rewind();

		internal bool TargetGone()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return (object)o != null && o == null;
		}

		internal void Goto(float time)
		{
			if (!startupDone)
			{
				startupDone = true;
				Startup();
			}
			float full = FullDuration;
			bool done = time >= full;
			int loop;
			float position;
			if (done)
			{
				elapsed = full;
				loop = loops > 1 ? loops - 1 : 0;
				position = duration;
			}
			else
			{
				elapsed = time;
				loop = (int)(time / duration);
				position = time - loop * duration;
			}
			Apply(loop, position);
			if (done && !isComplete && active)
			{
				isComplete = true;
				Fire(onComplete);
			}
		}

		// One frame of a top-level tween.
		internal void Update(float dt)
		{
			if (!active || !isPlaying)
				return;
			if (TargetGone())
			{
				Stop();
				return;
			}
			if (delayElapsed < delay)
			{
				delayElapsed += dt;
				if (delayElapsed < delay)
					return;
				dt = delayElapsed - delay;
			}
			Goto(elapsed + dt);
			if (isComplete && active)
			{
				isPlaying = false;
				if (autoKill)
					DoKill(false);
			}
		}

		internal void DoComplete()
		{
			if (!active || parent != null || loops < 0 || isComplete)
				return;
			if (TargetGone())
			{
				Stop();
				return;
			}
			delayElapsed = delay;
			Goto(FullDuration);
			isPlaying = false;
			if (autoKill && active)
				DoKill(false);
		}

		internal void DoKill(bool complete)
		{
			if (!active || parent != null)
				return;
			if (complete)
			{
				DoComplete();
				if (!active)
					return;
			}
			Stop();
		}

		// Ends the tween without callbacks (killed, or its target destroyed).
		internal virtual void Stop()
		{
			active = false;
			isPlaying = false;
		}

		protected void ResetState()
		{
			elapsed = 0f;
			isComplete = false;
		}

		// Callbacks that throw are reported and the tweens go on, as DOTween's safe mode does.
		internal static void Fire(TweenCallback callback)
		{
			if (callback == null)
				return;
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Debug.LogWarning("DOTween: an error inside a tween callback was caught > " + e);
			}
		}
	}

	// A tween of one value: `startup` reads the start value, `apply` sets the value for an eased progress.
	public class Tweener : Tween
	{
		internal Action startup;
		internal Action<float, int> apply;

		internal Tweener()
		{
			ease = Ease.OutQuad;
		}

		internal override void Startup()
		{
			if (startup != null)
				startup();
		}

		internal override void Apply(int loop, float position)
		{
			float p = duration > 0f ? position / duration : 1f;
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
				p = 1f - p;
			apply(EaseCurve.Evaluate(ease, p), 0);
		}

		internal override void Rewind()
		{
			ResetState();
			if (startupDone && !TargetGone())
				Apply(0, 0f);
		}
	}

	// A timeline of tweens and callbacks; its ease (Linear by default) applies to the whole timeline.
	public sealed class Sequence : Tween
	{
		class Item
		{
			public float at;
			public Tween tween;
			public TweenCallback callback;
			public bool fired;
		}

		readonly List<Item> items = new List<Item>();
		int loopsRun;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		internal void Add(float at, Tween t, TweenCallback callback)
		{
			if (startupDone)
				return;
			if (t != null)
			{
				if (t.parent != null || !t.active || t == this)
					return;
				t.parent = this;
				t.isPlaying = true;
				duration = Math.Max(duration, at + t.delay + t.FullDuration);
			}
			else
				duration = Math.Max(duration, at);
			int i = items.Count;
			while (i > 0 && items[i - 1].at > at)
				i--;
			items.Insert(i, new Item { at = at, tween = t, callback = callback });
		}

		internal override void Startup()
		{
		}

		internal override void Apply(int loop, float position)
		{
			while (loopsRun < loop && active)
			{
				Run(Local(loopsRun, duration));
				loopsRun++;
				ResetItems(loopType != LoopType.Yoyo);
			}
			if (active)
				Run(Local(loop, position));
		}

		float Local(int loop, float position)
		{
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
				position = duration - position;
			return duration > 0f ? duration * EaseCurve.Evaluate(ease, position / duration) : 0f;
		}

		void Run(float p)
		{
			for (int i = 0; i < items.Count && active; i++)
			{
				Item it = items[i];
				if (it.callback != null)
				{
					if (!it.fired && p >= it.at)
					{
						it.fired = true;
						Fire(it.callback);
					}
					continue;
				}
				Tween t = it.tween;
				if (t == null || !t.active || t.TargetGone())
					continue;
				float local = p - it.at - t.delay;
				if (local < 0f)
				{
					if (!t.startupDone || t.elapsed <= 0f)
						continue;
					local = 0f;
				}
				if (t.isComplete && local >= t.FullDuration)
					continue;
				t.Goto(local);
			}
		}

		// Before a new loop: callbacks fire again; children go back to their start, or (yoyo) only complete again.
		void ResetItems(bool rewind)
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				Item it = items[i];
				it.fired = false;
				if (it.tween == null || !it.tween.active)
					continue;
				if (!rewind)
					it.tween.isComplete = false;
				else
					it.tween.Rewind();
			}
		}

		internal override void Rewind()
		{
			ResetState();
			loopsRun = 0;
			ResetItems(true);
		}

		internal override void Stop()
		{
			base.Stop();
			foreach (Item it in items)
			{
				if (it.tween != null)
					it.tween.Stop();
			}
		}
	}

	// Robert Penner's easing equations, on a progress 0..1 (OutQuad: DOTween's default ease).
	internal static class EaseCurve
	{
		const float Overshoot = 1.70158f;

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InSine:
					return 1f - (float)Math.Cos(t * Math.PI / 2);
				case Ease.InOutSine:
					return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
				case Ease.InQuart:
					return t * t * t * t;
				case Ease.OutQuart:
					t -= 1f;
					return 1f - t * t * t * t;
				case Ease.InOutQuart:
					if (t < 0.5f)
						return 8f * t * t * t * t;
					t -= 1f;
					return 1f - 8f * t * t * t * t;
				case Ease.InBack:
					return t * t * ((Overshoot + 1f) * t - Overshoot);
				case Ease.OutBack:
					t -= 1f;
					return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
				default:
					return -t * (t - 2f);
			}
		}
	}
}
