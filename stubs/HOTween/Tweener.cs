// Stands in for HOTween's Tweener: one running tween of a Vector3, Color or float property or
// field, read and written by reflection; Kill stops it.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener
	{
		readonly object target;
		readonly float duration;
		readonly TweenParms p;
		readonly PropertyInfo property;
		readonly FieldInfo field;
		object from;
		double elapsed;
		bool started;
		internal bool done;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			p = parms;
			property = target.GetType().GetProperty(p.prop);
			if (property == null)
				field = target.GetType().GetField(p.prop);
		}

		public void Kill() { done = true; }

		internal void Step(float dt)
		{
			if (done)
				return;
			if (target is UnityEngine.Object o && o == null) {
				done = true;
				return;
			}
			elapsed += dt;
			if (elapsed < p.delay)
				return;
			if (!started) {
				started = true;
				from = property != null ? property.GetValue(target) : field.GetValue(target);
			}
			float t = (float)Math.Clamp((elapsed - p.delay) / duration, 0, 1);
			object value = Lerp(from, p.to, Ease(t));
			if (property != null)
				property.SetValue(target, value);
			else
				field.SetValue(target, value);
			if (p.onUpdate != null)
				p.onUpdate();
			if (t < 1)
				return;
			done = true;
			if (p.onComplete != null)
				p.onComplete();
			if (p.onCompleteWParms != null)
				p.onCompleteWParms(new TweenEvent(p.completeParms));
		}

		static float Bounce(float u, float top) { return 7.5625f * u * u + top; }

		/// <summary>
		/// Only Vector3, Color and numbers interpolate here; any other value goes through
		/// Convert.ToSingle, while HOTween handles more property types through its plugins.
		/// </summary>
		static object Lerp(object a, object b, float t)
		{
			if (a is Vector3)
				return (Vector3)a + ((Vector3)b - (Vector3)a) * t;
			if (a is Color)
				return (Color)a + ((Color)b - (Color)a) * t;
			float fa = Convert.ToSingle(a);
			return fa + (Convert.ToSingle(b) - fa) * t;
		}

		float Ease(float t)
		{
			switch (p.ease) {
			case EaseType.EaseInOutSine:
				return (1 - MathF.Cos(MathF.PI * t)) / 2;
			case EaseType.EaseInOutQuint:
				return t < 0.5f ? 16 * MathF.Pow(t, 5) : 1 - MathF.Pow(2 - 2 * t, 5) / 2;
			case EaseType.EaseOutBounce:
				if (t < 1 / 2.75f)
					return 7.5625f * t * t;
				if (t < 2 / 2.75f)
					return Bounce(t - 1.5f / 2.75f, 0.75f);
				if (t < 2.5f / 2.75f)
					return Bounce(t - 2.25f / 2.75f, 0.9375f);
				return Bounce(t - 2.625f / 2.75f, 0.984375f);
			case EaseType.EaseInCirc:
				return 1 - MathF.Sqrt(1 - t * t);
			case EaseType.EaseOutCirc:
				return MathF.Sqrt(1 - (t - 1) * (t - 1));
			default:
				// HOTween's default ease, EaseOutQuad.
				return t * (2 - t);
			}
		}
	}
}
