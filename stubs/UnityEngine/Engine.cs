// Stand-in for the Unity player loop: the Engine control class (frames, simulated time, input, pointer events), Time, Input, Debug, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine {
	public static class Engine {
		/// <summary>
		/// Each frame advances simulated time by exactly 1/30 s. After n frames Time.time is n/30,
		/// however long the frames really took, unlike Unity, which measures real frame time.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
		static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int frameCount;
		internal static double now;
		static bool inFrame;

		public static event Action Resetting;
		// a game script got its objects by rule: the player gives them the values only the scene held
		public static event Action<Component> SceneFilled;
		internal static void RaiseSceneFilled(Component c) => SceneFilled?.Invoke(c);
		public static bool QuitRequested { get; internal set; }
		public static IEnumerable<GameObject> Roots => roots.Where(g => !g.destroyed).ToList();

		public static void Frame() {
			frameCount++;
			now = frameCount * (double)FrameTime;
			inFrame = true;
			keysDown.Clear();
			keysDown.UnionWith(keysPending);
			keysPending.Clear();
			behaviours.RemoveAll(b => b.destroyed);
			foreach (var mb in behaviours.ToList())
				if (!mb.started && mb.awoken && Live(mb)) {
					mb.started = true;
					Send(mb, "Start");
				}
			foreach (var mb in behaviours.ToList())
				if (mb.started && Live(mb)) {
					if (mb.update == null) {
						var m = Method(mb.GetType(), "Update", Type.EmptyTypes);
						mb.update = m == null ? () => { } : (Action)m.CreateDelegate(typeof(Action), mb);
					}
					try { mb.update(); } catch (Exception e) { Debug.LogException(e); }
				}
			foreach (var co in coroutines.ToList())
				if (!co.done && co.Ready()) co.Step();
			coroutines.RemoveAll(c => c.done);
			foreach (var inv in invokes.ToList()) {
				if (inv.due > now + 1e-9 || !invokes.Contains(inv)) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
				var m = Method(inv.owner.GetType(), inv.method, Type.EmptyTypes);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else Call(inv.owner, m, null);
			}
			foreach (var d in destroys.ToList())
				if (d.due <= now + 1e-9) { destroys.Remove(d); DestroyNow(d.obj); }
			keysDown.Clear();
			inFrame = false;
			PlayerPrefs.Flush();
		}

		public static void Run(float seconds) {
			double end = now + seconds - 1e-6;
			while (now < end) Frame();
		}

		public static void Reset() {
			Resetting?.Invoke();
			foreach (var g in roots.ToList()) DestroyNow(g);
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			keysPending.Clear();
			keysDown.Clear();
			frameCount = 0;
			now = 0;
			QuitRequested = false;
			PlayerPrefs.Load();
			Application.ReadSettings();
			Microphone.recording = null;
		}

		public static void PressKey(KeyCode key) => keysPending.Add(key);
		internal static bool KeyDown(KeyCode key) => keysDown.Contains(key);

		public static void PointerClick(GameObject go) => Pointer<IPointerClickHandler>(go, (h, d) => h.OnPointerClick(d));
		public static void PointerDown(GameObject go) => Pointer<IPointerDownHandler>(go, (h, d) => h.OnPointerDown(d));
		public static void PointerUp(GameObject go) => Pointer<IPointerUpHandler>(go, (h, d) => h.OnPointerUp(d));

		// as Unity's event system: the object itself, or the nearest parent that handles the event
		static void Pointer<T>(GameObject go, Action<T, PointerEventData> send) where T : class {
			if (go == null || !go.activeInHierarchy) return;
			var p = (Vector2)go.transform.position;
			var data = new PointerEventData { position = p, pressPosition = p, pointerPress = go, clickCount = 1 };
			for (Transform t = go.transform; t != null; t = t.parent) {
				var handlers = t.gameObject.components.Where(c => c is T && !c.destroyed && (!(c is Behaviour b) || b.enabled)).ToList();
				if (handlers.Count == 0) continue;
				foreach (var h in handlers)
					try { send(h as T, data); } catch (Exception e) { Debug.LogException(e); }
				return;
			}
		}

		public static void ApplicationPause(bool paused) {
			foreach (var mb in behaviours.ToList()) if (!mb.destroyed) Send(mb, "OnApplicationPause", paused);
		}
		public static void ApplicationQuit() {
			foreach (var mb in behaviours.ToList()) if (!mb.destroyed) Send(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabledFlag && mb.go.activeInHierarchy;

		internal static void Awake(MonoBehaviour mb) {
			mb.awoken = true;
			Send(mb, "Awake");
		}

		// Unity messages and Invoke find private methods of the class and its bases
		static MethodInfo Method(Type type, string name, Type[] args) {
			if (methods.TryGetValue((type, name + args.Length), out var m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
			return methods[(type, name + args.Length)] = m;
		}

		internal static void Send(MonoBehaviour mb, string message, params object[] args) {
			var m = Method(mb.GetType(), message, args.Select(a => a.GetType()).ToArray());
			if (m != null) Call(mb, m, args);
		}

		static void Call(MonoBehaviour mb, MethodInfo m, object[] args) {
			object r;
			try { r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); } catch (Exception e) { Debug.LogException(e); return; }
			if (r is IEnumerator e2 && mb.go.activeInHierarchy) StartCoroutine(mb, e2);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine) {
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!mb.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, routine = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Coroutine co, IEnumerator routine) {
			foreach (var c in coroutines)
				if (c.owner == (object)mb && (co == null || c == (object)co) && (routine == null || c.routine == routine)) c.done = true;
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
			invokes.Add(new Invocation { owner = mb, method = method, due = now + time, repeat = repeat });
		internal static void CancelInvokes(MonoBehaviour mb, string method) =>
			invokes.RemoveAll(i => i.owner == (object)mb && (method == null || i.method == method));
		internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Any(i => i.owner == (object)mb && i.method == method);

		internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, (inFrame ? now : now + FrameTime) + t));

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				foreach (var t in go.transform.children.ToList()) DestroyNow(t.gameObject);
				if (go.transform.parentT is null) roots.Remove(go); else go.transform.parentT.children.Remove(go.transform);
				foreach (var c in go.components) Kill(c);
				go.destroyed = true;
			} else if (obj is Transform tr) {
				DestroyNow(tr.gameObject);
			} else if (obj is Component c) {
				c.go.components.Remove(c);
				Kill(c);
			} else obj.destroyed = true;
		}

		static void Kill(Component c) {
			c.destroyed = true;
			if (c is MonoBehaviour mb) {
				StopCoroutines(mb, null, null);
				CancelInvokes(mb, null);
			}
		}

		class Invocation {
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeat;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object waitFor;
		int resumeFrame;
		double resumeTime;

		internal bool Ready() {
			if (Engine.frameCount < resumeFrame) return false;
			switch (waitFor) {
				case WaitForSeconds _: return Engine.now >= resumeTime - 1e-9;
				case WWW w: return w.isDone;
				case Coroutine c: return c.done;
				case WaitUntil u: return u.predicate();
				// Both WaitForEndOfFrame and a yielded null land here and resume at the next
				// frame's coroutine step. Unity resumes WaitForEndOfFrame at the end of the same
				// frame.
				default: return true;
			}
		}

		// runs the routine (and the routines it yields) up to its next wait
		internal void Step() {
			while (!done) {
				var e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); } catch (Exception ex) { Debug.LogException(ex); done = true; return; }
				if (done) return;
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				if (e.Current is IEnumerator sub) { stack.Push(sub); continue; }
				waitFor = e.Current;
				resumeFrame = Engine.frameCount + 1;
				if (waitFor is WaitForSeconds s) resumeTime = Engine.now + s.seconds;
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitUntil {
		internal Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	}

	public static class Time {
		public static float time => (float)Engine.now;
		public static float deltaTime => Engine.FrameTime;
		public static float unscaledTime => (float)Engine.now;
		public static float unscaledDeltaTime => Engine.FrameTime;
		/// <summary>
		/// Here realtimeSinceStartup follows simulated time, unlike Unity, where it is the real
		/// time elapsed.
		/// </summary>
		public static float realtimeSinceStartup => (float)Engine.now;
		public static int frameCount => Engine.frameCount;
	}

	public static class Input {
		public static bool GetKeyDown(KeyCode key) => Engine.KeyDown(key);
		/// <summary>
		/// Mouse buttons always read as up in this stub, unlike Unity, which reports the real
		/// button. Touches arrive only as pointer events through Engine.PointerClick, PointerDown
		/// and PointerUp.
		/// </summary>
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
	}

	/// <summary>
	/// Messages go to standard error with line breaks escaped, not to Unity's console or player
	/// log.
	/// </summary>
	public static class Debug {
		static void Write(string prefix, object message) =>
			Console.Error.WriteLine(prefix + (message?.ToString() ?? "Null").Replace("\r", "").Replace("\n", "\\n"));
		public static void Log(object message) => Write("", message);
		/// <summary>
		/// The context object is ignored here; Unity uses it to point the editor at that object.
		/// </summary>
		public static void Log(object message, Object context) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
	}
}
