// Stand-in for DOTween: the DOTweenPath component, moving its transform from where it is through the way points, then onComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
	public class DOTweenPath : MonoBehaviour
	{
		public float delay;
		public float duration = 1f;
		public Ease easeType = Ease.OutQuad;
		public int loops = 1;
		public LoopType loopType;
		public bool autoPlay = true;
		public bool autoKill = true;
		public bool isLocal;
		public PathType pathType;
		public List<Vector3> wps = new List<Vector3>();
		public UnityEvent onComplete = new UnityEvent();
		public Tween tween;

		// The tween is made with the settings of the time: at Start when autoPlay, else at the first DOPlay.
		void Start()
		{
			if (autoPlay && tween == null)
				CreateTween();
		}

		public void DOPlay()
		{
			if (tween == null || tween.target != (object)gameObject)
				CreateTween();
			tween.Play();
		}

		public void DOPause()
		{
			if (tween != null)
				tween.Pause();
		}

		public void DORestart()
		{
			if (tween == null || tween.target != (object)gameObject)
				CreateTween();
			tween.Restart();
		}

		public void DOKill()
		{
			if (tween != null)
				tween.Kill();
			tween = null;
		}

		// The path (start point and way points, read when the tween starts) is walked at an even speed.
		void CreateTween()
		{
			Transform tr = transform;
			bool local = isLocal;
			List<Vector3> points = new List<Vector3>();
			List<float> lengths = new List<float>();
			Tweener t = new Tweener();
			t.startup = () =>
			{
				List<Vector3> way = new List<Vector3>();
				way.Add(local ? tr.localPosition : tr.position);
				if (wps != null)
					way.AddRange(wps);
				points.Clear();
				if (pathType == PathType.CatmullRom && way.Count > 2)
				{
					for (int i = 0; i < way.Count - 1; i++)
					{
						Vector3 p0 = way[Math.Max(i - 1, 0)], p1 = way[i], p2 = way[i + 1], p3 = way[Math.Min(i + 2, way.Count - 1)];
						for (int k = 0; k < 10; k++)
							points.Add(CatmullRom(p0, p1, p2, p3, k / 10f));
					}
					points.Add(way[way.Count - 1]);
				}
				else
					points.AddRange(way);
				lengths.Clear();
				float total = 0f;
				lengths.Add(0f);
				for (int i = 1; i < points.Count; i++)
				{
					total += (points[i] - points[i - 1]).magnitude;
					lengths.Add(total);
				}
			};
			t.apply = (e, loop) =>
			{
				Vector3 p = PointAt(points, lengths, Math.Max(0f, Math.Min(1f, e)));
				if (local)
					tr.localPosition = p;
				else
					tr.position = p;
			};
			DOTween.Register(t, gameObject, duration);
			t.delay = delay;
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			t.ease = easeType;
			t.autoKill = autoKill;
			t.onComplete = () =>
			{
				if (onComplete != null)
					onComplete.Invoke();
			};
			tween = t;
		}

		static Vector3 PointAt(List<Vector3> points, List<float> lengths, float e)
		{
			float total = lengths[lengths.Count - 1];
			if (points.Count == 1 || total <= 0f)
				return points[points.Count - 1];
			float d = total * e;
			int i = 1;
			while (i < points.Count - 1 && lengths[i] < d)
				i++;
			float seg = lengths[i] - lengths[i - 1];
			float f = seg > 0f ? (d - lengths[i - 1]) / seg : 1f;
			return points[i - 1] + (points[i] - points[i - 1]) * f;
		}

		static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			float t2 = t * t;
			float t3 = t2 * t;
			return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
		}
	}
}
