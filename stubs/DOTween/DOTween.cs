// Replaces DOTween (DG.Tweening): the static entry points, the settings and shortcut extension
// methods, and the ease curves. Written from the game's calls; the package itself is not to be
// had here.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		/// <summary>Ids compare by Equals. With complete, each tween is first brought to its end.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			int count = 0;
			// Only the id is matched here, unlike DOTween, where the argument may also be a
			// tween's target.
			foreach (Tween t in TweenRunner.Tweens.ToArray())
			{
				if (Matches(t, targetOrId))
				{
					t.Kill(complete);
					count++;
				}
			}
			return count;
		}

		public static int Pause(object targetOrId)
		{
			return SetPaused(targetOrId, true);
		}

		public static int Play(object targetOrId)
		{
			return SetPaused(targetOrId, false);
		}

		static int SetPaused(object targetOrId, bool paused)
		{
			int count = 0;
			foreach (Tween t in TweenRunner.Tweens)
			{
				if (Matches(t, targetOrId))
				{
					t.isPaused = paused;
					count++;
				}
			}
			return count;
		}

		static bool Matches(Tween t, object id)
		{
			return !t.isKilled && t.owner == null && t.id != null && t.id.Equals(id);
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			Color start = default(Color);
			return new Tweener(duration, () => start = getter(), e => setter(Color.LerpUnclamped(start, endValue, e)));
		}
	}

	public static class DOVirtual
	{
		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
		{
			return new Tweener(duration, null, e => onVirtualUpdate(from + (to - from) * e));
		}

		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			// ignoreTimeScale is ignored in this stub, so the delay runs on the same scaled
			// Time.deltaTime as every tween; DOTween's DelayedCall with it true runs on unscaled
			// time.
			Tweener t = new Tweener(delay, null, null);
			t.ease = Ease.Linear;
			t.onComplete = callback;
			return t;
		}
	}

	/// <summary>Each setting returns the tween it was given, and passes null through.</summary>
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null)
			{
				t.ease = ease;
			}
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null)
			{
				t.delay = delay;
			}
			return t;
		}

		/// <summary>-1 loops for ever.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			if (t != null)
			{
				t.loops = loops == 0 ? 1 : loops;
				t.loopType = loopType;
			}
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween
		{
			if (t != null)
			{
				t.id = id;
			}
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
			{
				t.onComplete = action;
			}
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Insert(t, false);
			return s;
		}

		public static Sequence Join(this Sequence s, Tween t)
		{
			s.Insert(t, true);
			return s;
		}
	}

	/// <summary>Start values are read when the tween starts, after its delay.</summary>
	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			// snapping is ignored in this stub; in DOTween it rounds the moved values to whole
			// numbers.
			Vector3 start = Vector3.zero;
			return new Tweener(duration, () => start = target.localPosition,
				e => target.localPosition = Vector3.LerpUnclamped(start, endValue, e));
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return DOLocalMoveAxis(target, 0, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return DOLocalMoveAxis(target, 1, endValue, duration);
		}

		static Tweener DOLocalMoveAxis(Transform target, int axis, float endValue, float duration)
		{
			float start = 0f;
			return new Tweener(duration, () => start = axis == 0 ? target.localPosition.x : target.localPosition.y, e =>
			{
				Vector3 p = target.localPosition;
				float value = start + (endValue - start) * e;
				if (axis == 0)
				{
					p.x = value;
				}
				else
				{
					p.y = value;
				}
				target.localPosition = p;
			});
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.one;
			return new Tweener(duration, () => start = target.localScale,
				e => target.localScale = Vector3.LerpUnclamped(start, endValue, e));
		}
	}

	/// <summary>
	/// This stub has only these values; DOTween's Ease also has the Flash kinds, among others.
	/// </summary>
	public enum Ease
	{
		Unset,
		Linear,
		InSine, OutSine, InOutSine,
		InQuad, OutQuad, InOutQuad,
		InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart,
		InQuint, OutQuint, InOutQuint,
		InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc,
		InElastic, OutElastic, InOutElastic,
		InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce,
	}

	/// <summary>The ease curves, progress 0 to 1 in; Unset eases as OutQuad, DOTween's default.</summary>
	static class Easing
	{
		/// <summary>
		/// The overshoot is fixed here, since this stub's SetEase takes no overshoot argument,
		/// while DOTween's SetEase can pass one for the Back eases.
		/// </summary>
		const double BACK = 1.70158;

		internal static float Evaluate(Ease ease, float progress)
		{
			double t = Math.Max(0.0, Math.Min(1.0, progress));
			switch (ease)
			{
			case Ease.Linear: return (float)t;
			case Ease.InSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
			case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
			case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
			case Ease.InQuad: return (float)In(t, 2);
			case Ease.InCubic: return (float)In(t, 3);
			case Ease.InQuart: return (float)In(t, 4);
			case Ease.InQuint: return (float)In(t, 5);
			case Ease.Unset:
			case Ease.OutQuad: return (float)Out(t, 2);
			case Ease.OutCubic: return (float)Out(t, 3);
			case Ease.OutQuart: return (float)Out(t, 4);
			case Ease.OutQuint: return (float)Out(t, 5);
			case Ease.InOutQuad: return (float)InOut(t, 2);
			case Ease.InOutCubic: return (float)InOut(t, 3);
			case Ease.InOutQuart: return (float)InOut(t, 4);
			case Ease.InOutQuint: return (float)InOut(t, 5);
			case Ease.InExpo: return (float)(t == 0 ? 0 : Math.Pow(2, 10 * t - 10));
			case Ease.OutExpo: return (float)(t == 1 ? 1 : 1 - Math.Pow(2, -10 * t));
			case Ease.InOutExpo:
				if (t == 0 || t == 1) return (float)t;
				return (float)(t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : (2 - Math.Pow(2, -20 * t + 10)) / 2);
			case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - t * t));
			case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
			case Ease.InOutCirc:
				return (float)(t < 0.5 ? (1 - Math.Sqrt(1 - 4 * t * t)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1) / 2);
			case Ease.InElastic: return (float)(1 - OutElastic(1 - t));
			case Ease.OutElastic: return (float)OutElastic(t);
			case Ease.InOutElastic:
				return (float)(t < 0.5 ? (1 - OutElastic(1 - 2 * t)) / 2 : (1 + OutElastic(2 * t - 1)) / 2);
			case Ease.InBack: return (float)((BACK + 1) * t * t * t - BACK * t * t);
			case Ease.OutBack: return (float)(1 + (BACK + 1) * Math.Pow(t - 1, 3) + BACK * Math.Pow(t - 1, 2));
			case Ease.InOutBack:
				double c = BACK * 1.525;
				return (float)(t < 0.5
					? (Math.Pow(2 * t, 2) * ((c + 1) * 2 * t - c)) / 2
					: (Math.Pow(2 * t - 2, 2) * ((c + 1) * (t * 2 - 2) + c) + 2) / 2);
			case Ease.InBounce: return (float)(1 - OutBounce(1 - t));
			case Ease.OutBounce: return (float)OutBounce(t);
			case Ease.InOutBounce:
				return (float)(t < 0.5 ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2);
			}
			return (float)t;
		}

		static double In(double t, int power)
		{
			return Math.Pow(t, power);
		}

		static double Out(double t, int power)
		{
			return 1 - Math.Pow(1 - t, power);
		}

		static double InOut(double t, int power)
		{
			return t < 0.5 ? Math.Pow(2, power - 1) * Math.Pow(t, power) : 1 - Math.Pow(-2 * t + 2, power) / 2;
		}

		static double OutElastic(double t)
		{
			if (t == 0 || t == 1)
			{
				return t;
			}
			return Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1;
		}

		static double OutBounce(double t)
		{
			const double n = 7.5625;
			const double d = 2.75;
			if (t < 1 / d) return n * t * t;
			if (t < 2 / d) return n * (t -= 1.5 / d) * t + 0.75;
			if (t < 2.5 / d) return n * (t -= 2.25 / d) * t + 0.9375;
			return n * (t -= 2.625 / d) * t + 0.984375;
		}
	}
}
