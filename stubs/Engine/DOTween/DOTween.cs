// Stand-in for DOTween: the DOTween class (Sequence, Kill) and the tween manager that plays every tween on Engine.OnFrame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		static DOTween()
		{
			Engine.OnFrame += Update;
			Engine.OnReset += Clear;
		}

		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			tweens.Add(s);
			return s;
		}

		// Kills the top-level tweens whose target is `targetOrId`; returns how many.
		public static int Kill(object targetOrId, bool complete = false)
		{
			if (targetOrId == null)
				return 0;
			int n = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active && t.parent == null && t.target == targetOrId)
				{
					t.DoKill(complete);
					n++;
				}
			}
			return n;
		}

		// A tween of one value from getter() (read when it starts) to endValue; lerp is unclamped.
		internal static Tweener Make<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
			Func<T, T, float, T> lerp)
		{
			Tweener t = new Tweener();
			T start = default(T);
			t.startup = () =>
			{
				start = getter();
			};
			t.apply = (e, loop) => setter(lerp(start, endValue, e + loop));
			return Register(t, target, duration);
		}

		internal static Tweener Register(Tweener t, object target, float duration)
		{
			t.target = target;
			t.duration = Math.Max(0f, duration);
			tweens.Add(t);
			return t;
		}

		internal static float Lerp(float a, float b, float e)
		{
			return a + (b - a) * e;
		}

		internal static Vector3 Lerp(Vector3 a, Vector3 b, float e)
		{
			return a + (b - a) * e;
		}

		// Tweens created during the pass (in callbacks) are played in the same pass, as DOTween does.
		static void Update()
		{
			float dt = Time.deltaTime;
			for (int i = 0; i < tweens.Count; i++)
			{
				Tween t = tweens[i];
				if (t.active && t.parent == null)
					t.Update(dt);
			}
			tweens.RemoveAll(t => !t.active || t.parent != null);
		}

		static void Clear()
		{
			foreach (Tween t in tweens)
				t.Stop();
			tweens.Clear();
		}
	}
}
