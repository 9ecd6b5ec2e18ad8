// Stand-in for DOTween: Tween, Tweener, Sequence and the manager that plays them on the engine's simulated time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }
	public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }

	public abstract class Tween
	{
		const float Epsilon = 0.0001f;
		internal object target;
		internal TweenCallback onStart, onUpdate, onComplete, onKill;
		internal float delay, duration, position, delayElapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool isRelative, active = true, playing = true, started, completed;
		internal Sequence parent;

		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

		internal abstract void Startup();
		internal abstract void Render(float from, float to);
		internal abstract void Rewind();

		// A top-level tween's frame: its delay first, then its time.
		internal void Update(float dt) {
			if (delayElapsed < delay) {
				delayElapsed += dt;
				if (delayElapsed < delay - Epsilon) return;
				dt = Math.Max(0, delayElapsed - delay);
				delayElapsed = delay;
			}
			Goto(position + dt);
			// Completed top-level tweens are always despawned here, unlike DOTween, which keeps a
			// completed tween alive when autoKill is turned off.
			if (completed && active) Despawn();
		}

		internal void Goto(float to) {
			if (!started) {
				if (TargetGone()) { if (parent == null) Despawn(); return; }
				started = true;
				Startup();
				Fire(onStart);
			}
			float from = position;
			position = to >= FullDuration - Epsilon ? FullDuration : to;
			Render(from, position);
			if (!active) return;
			Fire(onUpdate);
			if (!completed && position >= FullDuration) {
				completed = true;
				Fire(onComplete);
			}
		}

		internal void Despawn() {
			if (!active) return;
			active = playing = false;
			Fire(onKill);
			if (this is Sequence s) foreach (var item in s.items) item.tween?.Despawn();
		}

		internal bool TargetGone() {
			return target is UnityEngine.Object o && o == null;
		}

		internal static void Fire(TweenCallback callback) {
			if (callback == null) return;
			try { callback(); } catch (Exception e) { Console.Error.WriteLine(e); }
		}
	}

	public abstract class Tweener : Tween
	{
		internal Action startup;
		internal Action<float> apply;

		internal override void Startup() { startup(); }

		internal override void Render(float from, float to) {
			if (TargetGone()) { if (parent == null) Despawn(); return; }
			float p = 1;
			if (duration > 0) {
				int loop = (int)(to / duration);
				float local = to - loop * duration;
				if (loops >= 0 && loop >= loops) { loop = loops - 1; local = duration; }
				p = local / duration;
				if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
			}
			apply(p);
		}

		internal override void Rewind() {
			position = 0;
			completed = false;
			if (started && !TargetGone()) apply(0);
		}
	}

	public sealed class Sequence : Tween
	{
		internal class Item { public float time; public Tween tween; public TweenCallback callback; public bool fired; }
		internal List<Item> items = new List<Item>();
		internal float lastInsertTime;

		internal void Add(float time, Tween tween, TweenCallback callback) {
			if (tween != null) {
				time += tween.delay;
				tween.delay = tween.delayElapsed = 0;
				if (tween.loops < 0) tween.loops = 1;
				tween.parent = this;
			}
			duration = Math.Max(duration, time + (tween == null ? 0 : tween.FullDuration));
			lastInsertTime = time;
			items.Add(new Item { time = time, tween = tween, callback = callback });
		}

		internal override void Startup() {
			items = items.OrderBy(i => i.time).ToList();
		}

		internal override void Render(float from, float to) {
			if (duration <= 0) { Segment(0, 0); return; }
			int fromLoop = LoopOf(from), toLoop = LoopOf(to);
			for (int loop = fromLoop; loop <= toLoop && active; loop++) {
				float a = loop == fromLoop ? from - loop * duration : 0;
				float b = loop == toLoop ? to - loop * duration : duration;
				if (loop != fromLoop && loopType != LoopType.Yoyo) RewindItems();
				if (loopType == LoopType.Yoyo && loop % 2 == 1) Segment(duration - a, duration - b);
				else Segment(a, b);
			}
		}

		int LoopOf(float t) {
			int loop = (int)(t / duration);
			return loops >= 0 && loop >= loops ? loops - 1 : loop;
		}

		// Plays the nested tweens and callbacks between two times of one loop.
		void Segment(float a, float b) {
			if (b >= a) {
				foreach (var item in items) {
					if (!active) return;
					if (item.time > b) continue;
					if (item.callback != null) {
						if (!item.fired) { item.fired = true; Fire(item.callback); }
					} else if (item.tween.active && !item.tween.completed) {
						item.tween.Goto(Math.Min(b - item.time, item.tween.FullDuration));
					}
				}
			} else {
				for (int i = items.Count - 1; i >= 0 && active; i--) {
					var item = items[i];
					if (item.callback != null) {
						if (item.fired && item.time > b) { item.fired = false; Fire(item.callback); }
					} else if (item.tween.active && item.tween.started && item.tween.position > Math.Max(0, b - item.time)) {
						item.tween.completed = false;
						item.tween.Goto(Math.Max(0, b - item.time));
					}
				}
			}
		}

		internal override void Rewind() {
			RewindItems();
			position = 0;
			completed = false;
		}

		void RewindItems() {
			for (int i = items.Count - 1; i >= 0; i--) {
				if (items[i].tween != null) items[i].tween.Rewind();
				items[i].fired = false;
			}
		}
	}

	// Holds the live top-level tweens; a hidden "[DOTween]" object advances them once per frame.
	internal static class TweenManager
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent driver;
		static bool hooked;

		internal static void Add(Tween t) {
			tweens.Add(t);
			EnsureDriver();
		}

		internal static void EnsureDriver() {
			if (!hooked) {
				hooked = true;
				Engine.Resetting += () => { tweens.Clear(); driver = null; };
			}
			if (driver == null) {
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<DOTweenComponent>();
			}
		}

		internal static void Update(float dt) {
			foreach (var t in tweens.ToArray())
				if (t.active && t.playing && t.parent == null) t.Update(dt);
			tweens.RemoveAll(t => !t.active || t.parent != null);
		}

		internal static int Kill(object target, bool complete) {
			int count = 0;
			foreach (var t in tweens.ToArray()) {
				// Matches by target only, unlike DOTween's Kill, which also takes the argument as
				// an id and kills tweens carrying that id.
				if (!t.active || t.parent != null || !ReferenceEquals(t.target, target)) continue;
				t.Kill(complete);
				count++;
			}
			return count;
		}
	}

	internal class DOTweenComponent : MonoBehaviour
	{
		void Update() {
			// Only the frame's deltaTime drives tweens here, unlike DOTween, which also multiplies
			// it by its global and per-tween time scales.
			TweenManager.Update(Time.deltaTime);
		}
	}
}
