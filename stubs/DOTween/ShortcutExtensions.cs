// Stand-in for DOTween's Transform shortcuts (DOMove, DOLocalMove, DOLocalMoveX/Y, DOScale, DOPunchScale,
// DOPunchRotation, DOShakeScale, DOComplete). Punch and shake end on the start value.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// The snapping argument is ignored here and in DOLocalMove, DOLocalMoveX and DOLocalMoveY
		/// in this stub, so values stay fractional; DOTween rounds the tweened values to whole
		/// numbers when snapping is true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return To(target, duration, () => target.position, v => target.position = v, endValue);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return ToFloat(target, duration, () => target.localPosition.x, v =>
			{
				Vector3 p = target.localPosition;
				p.x = v;
				target.localPosition = p;
			}, endValue);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return ToFloat(target, duration, () => target.localPosition.y, v =>
			{
				Vector3 p = target.localPosition;
				p.y = v;
				target.localPosition = p;
			}, endValue);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
		}

		// A decaying swing away from the start scale and back; vibrato is the number of half swings,
		// elasticity scales the swings past the start (0 never goes past it).
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			return Wave(target, duration, () => target.localScale, v => target.localScale = v, f => punch * Punch(f, vibrato, elasticity));
		}

		public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			return Wave(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, f => punch * Punch(f, vibrato, elasticity));
		}

		// A fading back-and-forth of the scale; vibrato is the number of shakes a second.
		public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
		{
			// The randomness argument is ignored in this stub: all three axes get the same sine
			// offset each frame, unlike DOTween, which shakes in randomized directions.
			float shakes = Mathf.Max(1f, vibrato * duration);
			return Wave(target, duration, () => target.localScale, v => target.localScale = v, f =>
			{
				float amount = strength * (float)Math.Sin(f * Math.PI * 2 * shakes);
				if (fadeOut)
					amount *= 1f - f;
				return new Vector3(amount, amount, amount);
			});
		}

		public static int DOComplete(this Transform target, bool withCallbacks = false)
		{
			return DOTween.Complete(target);
		}

		static float Punch(float f, int vibrato, float elasticity)
		{
			float s = (float)Math.Sin(f * Math.PI * Math.Max(1, vibrato)) * (1f - f);
			return s < 0f ? s * elasticity : s;
		}

		static Tweener To(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
		{
			return DOTween.Add(new Tweener(target, duration, () =>
			{
				Vector3 start = get();
				return f => set(f >= 1f ? end : start + (end - start) * f);
			}));
		}

		static Tweener ToFloat(Transform target, float duration, Func<float> get, Action<float> set, float end)
		{
			return DOTween.Add(new Tweener(target, duration, () =>
			{
				float start = get();
				return f => set(f >= 1f ? end : start + (end - start) * f);
			}));
		}

		static Tweener Wave(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Func<float, Vector3> offset)
		{
			Tweener t = new Tweener(target, duration, () =>
			{
				Vector3 start = get();
				return f => set(f >= 1f ? start : start + offset(f));
			});
			t.ease = Ease.Linear;
			return DOTween.Add(t);
		}
	}
}
