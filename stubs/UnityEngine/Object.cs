// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform, and the scene-by-rule filling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static Object Instantiate(Object original) => Scene.Clone(original, null);
		public static Object Instantiate(Object original, Transform parent) => Scene.Clone(original, parent);
		public static T Instantiate<T>(T original) where T : Object => (T)Scene.Clone(original, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Scene.Clone(original, parent);

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (!(obj is null)) Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!(obj is null)) Engine.DestroyNow(obj); }
		/// <summary>
		/// Does nothing in this stub; Unity keeps the target alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		internal Object Copy() => (Object)MemberwiseClone();
	}

	public sealed class GameObject : Object {
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeFlag = true;
		[NonSerialized] RectTransform rectTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		internal GameObject(string name, Transform parent) {
			this.name = name;
			rectTransform = new RectTransform();
			Scene.Attach(this, rectTransform);
			rectTransform.parentT = parent;
			if (parent is null) Engine.roots.Add(this); else parent.children.Add(rectTransform);
		}

		public Transform transform => rectTransform;
		public GameObject gameObject => this;
		public bool activeSelf => activeFlag;
		public bool activeInHierarchy => !destroyed && activeFlag && (rectTransform.parentT is null || rectTransform.parentT.gameObject.activeInHierarchy);

		/// <summary>
		/// In this stub a change only wakes scripts that have not yet had Awake, or stops
		/// coroutines; Unity also sends OnEnable and OnDisable.
		/// </summary>
		public void SetActive(bool value) {
			if (activeFlag == value) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			Scene.ActivationChanged(this, was);
		}

		public Component AddComponent(Type type) => Scene.Add(this, type, true);
		public T AddComponent<T>() where T : Component => (T)Scene.Add(this, typeof(T), true);

		public Component GetComponent(Type type) {
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			// When no such component is found, this stub adds and returns one of any concrete
			// component type; Unity returns null.
			return Scene.SceneHolds(type) ? AddComponent(type) : null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
		public Component GetComponentInChildren(Type type) {
			var c = Scene.Find(this, type, false) ?? Scene.Find(this, type, true);
			// This stub makes a missing component on a new child named after its type; Unity
			// returns null.
			if (c != null || !Scene.SceneHolds(type)) return c;
			var child = new GameObject(type.Name, transform);
			// first child, so that later calls keep finding it before parts added to other children
			transform.children.Remove(child.transform);
			transform.children.Insert(0, child.transform);
			return child.AddComponent(type);
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var list = new List<T>();
			Scene.Collect(this, includeInactive, list);
			return list.ToArray();
		}
		// a receiver that is missing is skipped, as with DontRequireReceiver
		public void SendMessage(string methodName, SendMessageOptions options) {
			foreach (var mb in GetComponents<MonoBehaviour>()) Engine.Send(mb, methodName);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object {
		[NonSerialized] internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get { return go.name; } set { go.name = value; } }

		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);

		// engine components make their own parts (an InputField's text, a ScrollRect's scrollbar) when added
		internal virtual void Build() { }
	}

	public class Behaviour : Component {
		[NonSerialized] internal bool enabledFlag = true;
		/// <summary>
		/// Setting this sends no OnEnable or OnDisable in this stub; Unity sends them.
		/// </summary>
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool isActiveAndEnabled => enabledFlag && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal Action update;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, routine, null);
		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, null, routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null, null);
		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.CancelInvokes(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);
		public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable {
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 localPos, localEuler, localScl = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		public Transform root => parentT is null ? this : parentT.root;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		/// <summary>
		/// Angles come back exactly as stored in this stub; Unity derives them from the rotation,
		/// in the range 0 to 360.
		/// </summary>
		public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = value; } }
		public Vector3 lossyScale => parentT is null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
		// world values: translation and scale of the parents (rotation is only stored)
		public Vector3 position {
			get { return parentT is null ? localPos : parentT.position + Vector3.Scale(parentT.lossyScale, localPos); }
			set { localPos = parentT is null ? value : Div(value - parentT.position, parentT.lossyScale); }
		}
		public Vector3 eulerAngles {
			get { return parentT is null ? localEuler : parentT.eulerAngles + localEuler; }
			set { localEuler = parentT is null ? value : value - parentT.eulerAngles; }
		}
		public void Rotate(float xAngle, float yAngle, float zAngle) => localEuler += new Vector3(xAngle, yAngle, zAngle);

		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays) {
			if (ReferenceEquals(p, parentT)) return;
			Vector3 wp = position, ws = lossyScale;
			bool was = go.activeInHierarchy;
			if (parentT is null) Engine.roots.Remove(go); else parentT.children.Remove(this);
			parentT = p;
			if (p is null) Engine.roots.Add(go); else p.children.Add(this);
			if (worldPositionStays) {
				position = wp;
				localScl = p is null ? ws : Div(ws, p.lossyScale);
			}
			Scene.ActivationChanged(go, was);
		}
	}

	public class RectTransform : Transform {
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
		public enum Axis { Horizontal = 0, Vertical = 1 }

		Vector2 size = new Vector2(Screen.width, Screen.height);
		Vector2 anchored, pivotV = new Vector2(0.5f, 0.5f);

		public Rect rect => new Rect(-size.x * pivotV.x, -size.y * pivotV.y, size.x, size.y);
		public Vector2 sizeDelta { get { return size; } set { size = value; } }
		public Vector2 anchoredPosition { get { return anchored; } set { anchored = value; } }
		public Vector2 pivot { get { return pivotV; } set { pivotV = value; } }

		public void SetSizeWithCurrentAnchors(Axis axis, float s) {
			if (axis == Axis.Horizontal) size.x = s; else size.y = s;
		}
		// the inset is kept as the distance of the pivot from that edge of the parent
		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float s) {
			switch (edge) {
				case Edge.Left: size.x = s; anchored.x = inset + s * pivotV.x; break;
				case Edge.Right: size.x = s; anchored.x = -inset - s * (1 - pivotV.x); break;
				case Edge.Top: size.y = s; anchored.y = -inset - s * (1 - pivotV.y); break;
				case Edge.Bottom: size.y = s; anchored.y = inset + s * pivotV.y; break;
			}
		}
		public void GetLocalCorners(Vector3[] corners) {
			Rect r = rect;
			corners[0] = new Vector3(r.xMin, r.yMin, 0);
			corners[1] = new Vector3(r.xMin, r.yMax, 0);
			corners[2] = new Vector3(r.xMax, r.yMax, 0);
			corners[3] = new Vector3(r.xMax, r.yMin, 0);
		}
		public void GetWorldCorners(Vector3[] corners) {
			GetLocalCorners(corners);
			Vector3 p = position, s = lossyScale;
			for (int i = 0; i < 4; i++) corners[i] = p + Vector3.Scale(s, corners[i]);
		}
	}

	// What the missing scene held: the rules that stand in for it, and the copying that Instantiate does.
	static class Scene {
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static void Attach(GameObject go, Component c) {
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
		}

		internal static Component Add(GameObject go, Type type, bool fill) {
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (fill) {
				if (type.Assembly == engine) c.Build(); else { Fill(c); Engine.RaiseSceneFilled(c); }
			}
			if (c is MonoBehaviour mb && go.activeInHierarchy) Engine.Awake(mb);
			return c;
		}

		// a concrete component class that the scene would have put on the object
		internal static bool SceneHolds(Type t) =>
			typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);

		static bool Serialized(FieldInfo f) => !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

		// null Inspector fields of engine types get a child object named after the field; strings, lists and arrays get empty values
		static void Fill(Component c) {
			for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType) {
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					Type ft = f.FieldType;
					if (!Serialized(f) || !(f.GetValue(c) is null)) continue;
					// Unity's serializer never leaves a string, list or array field null
					if (ft == typeof(string)) { f.SetValue(c, string.Empty); continue; }
					if (ft.IsArray) { f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
					if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(c, Activator.CreateInstance(ft)); continue; }
					if (ft != typeof(GameObject) && !(ft.Assembly == engine && SceneHolds(ft))) continue;
					var child = new GameObject(f.Name, c.transform);
					if (ft == typeof(GameObject)) f.SetValue(c, child);
					else if (typeof(Transform).IsAssignableFrom(ft)) f.SetValue(c, child.transform);
					else f.SetValue(c, child.AddComponent(ft));
				}
			}
		}

		internal static void ActivationChanged(GameObject go, bool was) {
			bool now = go.activeInHierarchy;
			if (was && !now) Walk(go, g => { foreach (var mb in g.components.OfType<MonoBehaviour>()) Engine.StopCoroutines(mb, null, null); });
			if (!was && now) Walk(go, g => {
				if (!g.activeInHierarchy) return;
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) if (!mb.awoken && !mb.destroyed) Engine.Awake(mb);
			});
		}

		internal static void Walk(GameObject go, Action<GameObject> a) {
			a(go);
			foreach (var t in go.transform.children.ToList()) Walk(t.gameObject, a);
		}

		internal static Component Find(GameObject go, Type type, bool includeInactive) {
			if (!includeInactive && !go.activeInHierarchy) return null;
			foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			foreach (var t in go.transform.children) {
				var r = Find(t.gameObject, type, includeInactive);
				if (r != null) return r;
			}
			return null;
		}

		internal static void Collect<T>(GameObject go, bool includeInactive, List<T> list) {
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (var c in go.components) if (!c.destroyed && c is T x) list.Add(x);
			foreach (var t in go.transform.children) Collect(t.gameObject, includeInactive, list);
		}

		internal static Object Clone(Object original, Transform parent) {
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null) {
				var copy = original.Copy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var pairs = new List<Component>();
			var root = CopyTree(source, parent, map, pairs);
			root.name = source.name + "(Clone)";
			foreach (var c in pairs) CopyFields(c, (Component)map[c], map);
			if (root.activeInHierarchy) ActivationChanged(root, false);
			return map[original];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<Component> pairs) {
			var d = new GameObject(s.name, parent);
			d.activeFlag = s.activeFlag;
			map[s] = d;
			foreach (var c in s.components) {
				if (c.destroyed) continue;
				Component n = c is Transform ? d.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform)) Attach(d, n);
				map[c] = n;
				pairs.Add(c);
			}
			foreach (var t in s.transform.children) if (!t.go.destroyed) CopyTree(t.gameObject, d.transform, map, pairs);
			return d;
		}

		static IEnumerable<FieldInfo> Fields(Type type, Type stop) {
			for (Type t = type; t != null && t != stop; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
		}

		// as Unity's serialization: engine components keep all their values, game scripts their Inspector fields;
		// references into the copied hierarchy point at the copies; listeners added at run time are not copied
		static void CopyFields(Component s, Component d, Dictionary<Object, Object> map) {
			if (s is Behaviour sb) ((Behaviour)d).enabledFlag = sb.enabledFlag;
			foreach (var f in Fields(s.GetType(), typeof(Behaviour))) {
				if (f.DeclaringType == typeof(Component)) continue;
				if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
				if (f.DeclaringType.Assembly != engine && (!Serialized(f) || !UnitySerializable(f.FieldType))) continue;
				f.SetValue(d, CopyValue(f.GetValue(s), map));
			}
		}

		static bool UnitySerializable(Type t) {
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && UnitySerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return UnitySerializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Assembly == engine) || (!t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map) {
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a) {
				var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
				return r;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				var r = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in l) r.Add(CopyValue(x, map));
				return r;
			}
			return v;
		}
	}
}
