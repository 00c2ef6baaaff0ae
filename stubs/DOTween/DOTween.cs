// Stand-in for DOTween (DG.Tweening): tweens that the frame loop moves to their end values, then completes.
using System;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		InQuad,
		OutSine,
		OutQuart,
		InOutQuart
	}

	public enum LogBehaviour
	{
		Default
	}

	public enum PathType
	{
		CatmullRom
	}

	public enum PathMode
	{
		Full3D,
		TopDown2D
	}

	public delegate void TweenCallback();

	public interface IDOTweenInit
	{
		IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
	}

	public static class DOTween
	{
		/// <summary>
		/// All three arguments are ignored, where the library applies them as its settings.
		/// </summary>
		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			return DOTweenComponent.Instance;
		}

		/// <summary>
		/// Stops every tween of the target; with complete, each first jumps to its end and runs OnComplete.
		/// </summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			// Matches tweens by target only; the library also kills tweens whose id equals the
			// argument.
			int killed = 0;
			foreach (Tween tween in DOTweenComponent.Instance.m_tweens.ToArray())
			{
				if (tween.m_active && Equals(tween.m_target, targetOrId))
				{
					if (complete)
					{
						tween.Complete();
					}
					tween.m_active = false;
					killed++;
				}
			}
			return killed;
		}

		internal static Tweener Play(object target, float duration, Func<Action<float>> startup)
		{
			Tweener tweener = new Tweener { m_target = target, m_duration = duration, m_startup = startup };
			DOTweenComponent.Instance.m_tweens.Add(tweener);
			return tweener;
		}
	}

	public abstract class Tween
	{
		internal object m_target;
		internal float m_duration;
		internal float m_delay;
		internal float m_elapsed;
		/// <summary>
		/// Starts as Linear, where the library's tweens start with its default ease, OutQuad.
		/// </summary>
		internal Ease m_ease;
		internal bool m_active = true;
		internal TweenCallback m_onComplete;
		// Reads the start value when the tween starts (after its delay) and returns the setter for a position 0..1.
		internal Func<Action<float>> m_startup;
		Action<float> m_apply;

		internal void Update(float deltaTime)
		{
			m_elapsed += deltaTime;
			if (m_elapsed < m_delay)
			{
				return;
			}
			float position = m_duration > 0f ? Math.Min(1f, (m_elapsed - m_delay) / m_duration) : 1f;
			if (position >= 1f)
			{
				Complete();
				return;
			}
			if (m_apply == null)
			{
				m_apply = m_startup();
			}
			m_apply(Evaluate(position));
		}

		internal void Complete()
		{
			if (m_apply == null)
			{
				m_apply = m_startup();
			}
			m_apply(1f);
			m_active = false;
			if (m_onComplete != null)
			{
				m_onComplete();
			}
		}

		float Evaluate(float t)
		{
			switch (m_ease)
			{
				case Ease.InQuad: return t * t;
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.OutQuart: return 1f - (float)Math.Pow(1f - t, 4);
				case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (float)Math.Pow(1f - t, 4);
				default: return t;
			}
		}
	}

	public class Tweener : Tween
	{
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.m_ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.m_delay = delay;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.m_onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// Snapping is ignored here and in the other shortcuts; in the library it rounds values to
		/// whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Play(target, duration, () =>
			{
				Vector3 from = target.position;
				return t => target.position = Lerp(from, endValue, t);
			});
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Play(target, duration, () =>
			{
				Vector3 from = target.localPosition;
				return t => target.localPosition = Lerp(from, endValue, t);
			});
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return DOTween.Play(target, duration, () =>
			{
				float from = target.localPosition.x;
				return t =>
				{
					Vector3 position = target.localPosition;
					position.x = from + (endValue - from) * t;
					target.localPosition = position;
				};
			});
		}

		/// <summary>
		/// Moves through the waypoints in straight segments, one equal share of the duration each.
		/// </summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.CatmullRom, PathMode pathMode = PathMode.Full3D, int resolution = 10)
		{
			// PathType, pathMode and resolution are ignored, so a CatmullRom path runs straight,
			// not on the library's curve.
			return DOTween.Play(target, duration, () =>
			{
				Vector3 from = target.position;
				return t =>
				{
					float segment = t * path.Length;
					int index = Math.Min((int)segment, path.Length - 1);
					target.position = Lerp(index == 0 ? from : path[index - 1], path[index], segment - index);
				};
			});
		}

		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return DOTween.Play(target, duration, () =>
			{
				Vector2 from = target.sizeDelta;
				return t => target.sizeDelta = Lerp(from, endValue, t);
			});
		}

		static Vector3 Lerp(Vector3 from, Vector3 to, float t)
		{
			return from + (to - from) * t;
		}
	}
}
