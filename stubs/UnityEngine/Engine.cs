// Stand-in for the Unity 4 engine (UnityEngine): the player's core - scenes, the frame loop, messages,
// coroutines, Instantiate and Destroy - with Time, Input, Screen, Application, Debug and PlayerPrefs.
// Host is the stand-in's own door for the program that plays Unity's part; it is not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's door (not Unity API): scenes, prefabs, frames and input.</summary>
	public static class Host
	{
		/// <summary>Where the engine prints: level loads, opened addresses, sounds, logs and script errors.</summary>
		public static TextWriter Output = Console.Out;
		/// <summary>The file that keeps PlayerPrefs between runs.</summary>
		public static string PlayerPrefsPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		public static void Register(string sceneName, Action build) { Engine.scenes[sceneName] = build; }
		/// <summary>Loads a scene now, as the player does with its first scene.</summary>
		public static void Load(string sceneName) { Engine.LoadNow(sceneName); }
		/// <summary>Keeps the object and all below it out of the scene: no messages, not found, cloned live by Instantiate.</summary>
		public static GameObject Prefab(GameObject go) { Engine.MakePrefab(go); return go; }
		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt) { Engine.Step(dt); }
		/// <summary>The mouse for the next frame: its position, and whether button 0 goes down.</summary>
		public static void Mouse(Vector3 position, bool down) { Input.nextMouse = position; Input.nextDown = down; }
		/// <summary>The touches of the next frame.</summary>
		public static void Touches(params Touch[] touches) { Input.nextTouches = touches; }
		/// <summary>Every game object in the scene, active or not, in the order they were made.</summary>
		public static GameObject[] Objects() { return Engine.Objects().ToArray(); }
		/// <summary>Destroys every object and starts the clock, input, screen and prefs again; registered scenes stay.</summary>
		public static void Reset() { Engine.Reset(); }
	}

	internal static class Engine
	{
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<GameObject> held = new List<GameObject>();
		static int holding;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static string pendingLevel;
		internal static double now;
		internal static int frame;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public Coroutine handle;
			public int frame;
			public double until;
			public Coroutine waitFor;
		}

		internal static void Print(string line) { Host.Output.WriteLine(line); }

		internal static IEnumerable<GameObject> Objects()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.live && !go.destroyed)
					yield return go;
		}

		internal static void Created(GameObject go)
		{
			objects.Add(go);
			if (holding > 0)
				held.Add(go);
			else
				go.live = true;
		}

		// Objects made while holding get Awake and OnEnable together once the whole scene or clone is made.
		static void Hold() { holding++; }
		static void Release()
		{
			if (--holding > 0)
				return;
			GameObject[] made = held.ToArray();
			held.Clear();
			foreach (GameObject go in made)
				if (!go.prefab && !go.destroyed)
					go.live = true;
			HashSet<GameObject> all = new HashSet<GameObject>(made);
			foreach (GameObject go in made)
				if (go.live && (go.transform.parent == null || !all.Contains(go.transform.parent.gameObject)))
					Refresh(go);
		}

		internal static void MakePrefab(GameObject root)
		{
			foreach (Transform t in root.transform.Walk()) {
				t.gameObject.prefab = true;
				t.gameObject.live = false;
				objects.Remove(t.gameObject);
			}
		}

		// Brings every behaviour below go in line with its object's state: Awake once the object is
		// first active, OnEnable or OnDisable as it goes live or not; an inactive object's coroutines stop.
		internal static void Refresh(GameObject go)
		{
			if (go == null || !go.live)
				return;
			bool act = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null)
					continue;
				if (act && !mb.awoken) {
					mb.awoken = true;
					Call(mb, "Awake", null);
				}
				bool should = act && mb.isEnabled && !mb.destroyed && !go.destroyed;
				if (should && !mb.on) {
					mb.on = true;
					Call(mb, "OnEnable", null);
				} else if (!should && mb.on) {
					mb.on = false;
					Call(mb, "OnDisable", null);
				}
			}
			if (!act)
				routines.RemoveAll(r => r.owner.go == go);
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		// Calls a message by name on one behaviour; false when it has no such method. A script's
		// exception is printed and the frame goes on, as in Unity.
		internal static bool Call(MonoBehaviour mb, string name, object value)
		{
			Type type = mb.GetType();
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null)
				return false;
			try {
				object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { value });
				if (result is IEnumerator)
					StartCoroutine(mb, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				Print("[error] " + type.Name + "." + name + ": " + e.InnerException);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body, handle = new Coroutine() };
			if (Advance(r))
				routines.Add(r);
			return r.handle;
		}

		// Runs the body to its next yield and notes what it waits for; false once it has ended.
		static bool Advance(Routine r)
		{
			bool more;
			try {
				more = r.body.MoveNext();
			} catch (Exception e) {
				Print("[error] " + r.owner.GetType().Name + " coroutine: " + e);
				more = false;
			}
			if (!more) {
				r.handle.done = true;
				return false;
			}
			object wait = r.body.Current;
			r.frame = frame + 1;
			r.until = wait is WaitForSeconds ? now + ((WaitForSeconds)wait).seconds : 0;
			r.waitFor = wait as Coroutine;
			return true;
		}

		internal static void Step(float dt)
		{
			frame++;
			now += dt;
			Time.deltaTime = dt;
			Time.time = (float)now;
			Time.smoothDeltaTime = frame == 1 ? dt : Time.smoothDeltaTime + (dt - Time.smoothDeltaTime) * 0.2f;
			Input.NextFrame();

			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in Objects())
				foreach (Component c in go.components)
					if (c is MonoBehaviour && ((MonoBehaviour)c).on)
						live.Add((MonoBehaviour)c);
			foreach (MonoBehaviour mb in live)
				if (mb.on && !mb.started) {
					mb.started = true;
					Call(mb, "Start", null);
				}
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour mb in live)
					if (mb.on)
						Call(mb, message, null);
			foreach (GameObject go in Objects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						c.Tick(dt);

			foreach (Routine r in routines.ToArray()) {
				if (!routines.Contains(r))
					continue;
				if (frame < r.frame || now + 1e-6 < r.until || (r.waitFor != null && !r.waitFor.done))
					continue;
				if (!Advance(r))
					routines.Remove(r);
			}

			DestroyDue();

			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
			Input.EndFrame();
		}

		static void DestroyDue()
		{
			foreach (KeyValuePair<Object, double> d in destroys.ToArray())
				if (d.Value <= now + 1e-6) {
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
		}

		internal static void DestroyLater(Object obj, float t)
		{
			if (obj != null)
				destroys.Add(new KeyValuePair<Object, double>(obj, now + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			Component c = obj as Component;
			if (obj is GameObject || c is Transform) {
				GameObject go = obj as GameObject ?? c.gameObject;
				go.transform.parent = null;
				go.activeSelf = false;
				Refresh(go);
				foreach (Transform t in go.transform.Walk()) {
					t.gameObject.destroyed = true;
					foreach (Component part in t.gameObject.components)
						part.destroyed = true;
					objects.Remove(t.gameObject);
				}
			} else {
				c.destroyed = true;
				Refresh(c.gameObject);
				c.gameObject.components.Remove(c);
				routines.RemoveAll(r => r.owner == c);
			}
		}

		internal static void LoadLevel(string name) { pendingLevel = name; }

		internal static void LoadNow(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep)
					DestroyNow(go);
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Print("[error] Level '" + name + "' couldn't be loaded: no scene of that name");
				return;
			}
			Application.loadedLevelName = name;
			Print("[level] " + name);
			Hold();
			try {
				build();
			} finally {
				Release();
			}
			// What the scene's Awake destroyed goes before the first frame, so it never starts.
			DestroyDue();
		}

		// Clones the whole hierarchy with every component and its field values; references into the
		// clone point at the clone's own parts, lists and arrays are copied, the rest is shared.
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Hold();
			try {
				foreach (Transform t in src.transform.Walk()) {
					GameObject o = t.gameObject, n = new GameObject(o.name);
					n.tag = o.tag;
					n.layer = o.layer;
					n.activeSelf = o.activeSelf;
					map[o] = n;
					map[t] = n.transform;
					if (t != src.transform)
						n.transform.Link((Transform)map[t.parent]);
					n.transform.lp = t.lp;
					n.transform.lr = t.lr;
					n.transform.ls = t.ls;
					foreach (Component part in o.components)
						if (!(part is Transform)) {
							Component copy = (Component)Activator.CreateInstance(part.GetType(), true);
							copy.go = n;
							n.components.Add(copy);
							map[part] = copy;
						}
				}
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) {
						Component from = (Component)pair.Key, to = (Component)pair.Value;
						for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
							foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
								f.SetValue(to, CopyValue(f.GetValue(from), map));
						if (from is Behaviour)
							((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
						to.AfterClone();
					}
				GameObject clone = (GameObject)map[src];
				clone.name = src.name + "(Clone)";
				clone.transform.position = position;
				clone.transform.rotation = rotation;
			} finally {
				Release();
			}
			return map[original];
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
				return map.ContainsKey(o) ? map[o] : o;
			Array array = value as Array;
			if (array != null) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			return value;
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			held.Clear();
			holding = 0;
			routines.Clear();
			destroys.Clear();
			pendingLevel = null;
			now = 0;
			frame = 0;
			Time.time = Time.deltaTime = Time.smoothDeltaTime = 0;
			Input.Clear();
			Screen.width = 1136;
			Screen.height = 640;
			Application.loadedLevelName = "";
			PlayerPrefs.loadedFrom = null;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		internal static Vector3 nextMouse;
		internal static bool nextDown, down;
		internal static Touch[] nextTouches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

		internal static void NextFrame()
		{
			mousePosition = nextMouse;
			down = nextDown;
			touches = nextTouches;
			nextDown = false;
			nextTouches = new Touch[0];
		}
		internal static void EndFrame() { down = false; touches = new Touch[0]; }
		internal static void Clear() { nextMouse = mousePosition = Vector3.zero; nextDown = false; NextFrame(); }
	}

	public static class Screen
	{
		public static int width = 1136, height = 640;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		// Takes effect at the end of the frame: every object not kept by DontDestroyOnLoad goes, then the scene is made.
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		// No browser here: the address is printed.
		public static void OpenURL(string url) { Engine.Print("[url] " + url); }
		// A standalone player holds every level locally.
		public static float GetStreamProgressForLevel(string levelName) { return 1f; }
		public static int streamedBytes { get { return 0; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("[log] " + message); }
	}

	public static class PlayerPrefs
	{
		internal static string loadedFrom;
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		// Read from Host.PlayerPrefsPath whenever that path changes; each change is written back at once.
		static Dictionary<string, int> Values()
		{
			if (loadedFrom != Host.PlayerPrefsPath) {
				loadedFrom = Host.PlayerPrefsPath;
				values.Clear();
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom)) {
						int eq = line.LastIndexOf('=');
						if (eq > 0)
							values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
					}
			}
			return values;
		}

		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
			File.WriteAllLines(loadedFrom, values.Select(kv => kv.Key + "=" + kv.Value));
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return Values().TryGetValue(key, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Values().ContainsKey(key); }
	}
}
