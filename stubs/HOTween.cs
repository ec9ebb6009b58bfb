// Stand-in for HOTween (Holoville.HOTween), the tween library of the game: tweens of fields and
// properties (float, Vector3, Color) by name, advanced by the frame step (UnityEngine.EngineLoop).
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		EaseOutQuad,
		EaseInOutQuad
	}

	/// <summary>
	/// What a tween does: its properties and end values, its ease, delay and end callback.
	/// </summary>
	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal float delay;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endValue)
		{
			this.props.Add(new KeyValuePair<string, object>(propName, endValue));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			this.ease = easeType;
			return this;
		}

		public TweenParms Delay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			this.onComplete = function;
			return this;
		}
	}

	/// <summary>
	/// Starts tweens; EngineLoop.Step advances them.
	/// </summary>
	public static class HOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		/// <summary>
		/// Tweens one field or property of the target to the end value (EaseOutQuad, as HOTween's default).
		/// </summary>
		public static void To(object target, float duration, string propName, object endValue)
		{
			To(target, duration, new TweenParms().Prop(propName, endValue));
		}

		public static void To(object target, float duration, TweenParms parms)
		{
			tweens.Add(new Tween { target = target, duration = duration, parms = parms, delayLeft = parms.delay });
		}

		/// <summary>
		/// Whether a tween of that target has not ended yet.
		/// </summary>
		public static bool IsTweening(object target)
		{
			return tweens.Exists(t => t.target == target);
		}

		internal static void Clear()
		{
			tweens.Clear();
		}

		/// <summary>
		/// Advances every tween by that many seconds: the start values are read when its delay has
		/// passed, and at its end the end values are set and OnComplete is called.
		/// </summary>
		internal static void Update(float deltaTime)
		{
			foreach (Tween tween in tweens.ToArray())
			{
				UnityEngine.Object unityObject = tween.target as UnityEngine.Object;
				if (unityObject != null && !unityObject)
				{
					tweens.Remove(tween);
					continue;
				}
				float step = deltaTime;
				if (tween.delayLeft > 0)
				{
					tween.delayLeft -= deltaTime;
					if (tween.delayLeft > 0)
					{
						continue;
					}
					step = -tween.delayLeft;
				}
				if (tween.startValues == null)
				{
					tween.startValues = new List<object>();
					foreach (KeyValuePair<string, object> prop in tween.parms.props)
					{
						tween.startValues.Add(Get(tween.target, prop.Key));
					}
				}
				tween.elapsed += step;
				float t = tween.duration <= 0 ? 1 : Math.Min(1, tween.elapsed / tween.duration);
				float eased = tween.parms.ease == EaseType.EaseInOutQuad ? Quad.EaseInOut(t) : Quad.EaseOut(t);
				for (int i = 0; i < tween.parms.props.Count; i++)
				{
					Set(tween.target, tween.parms.props[i].Key, Lerp(tween.startValues[i], tween.parms.props[i].Value, t >= 1 ? 1 : eased));
				}
				if (t >= 1)
				{
					tweens.Remove(tween);
					if (tween.parms.onComplete != null)
					{
						tween.parms.onComplete();
					}
				}
			}
		}

		static object Get(object target, string name)
		{
			PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			return p != null ? p.GetValue(target) : Field(target, name).GetValue(target);
		}

		static void Set(object target, string name, object value)
		{
			PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			if (p != null)
			{
				p.SetValue(target, value);
			}
			else
			{
				Field(target, name).SetValue(target, value);
			}
		}

		static FieldInfo Field(object target, string name)
		{
			FieldInfo f = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public);
			if (f == null)
			{
				throw new ArgumentException("HOTween: " + target.GetType().Name + " has no field or property " + name);
			}
			return f;
		}

		/// <summary>
		/// The value at the eased share t of the way; the end value itself at the end.
		/// </summary>
		static object Lerp(object from, object to, float t)
		{
			if (from is float)
			{
				float a = (float)from;
				float b = Convert.ToSingle(to);
				return t >= 1 ? b : a + (b - a) * t;
			}
			if (t >= 1)
			{
				return to;
			}
			if (from is Vector3)
			{
				Vector3 a = (Vector3)from;
				return a + ((Vector3)to - a) * t;
			}
			if (from is Color)
			{
				Color a = (Color)from;
				Color b = (Color)to;
				return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
			}
			throw new NotSupportedException("HOTween: cannot tween a " + from.GetType().Name);
		}

		sealed class Tween
		{
			public object target;
			public float duration;
			public TweenParms parms;
			public float delayLeft;
			public float elapsed;
			public List<object> startValues;
		}
	}
}

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween.Core.Easing
{
	/// <summary>
	/// Quadratic easing of the time share t (0 to 1).
	/// </summary>
	public static class Quad
	{
		public static float EaseOut(float t)
		{
			return -t * (t - 2);
		}

		public static float EaseInOut(float t)
		{
			return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
		}
	}
}
