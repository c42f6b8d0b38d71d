// Stand-in for DOTween (DG.Tweening): DOTween.To steps a float from its value to the end value
// over the duration, frame by frame, and calls OnComplete at the end.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
	public delegate void TweenCallback();

	public class Tween
	{
		internal float elapsed, duration, start, end;
		internal DOSetter<float> setter;
		internal TweenCallback complete;
	}

	public class Tweener : Tween { }

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.complete = action; return t; }
	}

	public static class DOTween
	{
		internal static List<Tween> tweens = new List<Tween>();

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			Tweener t = new Tweener { start = getter(), end = endValue, duration = duration, setter = setter };
			tweens.Add(t);
			return t;
		}

		internal static void step(float dt)
		{
			foreach (Tween t in tweens.ToArray()) {
				t.elapsed += dt;
				float f = t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration);
				Engine.guard("tween", () => t.setter(t.start + (t.end - t.start) * f));
				if (f >= 1) {
					tweens.Remove(t);
					if (t.complete != null) Engine.guard("tween", () => t.complete());
				}
			}
		}
	}
}
