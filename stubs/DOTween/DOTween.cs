// Stand-in for DOTween: the DOTween entry class (Init, Sequence, To, Kill).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public interface IDOTweenInit
	{
		IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
	}

	public class DOTween : IDOTweenInit
	{
		static readonly DOTween instance = new DOTween();

		DOTween() { }

		public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }

		/// <summary>
		/// Init ignores all three arguments in this stub, and SetCapacity ignores both counts;
		/// DOTween applies them to its recycling, safe-mode and logging settings and to its tweener
		/// and sequence capacities.
		/// </summary>
		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) {
			TweenManager.EnsureDriver();
			return instance;
		}

		public static Sequence Sequence() {
			var s = new Sequence();
			TweenManager.Add(s);
			return s;
		}

		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
			return Make<float, FloatOptions>(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b, null);
		}

		public static TweenerCore<double, double, NoOptions> To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration) {
			return Make<double, NoOptions>(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b, null);
		}

		public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) {
			return Make<int, NoOptions>(getter, setter, endValue, duration, (a, b, p) => (int)Math.Round(a + (b - a) * (double)p), (a, b) => a + b, null);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) {
			return Make<Vector3, VectorOptions>(getter, setter, endValue, duration, Lerp, Add, null);
		}

		public static int Kill(object targetOrId, bool complete = false) {
			return TweenManager.Kill(targetOrId, complete);
		}

		internal static Vector3 Lerp(Vector3 a, Vector3 b, float p) {
			return new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
		}

		internal static Vector3 Add(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		// A tweener that reads its start value when it starts and sets lerp(start, end, progress) as it runs.
		internal static TweenerCore<T, T, TOptions> Make<T, TOptions>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add, object target) where TOptions : struct, IPlugOptions {
			var t = new TweenerCore<T, T, TOptions> { getter = getter, setter = setter, endValue = endValue, duration = duration, target = target };
			t.startup = () => {
				t.startValue = getter();
				if (t.isRelative) t.endValue = add(t.startValue, t.endValue);
			};
			t.apply = p => setter(lerp(t.startValue, t.endValue, p));
			TweenManager.Add(t);
			return t;
		}
	}
}
