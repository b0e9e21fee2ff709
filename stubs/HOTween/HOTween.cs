// Stands in for HOTween (Holoville): HOTween.To starts a tween; a hidden runner object steps
// every tween each frame in scaled time. Also EaseType, TweenEvent and the callback delegates.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent e);
	}
}

namespace Holoville.HOTween
{
	public enum EaseType { EaseInOutSine, EaseInOutQuint, EaseOutBounce, EaseInCirc, EaseOutCirc }

	public class TweenEvent
	{
		public readonly object[] parms;

		public TweenEvent(object[] parms) { this.parms = parms; }
	}

	public static class HOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static Runner runner;

		class Runner : MonoBehaviour
		{
			void Update() { Step(Time.deltaTime); }
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (runner == null) {
				GameObject go = new GameObject("HOTween");
				GameObject.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			Tweener t = new Tweener(target, duration, parms);
			tweens.Add(t);
			return t;
		}

		static void Step(float dt)
		{
			foreach (Tweener t in tweens.ToArray())
				t.Step(dt);
			tweens.RemoveAll(t => t.done);
		}
	}
}
