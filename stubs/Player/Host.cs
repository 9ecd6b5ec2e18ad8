// Stand-in for the Unity player's part: loads the scene root "GameManager", runs frames and turns typed commands into touches and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
	public class Host
	{
		/// <summary>
		/// Simulated time moves only while a command runs. The start runs 6 seconds of frames, most
		/// commands 3, a key 1, and wait its own count. Unity's player, by contrast, keeps running
		/// frames between inputs.
		/// </summary>
		public const float StartSeconds = 6f;
		public const float CommandSeconds = 3f;

		public const float KeySeconds = 1f;

		public GameObject root;
		public GameManager gameManager;
		public bool quit;

		static Host current;
		readonly List<string[]> pendingSets = new List<string[]>();

		static readonly Assembly gameAssembly = typeof(GameManager).Assembly;

		/// <summary>
		/// Does what the player does with the scene: the server address from GAME_SERVER, the root
		/// object with GameManager, Network and NativeShare, then the frames of the start.
		/// </summary>
		public static Host Start(string server = null)
		{
			Engine.Reset();
			RestoreStatics();
			Common.serverAddress0 = server ?? Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1:5080";
			Host host = new Host();
			if (current == null)
				Engine.SceneFilled += c => {
					// the scene's degree buttons each carry a Button, shown or not
					if (c is DegreeSelect)
						foreach (GameObject button in ((DegreeSelect)c).buttons)
							button.GetComponent<Button>();
					current.ApplyPendingSets();
				};
			current = host;
			host.root = new GameObject("GameManager");
			host.gameManager = host.root.AddComponent<GameManager>();
			host.root.AddComponent<Network>();
			host.root.AddComponent<NativeShare>();
			Engine.Run(StartSeconds);
			return host;
		}

		static List<KeyValuePair<FieldInfo, object>> statics;

		/// <summary>
		/// A new start in the same process begins with the static fields of the game's classes as
		/// a new process has them, as Unity's reload of the scripts does.
		/// </summary>
		static void RestoreStatics()
		{
			if (statics == null) {
				statics = new List<KeyValuePair<FieldInfo, object>>();
				foreach (Type type in gameAssembly.GetTypes()) {
					if (type.IsGenericTypeDefinition)
						continue;
					// This runs the static constructor of every non-generic game type at the first
					// start, before any scene object exists and in type order. In Unity's player a
					// static constructor runs only when the runtime first needs its class.
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!field.IsLiteral && !field.IsInitOnly)
							statics.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
				}
				return;
			}
			foreach (KeyValuePair<FieldInfo, object> saved in statics)
				saved.Key.SetValue(null, Copy(saved.Value));
		}

		/// <summary>
		/// Arrays and generic collections are copied one level deep. Any other object, and any
		/// object held inside a copied collection, is the same instance the first start saw. So
		/// changes made to those objects in one run stay in the next, unlike the fresh state of a
		/// new process.
		/// </summary>
		static object Copy(object value)
		{
			if (value is Array)
				return ((Array)value).Clone();
			if (value is System.Collections.ICollection && value.GetType().IsGenericType)
				return Activator.CreateInstance(value.GetType(), value);
			return value;
		}

		/// <summary>
		/// Runs one command line and returns what it printed: its own answer, then the lines of
		/// the screen that came and went.
		/// </summary>
		public string Execute(string line)
		{
			List<string> before = Screen();
			StringBuilder output = new StringBuilder();
			List<string> words = Split(line);
			if (words.Count == 0)
				return string.Empty;
			string command = words[0];
			float seconds = CommandSeconds;
			switch (command) {
			case "screen":
				return string.Join("\n", before);
			case "click":
				Pointer(Need(words, 1), Engine.PointerClick);
				break;
			case "down":
				Pointer(Need(words, 1), Engine.PointerDown);
				break;
			case "up":
				Pointer(Need(words, 1), Engine.PointerUp);
				break;
			case "call":
				output.Append(Call(Need(words, 1), words.Skip(2).ToList()));
				break;
			case "type":
				Find(Need(words, 1)).GetComponent<InputField>().text = Need(words, 2);
				break;
			case "set":
				pendingSets.Add(new[] { Need(words, 1), Need(words, 2), Need(words, 3) });
				ApplyPendingSets();
				if (pendingSets.Count > 0)
					output.Append("(given when " + words[1] + " comes into the scene)\n");
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Need(words, 1)));
				seconds = KeySeconds;
				break;
			case "wait":
				seconds = float.Parse(Need(words, 1), CultureInfo.InvariantCulture);
				break;
			case "prefs":
				return Prefs(Need(words, 1));
			case "quit":
				Engine.ApplicationQuit();
				quit = true;
				return string.Empty;
			default:
				throw new ArgumentException("unknown command: " + command);
			}
			Engine.Run(seconds);
			if (Engine.QuitRequested) {
				Engine.ApplicationQuit();
				quit = true;
			}
			List<string> after = Screen();
			foreach (string gone in before.Except(after))
				output.Append("- ").Append(gone).Append('\n');
			foreach (string come in after.Except(before))
				output.Append("+ ").Append(come).Append('\n');
			return output.ToString().TrimEnd('\n');
		}

		/// <summary>
		/// The active objects that show something: texts, input fields and what takes a touch.
		/// </summary>
		public List<string> Screen()
		{
			List<string> lines = new List<string>();
			foreach (GameObject top in Engine.Roots.ToList()) {
				if (top != root && top.name.StartsWith("["))
					continue;
				Walk(top.transform, top == root ? string.Empty : top.name, lines);
			}
			return lines;
		}

		void Walk(Transform transform, string path, List<string> lines)
		{
			GameObject go = transform.gameObject;
			if (!go.activeInHierarchy)
				return;
			InputField input = go.GetComponents<InputField>().FirstOrDefault();
			Text text = go.GetComponents<Text>().FirstOrDefault();
			if (input != null)
				lines.Add(path + " [input] " + Quote(input.text));
			else if (IsClickable(go))
				lines.Add(path + " [button] " + Quote(ShownText(go) ?? string.Empty));
			else if (text != null && !string.IsNullOrEmpty(text.text) && !UnderClickable(go))
				lines.Add(path + " " + Quote(text.text));
			Dictionary<string, int> seen = new Dictionary<string, int>();
			foreach (Transform child in Children(transform)) {
				string name = child.gameObject.name;
				int count;
				seen.TryGetValue(name, out count);
				seen[name] = count + 1;
				string childName = count == 0 ? name : name + "#" + (count + 1);
				Walk(child, path.Length == 0 ? childName : path + "/" + childName, lines);
			}
		}

		static string Quote(string text)
		{
			return "\"" + text.Replace("\n", "\\n") + "\"";
		}

		static List<Transform> Children(Transform transform)
		{
			List<Transform> children = new List<Transform>();
			for (int i = 0; i < transform.childCount; i++)
				children.Add(transform.GetChild(i));
			return children;
		}

		static bool IsClickable(GameObject go)
		{
			return go.GetComponents<Component>().Any(c => c is IPointerClickHandler || c is IPointerDownHandler);
		}

		static bool UnderClickable(GameObject go)
		{
			for (Transform t = go.transform.parent; t != null; t = t.parent)
				if (IsClickable(t.gameObject))
					return true;
			return false;
		}

		static string ShownText(GameObject go)
		{
			foreach (Text text in go.GetComponentsInChildren<Text>(false))
				if (!string.IsNullOrEmpty(text.text))
					return text.text;
			return null;
		}

		/// <summary>
		/// A target is a path from the root (a "#2" suffix picks the second sibling of that name)
		/// or a shown text, quoted or not.
		/// </summary>
		public GameObject Find(string target)
		{
			GameObject found = FindPath(root.transform, target);
			if (found != null)
				return found;
			foreach (GameObject top in Engine.Roots.ToList()) {
				if (top == root)
					continue;
				if (target == top.name)
					return top;
				if (target.StartsWith(top.name + "/")) {
					found = FindPath(top.transform, target.Substring(top.name.Length + 1));
					if (found != null)
						return found;
				}
			}
			found = FindText(target, true) ?? FindText(target, false);
			if (found == null)
				throw new ArgumentException("no such object on the screen: " + target);
			return found;
		}

		static GameObject FindPath(Transform from, string path)
		{
			Transform current = from;
			foreach (string part in path.Split('/')) {
				string name = part;
				int index = 1;
				int hash = part.LastIndexOf('#');
				if (hash > 0 && int.TryParse(part.Substring(hash + 1), out index))
					name = part.Substring(0, hash);
				else
					index = 1;
				Transform next = null;
				foreach (Transform child in Children(current)) {
					if (child.gameObject.name == name && --index == 0) {
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current.gameObject;
		}

		GameObject FindText(string shown, bool exact)
		{
			foreach (GameObject top in Engine.Roots.ToList()) {
				foreach (Text text in top.GetComponentsInChildren<Text>(false)) {
					if (!text.gameObject.activeInHierarchy || text.text == null)
						continue;
					if (exact ? text.text == shown : text.text.Contains(shown))
						return text.gameObject;
				}
				foreach (InputField input in top.GetComponentsInChildren<InputField>(false))
					if (input.gameObject.activeInHierarchy && input.text == shown)
						return input.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A touch goes to the first object from the target upwards that takes it, as Unity's
		/// event system does.
		/// </summary>
		void Pointer(string target, Action<GameObject> deliver)
		{
			GameObject go = Find(target);
			for (Transform t = go.transform; t != null; t = t.parent) {
				if (IsClickable(t.gameObject)) {
					go = t.gameObject;
					break;
				}
			}
			deliver(go);
		}

		/// <summary>
		/// A handler the missing scene wired: the component of that type on an active object
		/// (else any), the method with as many parameters as arguments given.
		/// </summary>
		string Call(string componentMethod, List<string> args)
		{
			int dot = componentMethod.LastIndexOf('.');
			Type type = GameType(componentMethod.Substring(0, dot));
			string methodName = componentMethod.Substring(dot + 1);
			Component component = Instance(type);
			MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Count);
			if (method == null)
				throw new ArgumentException("no handler " + componentMethod + " with " + args.Count + " arguments");
			object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
			object result = method.Invoke(component, values);
			return result == null ? string.Empty : result + "\n";
		}

		static Type GameType(string name)
		{
			Type type = gameAssembly.GetTypes().FirstOrDefault(t => t.Name == name);
			if (type == null)
				type = typeof(Text).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
			if (type == null)
				throw new ArgumentException("no component type " + name);
			return type;
		}

		Component Instance(Type type)
		{
			Component fallback = null;
			foreach (GameObject top in Engine.Roots.ToList()) {
				foreach (Component c in top.GetComponentsInChildren<Component>(true)) {
					if (!type.IsInstanceOfType(c))
						continue;
					if (c.gameObject.activeInHierarchy)
						return c;
					if (fallback == null)
						fallback = c;
				}
			}
			if (fallback == null)
				throw new ArgumentException("no " + type.Name + " in the scene");
			return fallback;
		}

		/// <summary>
		/// A value the scene held is given as soon as its object is there: at once, or when the
		/// object comes into being by rule.
		/// </summary>
		void ApplyPendingSets()
		{
			foreach (string[] pending in pendingSets.ToList()) {
				GameObject go = FindPath(root.transform, pending[0]);
				if (go == null)
					continue;
				pendingSets.Remove(pending);
				Set(go, pending[1], pending[2]);
			}
		}

		void Set(GameObject go, string member, string value)
		{
			if (member == "name") {
				go.name = value;
				return;
			}
			int dot = member.LastIndexOf('.');
			Type type = GameType(member.Substring(0, dot));
			string name = member.Substring(dot + 1);
			Component component = go.GetComponent(type);
			FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (field != null) {
				field.SetValue(component, Convert(value, field.FieldType));
				return;
			}
			PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (property == null)
				throw new ArgumentException("no member " + member);
			property.SetValue(component, Convert(value, property.PropertyType));
		}

		object Convert(string value, Type type)
		{
			if (type == typeof(string))
				return value;
			if (type == typeof(GameObject))
				return Find(value);
			if (typeof(Component).IsAssignableFrom(type))
				return Find(value).GetComponent(type);
			if (type.IsEnum)
				return Enum.Parse(type, value);
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		static string Prefs(string key)
		{
			if (!PlayerPrefs.HasKey(key))
				return key + " (none)";
			string text = PlayerPrefs.GetString(key, null);
			if (text != null)
				return key + " = " + text;
			int number = PlayerPrefs.GetInt(key);
			if (number != 0)
				return key + " = " + number;
			return key + " = " + PlayerPrefs.GetFloat(key).ToString(CultureInfo.InvariantCulture);
		}

		static string Need(List<string> words, int index)
		{
			if (index >= words.Count)
				throw new ArgumentException("missing argument " + index + " of " + words[0]);
			return words[index];
		}

		/// <summary>
		/// Words are split at spaces; a double-quoted word may hold spaces. The last argument of
		/// type/set takes the rest of the line.
		/// </summary>
		static List<string> Split(string line)
		{
			List<string> words = new List<string>();
			string rest = line.Trim();
			while (rest.Length > 0) {
				string first = words.Count > 0 ? words[0] : null;
				bool last = (first == "type" && words.Count == 2) || (first == "set" && words.Count == 3);
				if (rest[0] == '"') {
					int end = rest.IndexOf('"', 1);
					if (end < 0)
						end = rest.Length;
					words.Add(rest.Substring(1, end - 1));
					rest = end + 1 < rest.Length ? rest.Substring(end + 1).TrimStart() : string.Empty;
				} else if (last) {
					words.Add(rest);
					rest = string.Empty;
				} else {
					int space = rest.IndexOf(' ');
					words.Add(space < 0 ? rest : rest.Substring(0, space));
					rest = space < 0 ? string.Empty : rest.Substring(space + 1).TrimStart();
				}
			}
			return words;
		}
	}
}
