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
		Yoyo,
		Incremental
	}

	public enum RotateMode
	{
		Fast,
		FastBeyond360,
		WorldAxisAdd,
		LocalAxisAdd
	}

	public enum PathType
	{
		Linear,
		CatmullRom
	}

	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InQuart,
		OutQuart,
		InOutQuart,
		InQuint,
		OutQuint,
		InOutQuint,
		InExpo,
		OutExpo,
		InOutExpo,
		InCirc,
		OutCirc,
		InOutCirc,
		InElastic,
		OutElastic,
		InOutElastic,
		InBack,
		OutBack,
		InOutBack,
		InBounce,
		OutBounce,
		InOutBounce
	}

	// A tween's life: created playing (autoplay), waits its delay, starts (start values read, OnStart), runs its loops
	// in game time, completes (OnComplete), then is killed (OnKill) unless autoKill is off.
	public abstract class Tween
	{
		internal object target;
		internal object id;
		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease;
		internal bool isRelative;
		internal bool autoKill = true;
		internal bool isIndependentUpdate;
		internal TweenCallback onStart, onUpdate, onComplete, onKill;
		internal Sequence parent;
		internal bool active = true;
		internal bool isPlaying = true;
		internal bool isComplete;
		internal bool startupDone;
		internal bool started;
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

		// Back to the start without callbacks (Restart, and a sequence's next loop).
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
			if (!started)
			{
				started = true;
				Fire(onStart);
				if (!active)
					return;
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
			Fire(onUpdate);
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
			Fire(onKill);
		}

		internal void DoRestart(bool includeDelay)
		{
			if (!active || parent != null)
				return;
			if (includeDelay)
				delayElapsed = 0f;
			Rewind();
			isPlaying = true;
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

	// A tween of one value: `startup` reads the start value, `apply` sets the value for an eased progress (plus the loops
	// done, for LoopType.Incremental).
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
			apply(EaseCurve.Evaluate(ease, p), loopType == LoopType.Incremental ? loop : 0);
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
		internal float lastAppendAt;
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

	// Robert Penner's easing equations, on a progress 0..1 (Unset and OutQuad: DOTween's default ease).
	internal static class EaseCurve
	{
		const float Overshoot = 1.70158f;
		const float TwoPi = (float)(Math.PI * 2);

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InSine:
					return 1f - (float)Math.Cos(t * Math.PI / 2);
				case Ease.OutSine:
					return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutSine:
					return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
				case Ease.InQuad:
					return t * t;
				case Ease.InOutQuad:
					return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
				case Ease.InCubic:
					return t * t * t;
				case Ease.OutCubic:
					t -= 1f;
					return t * t * t + 1f;
				case Ease.InOutCubic:
					if (t < 0.5f)
						return 4f * t * t * t;
					t -= 1f;
					return 4f * t * t * t + 1f;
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
				case Ease.InQuint:
					return t * t * t * t * t;
				case Ease.OutQuint:
					t -= 1f;
					return t * t * t * t * t + 1f;
				case Ease.InOutQuint:
					if (t < 0.5f)
						return 16f * t * t * t * t * t;
					t -= 1f;
					return 16f * t * t * t * t * t + 1f;
				case Ease.InExpo:
					return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
				case Ease.OutExpo:
					return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
				case Ease.InOutExpo:
					if (t <= 0f || t >= 1f)
						return t <= 0f ? 0f : 1f;
					if (t < 0.5f)
						return 0.5f * (float)Math.Pow(2, 20 * t - 10);
					return 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
				case Ease.InCirc:
					return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
				case Ease.OutCirc:
					t -= 1f;
					return (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
				case Ease.InOutCirc:
					if (t < 0.5f)
						return 0.5f * (1f - (float)Math.Sqrt(Math.Max(0f, 1f - 4f * t * t)));
					t = 2f * t - 2f;
					return 0.5f * ((float)Math.Sqrt(Math.Max(0f, 1f - t * t)) + 1f);
				case Ease.InElastic:
					if (t <= 0f || t >= 1f)
						return t <= 0f ? 0f : 1f;
					t -= 1f;
					return -(float)(Math.Pow(2, 10 * t) * Math.Sin((t - 0.075f) * TwoPi / 0.3f));
				case Ease.OutElastic:
					if (t <= 0f || t >= 1f)
						return t <= 0f ? 0f : 1f;
					return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075f) * TwoPi / 0.3f)) + 1f;
				case Ease.InOutElastic:
					if (t <= 0f || t >= 1f)
						return t <= 0f ? 0f : 1f;
					t = 2f * t - 1f;
					if (t < 0f)
						return -0.5f * (float)(Math.Pow(2, 10 * t) * Math.Sin((t - 0.1125f) * TwoPi / 0.45f));
					return 0.5f * (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.1125f) * TwoPi / 0.45f)) + 1f;
				case Ease.InBack:
					return t * t * ((Overshoot + 1f) * t - Overshoot);
				case Ease.OutBack:
					t -= 1f;
					return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
				case Ease.InOutBack:
				{
					float s = Overshoot * 1.525f;
					t *= 2f;
					if (t < 1f)
						return 0.5f * (t * t * ((s + 1f) * t - s));
					t -= 2f;
					return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
				}
				case Ease.InBounce:
					return 1f - OutBounce(1f - t);
				case Ease.OutBounce:
					return OutBounce(t);
				case Ease.InOutBounce:
					return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2f * t)) : 0.5f * (1f + OutBounce(2f * t - 1f));
				default:
					return -t * (t - 2f);
			}
		}

		static float OutBounce(float t)
		{
			if (t < 1f / 2.75f)
				return 7.5625f * t * t;
			if (t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
