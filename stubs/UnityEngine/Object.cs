// Stand-in for the Unity engine (not rebuilt): objects, components and behaviours, run by Unity's rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		public string name;

		internal Object CloneRaw ()
		{
			var o = (Object)MemberwiseClone ();
			o.id = ++lastId;
			return o;
		}

		public static Object Instantiate (Object original)
		{
			return Engine.Clone (original, null);
		}

		/// <summary>
		/// The rotation argument is ignored and the clone takes the original's Euler angles, where
		/// Unity gives it the rotation passed.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone (original, position);
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy (Object obj)
		{
			if (obj != null)
				Engine.destroying.Add (obj);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool active = true;
		internal bool destroyed;
		public string tag = "Untagged";
		Transform t;

		public GameObject (string name)
		{
			this.name = name;
			t = new Transform ();
			t.gameObject = this;
			components.Add (t);
			Engine.objects.Add (this);
		}

		internal GameObject (string name, bool register)
		{
			this.name = name;
			if (register)
				Engine.objects.Add (this);
		}

		internal void SetTransform (Transform tr) { t = tr; }

		public Transform transform { get { return t; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (t.parent == null || t.parent.gameObject.activeInHierarchy); }
		}
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D> (); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D> (); } }

		public T AddComponent<T> () where T : Component
		{
			var c = (T)Activator.CreateInstance (typeof(T));
			c.gameObject = this;
			components.Add (c);
			Engine.Added (c);
			return c;
		}

		public T GetComponent<T> () where T : class
		{
			foreach (var c in components)
				if (c is T && !c.removed)
					return c as T;
			return null;
		}

		public T[] GetComponents<T> () where T : class
		{
			var list = new List<T> ();
			foreach (var c in components)
				if (c is T && !c.removed)
					list.Add (c as T);
			return list.ToArray ();
		}

		/// <summary>This object's and its active descendants' components of type T.</summary>
		public T[] GetComponentsInChildren<T> () where T : class
		{
			var list = new List<T> ();
			Collect (this, list);
			return list.ToArray ();
		}

		static void Collect<T> (GameObject go, List<T> list) where T : class
		{
			list.AddRange (go.GetComponents<T> ());
			foreach (var child in go.t.children.ToArray ())
				if (child.gameObject.active)
					Collect (child.gameObject, list);
		}

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			Engine.HierarchyChanged (this, was);
		}

		/// <summary>Calls the method on every component of this object that has it, private or not.</summary>
		public void SendMessage (string methodName)
		{
			// When no component has the method nothing happens, where Unity's SendMessage with its
			// default RequireReceiver option logs an error.
			foreach (var c in components.ToArray ())
				if (c is MonoBehaviour && Engine.Method (c.GetType (), methodName) != null)
					Engine.Call ((MonoBehaviour)c, methodName);
		}

		/// <summary>Active objects only.</summary>
		public static GameObject Find (string name)
		{
			foreach (var go in Engine.objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			var list = new List<GameObject> ();
			foreach (var go in Engine.objects)
				if (go.tag == tag && go.activeInHierarchy)
					list.Add (go);
			return list.ToArray ();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool removed;
		public GameObject gameObject { get { return go; } internal set { go = value; name = value.name; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Collider2D collider2D { get { return go.collider2D; } }
		public Rigidbody2D rigidbody2D { get { return go.rigidbody2D; } }
		public T GetComponent<T> () where T : class { return go.GetComponent<T> (); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value)
					return;
				isEnabled = value;
				var mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && !Engine.loading && go.activeInHierarchy)
					Engine.Call (mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (string methodName)
		{
			var m = Engine.Method (GetType (), methodName);
			// On an inactive object this returns null without a message, where Unity logs an error
			// that the coroutine couldn't be started.
			if (m == null || !gameObject.activeInHierarchy)
				return null;
			var co = new Coroutine { owner = this, name = methodName, routine = (IEnumerator)m.Invoke (this, null) };
			Engine.coroutines.Add (co);
			Engine.Step (co);
			return co;
		}

		public void StopCoroutine (string methodName)
		{
			foreach (var co in Engine.coroutines)
				if (co.owner == this && co.name == methodName)
					co.done = true;
		}

		public void StopAllCoroutines ()
		{
			foreach (var co in Engine.coroutines)
				if (co.owner == this)
					co.done = true;
		}

		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add (new Engine.Pending { owner = this, name = methodName, at = Time.time + time });
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add (new Engine.Pending { owner = this, name = methodName, at = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke (string methodName)
		{
			Engine.invokes.RemoveAll (p => p.owner == this && p.name == methodName);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int resumeFrame;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}
