// Stands in for HOTween's TweenParms: the property to tween and its end value, ease, delay and
// the update and complete callbacks.
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal string prop;
		internal object to;
		internal EaseType? ease;
		internal float delay;
		internal TweenDelegate.TweenCallback onUpdate, onComplete;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] completeParms;

		public TweenParms Prop(string name, object endValue) { prop = name; to = endValue; return this; }

		public TweenParms Ease(EaseType type) { ease = type; return this; }

		public TweenParms Delay(float seconds) { delay = seconds; return this; }

		public TweenParms OnUpdate(TweenDelegate.TweenCallback f) { onUpdate = f; return this; }

		public TweenParms OnComplete(TweenDelegate.TweenCallback f) { onComplete = f; return this; }

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms f, params object[] parms)
		{
			onCompleteWParms = f;
			completeParms = parms;
			return this;
		}
	}
}
