// Stand-in for DOTween: the DOTweenPath component, moving its transform from where it is through the way points, then onComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
	public class DOTweenPath : MonoBehaviour
	{
		public float duration = 1f;
		public bool autoPlay = true;
		public bool isLocal;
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
	}
}
