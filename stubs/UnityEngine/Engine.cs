// Stand-in for the Unity engine (not rebuilt): the frame loop that the host drives, time, input, PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the stand-in: launch, scene loading, frames, input. It follows Unity's rules:
	/// Start, then FixedUpdate steps of 0.02 s with physics and trigger contacts, Update in the order
	/// the objects were made, invokes, coroutines, and the Destroy calls of the frame.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<Pending> invokes = new List<Pending> ();
		internal static List<Object> destroying = new List<Object> ();
		internal static bool loading;
		static HashSet<long> contacts = new HashSet<long> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static float fixedTime;
		internal static int frame;

		/// <summary>Set by Application.Quit.</summary>
		public static bool Quit;
		/// <summary>Exceptions thrown by the scripts (logged to standard error, as Unity logs them).</summary>
		public static int Errors;

		internal class Pending
		{
			internal MonoBehaviour owner;
			internal string name;
			internal float at, repeat;
		}

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray (); } }

		static List<KeyValuePair<FieldInfo, object>> firstValues;

		/// <summary>
		/// A fresh program: every static of this assembly back to its first value (the first launch
		/// notes them), with new empty collections, as a new process would start.
		/// </summary>
		public static void Launch (string prefsPath, int seed)
		{
			if (firstValues == null) {
				var flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				var values = new List<KeyValuePair<FieldInfo, object>> ();
				foreach (var t in typeof(Engine).Assembly.GetTypes ()) {
					if (t.ContainsGenericParameters)
						continue;
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor (t.TypeHandle);
					foreach (var f in t.GetFields (flags))
						if (!f.IsLiteral && !f.IsInitOnly && f.Name != "firstValues")
							values.Add (new KeyValuePair<FieldInfo, object> (f, f.GetValue (null)));
				}
				firstValues = values;
			}
			foreach (var kv in firstValues) {
				var v = kv.Value;
				if ((v is IEnumerable && !(v is string) && !(v is Array)) || v is System.Random)
					v = Activator.CreateInstance (v.GetType ());
				kv.Key.SetValue (null, v);
			}
			PlayerPrefs.Open (prefsPath);
			Random.InitState (seed);
		}

		public static void BeginLoad () { loading = true; }

		/// <summary>Awake, then OnEnable, for every component of the active objects, in the order made.</summary>
		public static void EndLoad ()
		{
			loading = false;
			foreach (var mb in behaviours.ToArray ())
				if (!mb.awoken && mb.gameObject.activeInHierarchy)
					Wake (mb);
		}

		static void Wake (MonoBehaviour mb)
		{
			mb.awoken = true;
			Call (mb, "Awake");
			if (mb.enabled && mb.gameObject.activeInHierarchy)
				Call (mb, "OnEnable");
		}

		internal static void Added (Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null)
				return;
			behaviours.Add (mb);
			if (!loading && mb.gameObject.activeInHierarchy)
				Wake (mb);
		}

		/// <summary>Sends Awake/OnEnable or OnDisable through the part of the hierarchy whose state changed.</summary>
		internal static void HierarchyChanged (GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (loading || was == now)
				return;
			if (now)
				Activate (go);
			else
				Deactivate (go);
		}

		static void Activate (GameObject go)
		{
			foreach (var c in go.components.ToArray ()) {
				var mb = c as MonoBehaviour;
				if (mb == null || !go.activeInHierarchy)
					continue;
				if (!mb.awoken)
					Wake (mb);
				else if (mb.enabled)
					Call (mb, "OnEnable");
			}
			foreach (var child in go.transform.children.ToArray ())
				if (child.gameObject.active && go.activeInHierarchy)
					Activate (child.gameObject);
		}

		static void Deactivate (GameObject go)
		{
			foreach (var c in go.components.ToArray ()) {
				var mb = c as MonoBehaviour;
				if (mb == null)
					continue;
				foreach (var co in coroutines)
					if (co.owner == mb)
						co.done = true;
				if (mb.awoken && mb.enabled)
					Call (mb, "OnDisable");
			}
			foreach (var child in go.transform.children.ToArray ())
				if (child.gameObject.active)
					Deactivate (child.gameObject);
		}

		internal static MethodInfo Method (Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue (key, out m))
				return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				foreach (var candidate in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters ().Length <= 1) {
						m = candidate;
						break;
					}
			methods [key] = m;
			return m;
		}

		/// <summary>Calls a message if the behaviour has it; an exception is logged and the frame goes on.</summary>
		internal static void Call (MonoBehaviour mb, string name, params object[] args)
		{
			var m = Method (mb.GetType (), name);
			if (m == null)
				return;
			try {
				m.Invoke (mb, m.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Errors++;
				Console.Error.WriteLine ("Exception in " + mb.GetType ().Name + "." + name + " on " + mb.gameObject.name + ": " + e.InnerException);
			}
		}

		/// <summary>Runs a coroutine up to its next yield.</summary>
		internal static void Step (Coroutine co)
		{
			bool more;
			try {
				more = co.routine.MoveNext ();
			} catch (Exception e) {
				Errors++;
				Console.Error.WriteLine ("Exception in coroutine " + co.owner.GetType ().Name + "." + co.name + ": " + e);
				more = false;
			}
			if (!more) {
				co.done = true;
				return;
			}
			var wait = co.routine.Current as WaitForSeconds;
			co.resumeFrame = frame + 1;
			co.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
		}

		/// <summary>Clones the hierarchy of a GameObject (or of a component's object) with references inside it remapped.</summary>
		internal static Object Clone (Object original, Vector3? position)
		{
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object> ();
			var made = new List<Component> ();
			var root = CloneTree (src, null, map, made);
			root.name = src.name + "(Clone)";
			foreach (var c in made)
				for (var t = c.GetType (); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
					foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						var v = f.GetValue (c);
						Object o = v as Object, n;
						if (o != null && map.TryGetValue (o, out n))
							f.SetValue (c, n);
						var arr = v as Object[];
						if (arr != null) {
							var copy = (Object[])arr.Clone ();
							for (int i = 0; i < copy.Length; i++)
								if (copy [i] != null && map.TryGetValue (copy [i], out n))
									copy [i] = n;
							f.SetValue (c, copy);
						}
					}
			root.transform.position = position ?? src.transform.position;
			root.transform.eulerAngles = src.transform.eulerAngles;
			foreach (var c in made)
				Added (c);
			return map [original];
		}

		static GameObject CloneTree (GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			var go = new GameObject (src.name, true) { tag = src.tag, active = src.active };
			map [src] = go;
			foreach (var c in src.components) {
				var copy = (Component)c.CloneRaw ();
				copy.gameObject = go;
				go.components.Add (copy);
				map [c] = copy;
				var tr = copy as Transform;
				if (tr != null) {
					go.SetTransform (tr);
					((Transform)c).CloneInto (tr, parent);
				}
				var r = copy as Renderer;
				if (r != null)
					r.material = new Material { color = r.material.color };
				var mb = copy as MonoBehaviour;
				if (mb != null) {
					mb.awoken = mb.started = false;
					made.Add (mb);
				}
			}
			foreach (var child in src.transform.children)
				CloneTree (child.gameObject, go.transform, map, made);
			return go;
		}

		/// <summary>Runs the given seconds of frames at 60 a second.</summary>
		public static void Run (float seconds)
		{
			int n = (int)Math.Round (seconds * 60);
			for (int i = 0; i < n && !Quit; i++)
				Frame ();
		}

		/// <summary>One frame of 1/60 s.</summary>
		public static void Frame ()
		{
			frame++;
			float dt = 1 / 60f;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			// A finger comes down in a frame that has a physics step, so FixedUpdate sees it begin.
			bool step = fixedTime + 0.02f <= Time.time + 1e-6f;
			Input.NextFrame (step || Time.timeScale == 0);
			RunStarts ();
			float frameDelta = Time.deltaTime;
			while (fixedTime + 0.02f <= Time.time + 1e-6f) {
				fixedTime += 0.02f;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (var mb in behaviours.ToArray ())
					Tick (mb, "FixedUpdate");
				Physics ();
			}
			Time.deltaTime = frameDelta;
			foreach (var mb in behaviours.ToArray ())
				Tick (mb, "Update");
			foreach (var p in invokes.ToArray ()) {
				if (p.at > Time.time || !invokes.Contains (p))
					continue;
				if (p.repeat > 0)
					p.at += p.repeat;
				else
					invokes.Remove (p);
				Call (p.owner, p.name);
			}
			foreach (var co in coroutines.ToArray ())
				if (!co.done && co.resumeFrame <= frame && co.resumeAt <= Time.time + 1e-6f && co.owner.gameObject.activeInHierarchy)
					Step (co);
			coroutines.RemoveAll (co => co.done);
			EndOfFrame ();
		}

		static void RunStarts ()
		{
			foreach (var mb in behaviours.ToArray ())
				Tick (mb, null);
		}

		static bool IsLive (MonoBehaviour mb)
		{
			return mb.awoken && mb.enabled && !mb.removed && mb.gameObject.activeInHierarchy;
		}

		/// <summary>Start comes once, before the behaviour's first FixedUpdate or Update.</summary>
		static void Tick (MonoBehaviour mb, string message)
		{
			if (IsLive (mb) && !mb.started) {
				mb.started = true;
				Call (mb, "Start");
			}
			if (message != null && IsLive (mb))
				Call (mb, message);
		}

		static void EndOfFrame ()
		{
			var list = destroying.ToArray ();
			destroying.Clear ();
			foreach (var o in list) {
				var go = o as GameObject;
				if (go != null && !go.destroyed) {
					if (go.activeInHierarchy)
						Deactivate (go);
					if (go.transform.parent != null)
						go.transform.parent.children.Remove (go.transform);
					Forget (go);
				}
				var c = o as Component;
				if (c != null && !c.removed) {
					var mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy)
						Call (mb, "OnDisable");
					c.removed = true;
					c.gameObject.components.Remove (c);
					if (mb != null)
						Forget (mb);
				}
			}
		}

		static void Forget (GameObject go)
		{
			go.destroyed = true;
			objects.Remove (go);
			foreach (var c in go.components) {
				c.removed = true;
				var mb = c as MonoBehaviour;
				if (mb != null)
					Forget (mb);
			}
			foreach (var child in go.transform.children.ToArray ())
				Forget (child.gameObject);
		}

		static void Forget (MonoBehaviour mb)
		{
			behaviours.Remove (mb);
			invokes.RemoveAll (p => p.owner == mb);
			foreach (var co in coroutines)
				if (co.owner == mb)
					co.done = true;
		}

		/// <summary>
		/// One step of 0.02 s: bodies move by their velocity, then each new overlap of two enabled
		/// circle colliders on active objects sends OnTriggerEnter2D to every behaviour on both, a
		/// side whose own object was deactivated or collider turned off meanwhile excepted.
		/// </summary>
		static void Physics ()
		{
			// Bodies move only by their velocity here, with no gravity, drag or push-back between
			// colliders, and only entering contacts are sent; in Unity a dynamic Rigidbody2D also
			// falls under a default gravity scale of 1, and Unity sends stay and exit messages as
			// well.
			foreach (var go in objects.ToArray ()) {
				var rb = go.GetComponent<Rigidbody2D> ();
				if (rb != null && go.activeInHierarchy)
					go.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
			}
			var colliders = new List<Collider2D> ();
			foreach (var go in objects)
				if (go.activeInHierarchy)
					foreach (var c in go.components) {
						var col = c as Collider2D;
						if (col != null && col.enabled && !col.removed)
							colliders.Add (col);
					}
			var now = new HashSet<long> ();
			var entered = new List<Collider2D[]> ();
			for (int i = 0; i < colliders.Count; i++) {
				var a = colliders [i];
				Vector3 pa = a.transform.position;
				float ra = a.Radius * Math.Abs (a.transform.lossyScale.x);
				for (int j = i + 1; j < colliders.Count; j++) {
					var b = colliders [j];
					if (a.gameObject == b.gameObject)
						continue;
					Vector3 pb = b.transform.position;
					float rb = b.Radius * Math.Abs (b.transform.lossyScale.x);
					float dx = pa.x - pb.x, dy = pa.y - pb.y;
					if (dx * dx + dy * dy >= (ra + rb) * (ra + rb))
						continue;
					long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
					now.Add (key);
					if (!contacts.Contains (key))
						entered.Add (new[] { a, b });
				}
			}
			contacts = now;
			foreach (var pair in entered) {
				Trigger (pair [0], pair [1]);
				Trigger (pair [1], pair [0]);
			}
		}

		static void Trigger (Collider2D self, Collider2D other)
		{
			if (!self.gameObject.activeInHierarchy || !self.enabled)
				return;
			foreach (var c in self.gameObject.components.ToArray ()) {
				var mb = c as MonoBehaviour;
				if (mb != null && mb.awoken)
					Call (mb, "OnTriggerEnter2D", other);
			}
		}

		public static void TouchDown (float x, float y) { Input.events.Enqueue (new Vector3 (x, y, 1)); }
		public static void TouchMove (float x, float y) { Input.events.Enqueue (new Vector3 (x, y, 2)); }
		public static void TouchUp () { Input.events.Enqueue (new Vector3 (0, 0, 3)); }
		public static void PressKey (KeyCode key) { Input.keys.Enqueue (key); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 with no setter, where Unity lets scripts set Time.fixedDeltaTime.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale = 1;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	/// <summary>
	/// Only two key codes exist in this stub; Unity's KeyCode lists every key and button.
	/// </summary>
	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>One finger, which is also mouse button 0. The host queues what the finger does; each frame takes one event.</summary>
	public static class Input
	{
		internal static Queue<Vector3> events = new Queue<Vector3> ();
		internal static Queue<KeyCode> keys = new Queue<KeyCode> ();
		static Touch touch;
		static bool down, pressed;
		static KeyCode key;

		internal static void NextFrame (bool touchMayBegin)
		{
			pressed = false;
			key = keys.Count > 0 ? keys.Dequeue () : KeyCode.None;
			if (down && touch.phase == TouchPhase.Ended)
				down = false;
			else if (down)
				touch.phase = TouchPhase.Stationary;
			if (events.Count == 0 || (events.Peek ().z == 1 && !touchMayBegin))
				return;
			var e = events.Dequeue ();
			if (e.z == 1) {
				down = pressed = true;
				touch = new Touch { position = e, phase = TouchPhase.Began };
			} else if (e.z == 2 && down) {
				touch.position = e;
				touch.phase = TouchPhase.Moved;
			} else if (e.z == 3 && down) {
				touch.phase = TouchPhase.Ended;
			}
		}

		/// <summary>
		/// At most one touch at a time, where Unity reports as many fingers as the device tracks.
		/// </summary>
		public static int touchCount { get { return down ? 1 : 0; } }
		/// <summary>
		/// The index is ignored and the one touch is returned even when none is down, where Unity
		/// throws for an index outside touchCount.
		/// </summary>
		public static Touch GetTouch (int index) { return touch; }
		public static Vector3 mousePosition { get { return touch.position; } }
		public static bool GetMouseButtonDown (int button) { return button == 0 && pressed; }
		public static bool GetMouseButton (int button) { return button == 0 && down && touch.phase != TouchPhase.Ended; }
		public static bool GetKeyDown (KeyCode k) { return k == key; }
	}

	public static class Application
	{
		/// <summary>
		/// Only sets the flag that ends Engine.Run before its next frame; Unity closes the player.
		/// </summary>
		public static void Quit () { Engine.Quit = true; }
	}

	/// <summary>Saved integers, kept in a plain text file (one `key=value` a line) whose path the host sets.</summary>
	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, int> values = new Dictionary<string, int> ();

		internal static void Open (string file)
		{
			path = file;
			values = new Dictionary<string, int> ();
			if (file != null && File.Exists (file))
				foreach (var line in File.ReadAllLines (file)) {
					int eq = line.LastIndexOf ('=');
					if (eq > 0)
						values [line.Substring (0, eq)] = int.Parse (line.Substring (eq + 1));
				}
		}

		public static bool HasKey (string key) { return values.ContainsKey (key); }

		public static int GetInt (string key)
		{
			int v;
			return values.TryGetValue (key, out v) ? v : 0;
		}

		/// <summary>
		/// Each call rewrites the whole file at once, where Unity keeps changes in memory until
		/// PlayerPrefs.Save or a normal quit.
		/// </summary>
		public static void SetInt (string key, int value)
		{
			values [key] = value;
			if (path == null)
				return;
			var lines = new List<string> ();
			foreach (var kv in values)
				lines.Add (kv.Key + "=" + kv.Value);
			File.WriteAllLines (path, lines);
		}
	}
}
