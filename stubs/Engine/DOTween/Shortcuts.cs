// Stand-in for DOTween: the DO... shortcuts the game calls (ShortcutExtensions: Transform and DOKill; 43: SpriteRenderer; 46: UI).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		// Kills the tweens whose target is this component (the shortcuts' target is the object they are called on).
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		/// <summary>
		/// DOTween's DOMove, DOMoveX, DOLocalMove, DOLocalMoveX, DOLocalMoveY and DOBlendableMoveBy
		/// take an optional snapping argument that rounds values to whole numbers; these stubs have
		/// no such argument and never round.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return V3(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return F(target, () => target.position.x, v => { Vector3 p = target.position; p.x = v; target.position = p; }, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return F(target, () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return F(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);
		}

		// Moves by `byValue` adding only its own change each frame, so other move tweens on the target blend with it.
		public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
		{
			Tweener t = new Tweener();
			Vector3 moved = Vector3.zero;
			t.startup = () => moved = Vector3.zero;
			t.apply = (e, loop) =>
			{
				Vector3 now = byValue * (e + loop);
				target.position = target.position + (now - moved);
				moved = now;
			};
			return DOTween.Register(t, target, duration);
		}

		// Euler angles from the start: Fast takes the short way round each axis, FastBeyond360 goes to the given
		// angles as written (a full turn for 360).
		static Tweener Rotate(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, RotateMode mode)
		{
			Tweener t = new Tweener();
			Vector3 start = Vector3.zero;
			Vector3 change = Vector3.zero;
			t.startup = () =>
			{
				start = getter();
				if (mode == RotateMode.FastBeyond360)
					change = endValue - start;
				else
					change = new Vector3(ShortAngle(endValue.x - start.x), ShortAngle(endValue.y - start.y), ShortAngle(endValue.z - start.z));
			};
			t.apply = (e, loop) => setter(start + change * (e + loop));
			return DOTween.Register(t, target, duration);
		}

		static float ShortAngle(float d)
		{
			d %= 360f;
			if (d > 180f)
				d -= 360f;
			else if (d < -180f)
				d += 360f;
			return d;
		}

		internal static Tweener F(object target, Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return DOTween.Make(target, getter, setter, endValue, duration, DOTween.Lerp);
		}

		internal static Tweener V3(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			return DOTween.Make(target, getter, setter, endValue, duration, DOTween.Lerp);
		}
	}

	public static class ShortcutExtensions43
	{
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return ShortcutExtensions.F(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration);
		}
	}

	public static class ShortcutExtensions46
	{
		// Image and Text are Graphics.
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return ShortcutExtensions.F(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration);
		}

		/// <summary>
		/// DOTween's DOAnchorPosX and DOAnchorPosY, and its normalized-position tweens, also take
		/// an optional snapping argument; these stubs leave it out, so values are never rounded.
		/// </summary>
		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
		{
			return ShortcutExtensions.F(target, () => target.anchoredPosition.x, v => { Vector2 p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, endValue, duration);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
		{
			return ShortcutExtensions.F(target, () => target.anchoredPosition.y, v => { Vector2 p = target.anchoredPosition; p.y = v; target.anchoredPosition = p; }, endValue, duration);
		}

		public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration)
		{
			return ShortcutExtensions.F(target, () => target.horizontalNormalizedPosition, v => target.horizontalNormalizedPosition = v, endValue, duration);
		}

		public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration)
		{
			return ShortcutExtensions.F(target, () => target.verticalNormalizedPosition, v => target.verticalNormalizedPosition = v, endValue, duration);
		}
	}
}
