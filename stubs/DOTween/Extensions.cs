// Stand-in for DOTween's extension methods: transform and UI shortcuts, tween settings, sequence building, tween control.
using System;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
			return DOTween.Make<Vector3, VectorOptions>(() => target.position, v => target.position = v, endValue, duration, DOTween.Lerp, DOTween.Add, target);
		}

		/// <summary>
		/// snapping is ignored here, as in DOMove and DOMoveY; in DOTween, snapping true rounds the
		/// tweened values to whole numbers.
		/// </summary>
		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) {
			return Axis(target, () => target.position.x, x => { var v = target.position; v.x = x; target.position = v; }, endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) {
			return Axis(target, () => target.position.y, y => { var v = target.position; v.y = y; target.position = v; }, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
			return DOTween.Make<Vector3, VectorOptions>(() => target.localScale, v => target.localScale = v, endValue, duration, DOTween.Lerp, DOTween.Add, target);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration) {
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration) {
			return Axis(target, () => target.localScale.y, y => { var v = target.localScale; v.y = y; target.localScale = v; }, endValue, duration);
		}

		// LocalAxisAdd/WorldAxisAdd turn by endValue from wherever the transform is; the other modes turn to endValue.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
			if (mode == RotateMode.Fast || mode == RotateMode.FastBeyond360)
				return DOTween.Make<Vector3, VectorOptions>(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, DOTween.Lerp, DOTween.Add, target);
			var turned = Vector3.zero;
			return DOTween.Make<Vector3, VectorOptions>(() => turned, v => { target.Rotate(v.x - turned.x, v.y - turned.y, v.z - turned.z); turned = v; }, endValue, duration, DOTween.Lerp, DOTween.Add, target);
		}

		// Shakes leave the transform where it was: only their time runs.
		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) {
			// DOTween's shakes move or turn the transform randomly by up to strength, vibrato
			// times, easing off when fadeOut is true; this stub ignores strength, vibrato,
			// randomness, snapping and fadeOut.
			return Hold(target, duration);
		}

		public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true) {
			return Hold(target, duration);
		}

		public static int DOKill(this Component target, bool complete = false) {
			return DOTween.Kill(target, complete);
		}

		internal static Tweener Axis(object target, Core.DOGetter<float> getter, Core.DOSetter<float> setter, float endValue, float duration) {
			return DOTween.Make<float, FloatOptions>(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b, target);
		}

		static Tweener Hold(object target, float duration) {
			return DOTween.Make<float, FloatOptions>(() => 0, v => { }, 0, duration, (a, b, p) => a, (a, b) => a, target);
		}
	}

	public static class ShortcutExtensions46
	{
		public static Tweener DOFade(this Image target, float endValue, float duration) {
			return Fade(target, endValue, duration);
		}

		public static Tweener DOFade(this Text target, float endValue, float duration) {
			return Fade(target, endValue, duration);
		}

		// Types endValue in over the duration, replacing the current text from the left; rich text tags count as no characters.
		public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) {
			// scrambleMode and scrambleChars are ignored in this stub; in DOTween, a scrambleMode
			// other than None fills the not-yet-typed part with random characters.
			return DOTween.Make<string, StringOptions>(() => target.text ?? "", v => target.text = v, endValue ?? "", duration, (a, b, p) => TextAt(a, b, p, richTextEnabled), (a, b) => a + b, target);
		}

		static Tweener Fade(Graphic target, float endValue, float duration) {
			return ShortcutExtensions.Axis(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
		}

		static string TextAt(string start, string end, float p, bool rich) {
			if (p >= 1) return end;
			int visible = 0;
			for (int i = 0; i < end.Length; i++) {
				if (rich && end[i] == '<' && end.IndexOf('>', i) > 0) i = end.IndexOf('>', i);
				else visible++;
			}
			int count = (int)Math.Round(visible * p), length = 0;
			while (length < end.Length && count > 0) {
				if (rich && end[length] == '<' && end.IndexOf('>', length) > 0) length = end.IndexOf('>', length);
				else count--;
				length++;
			}
			return end.Substring(0, length) + (start.Length > length ? start.Substring(length) : "");
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

		public static Sequence Append(this Sequence s, Tween t) { s.Add(s.duration, t, null); return s; }
		public static Sequence Join(this Sequence s, Tween t) { s.Add(s.lastInsertTime, t, null); return s; }
		public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(atPosition, t, null); return s; }
		public static Sequence AppendInterval(this Sequence s, float interval) { s.lastInsertTime = s.duration; s.duration += interval; return s; }
		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { if (callback != null) s.Add(s.duration, null, callback); return s; }
		public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { if (callback != null) s.Add(atPosition, null, callback); return s; }
	}

	public static class TweenExtensions
	{
		// A nested tween is the sequence's to kill; complete plays a finite tween to its end (firing OnComplete) first.
		public static void Kill(this Tween t, bool complete = false) {
			if (!t.active || t.parent != null) return;
			if (complete && !t.completed && t.loops >= 0) {
				t.delayElapsed = t.delay;
				t.Goto(t.FullDuration);
			}
			t.Despawn();
		}

		public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }

		public static float Duration(this Tween t, bool includeLoops = true) {
			return includeLoops ? t.FullDuration : t.duration;
		}
	}
}
