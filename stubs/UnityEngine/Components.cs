// Stand-in for the Unity engine (not rebuilt): transforms, renderers, 2D physics bodies, the camera and audio.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>2D transform: position, rotation about z and scale, relative to the parent.</summary>
	public class Transform : Component
	{
		Transform parentT;
		internal List<Transform> children = new List<Transform> ();
		Vector3 lp;
		float angle;
		Vector3 ls = Vector3.one;

		public Transform parent {
			get { return parentT; }
			set {
				Vector3 world = position;
				float worldAngle = WorldAngle ();
				bool was = gameObject.activeInHierarchy;
				if (parentT != null)
					parentT.children.Remove (this);
				parentT = value;
				if (value != null)
					value.children.Add (this);
				position = world;
				angle = worldAngle - (parentT == null ? 0 : parentT.WorldAngle ());
				Engine.HierarchyChanged (gameObject, was);
			}
		}

		internal void CloneInto (Transform c, Transform newParent)
		{
			c.children = new List<Transform> ();
			c.parentT = newParent;
			if (newParent != null)
				newParent.children.Add (c);
		}

		static Vector3 Rot (float deg, Vector3 p)
		{
			float r = deg * Mathf.Deg2Rad, c = Mathf.Cos (r), s = Mathf.Sin (r);
			return new Vector3 (p.x * c - p.y * s, p.x * s + p.y * c, p.z);
		}

		static float Div (float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 q = lp + Rot (angle, Vector3.Scale (ls, p));
			return parentT == null ? q : parentT.TransformPoint (q);
		}

		public Vector3 InverseTransformPoint (Vector3 w)
		{
			Vector3 q = Rot (-angle, (parentT == null ? w : parentT.InverseTransformPoint (w)) - lp);
			return new Vector3 (Div (q.x, ls.x), Div (q.y, ls.y), Div (q.z, ls.z));
		}

		internal float WorldAngle () { return angle + (parentT == null ? 0 : parentT.WorldAngle ()); }

		internal Vector3 lossyScale {
			get { return parentT == null ? ls : Vector3.Scale (ls, parentT.lossyScale); }
		}

		public Vector3 position {
			get { return parentT == null ? lp : parentT.TransformPoint (lp); }
			set { lp = parentT == null ? value : parentT.InverseTransformPoint (value); }
		}

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		static float Norm (float a) { a %= 360; return a < 0 ? a + 360 : a; }

		public Vector3 localEulerAngles { get { return new Vector3 (0, 0, Norm (angle)); } set { angle = value.z; } }

		public Vector3 eulerAngles {
			get { return new Vector3 (0, 0, Norm (WorldAngle ())); }
			set { angle = value.z - (parentT == null ? 0 : parentT.WorldAngle ()); }
		}

		public void Translate (float x, float y, float z)
		{
			position += Rot (WorldAngle (), new Vector3 (x, y, z));
		}

		public void Rotate (Vector3 euler) { angle += euler.z; }
		public void Rotate (float x, float y, float z) { angle += z; }

		public void RotateAround (Vector3 point, Vector3 axis, float degrees)
		{
			float d = axis.z < 0 ? -degrees : degrees;
			Vector3 p = position;
			position = point + Rot (d, p - point);
			angle += d;
		}
	}

	public class Material
	{
		public Color color = new Color (1, 1, 1, 1);
	}

	/// <summary>Draws nothing; keeps whether it is shown and its own material.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material ();
	}

	/// <summary>The 3D collider that the UI buttons carry; the host clicks a button only while it is enabled.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Collider2D : Behaviour
	{
		internal virtual float Radius { get { return 0.5f; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		/// <summary>Force over one physics step, on a body of mass 1: velocity grows by force × 0.02.</summary>
		public void AddForce (Vector2 force)
		{
			velocity = velocity + force * Time.fixedDeltaTime;
		}
	}

	/// <summary>An orthographic camera: screen pixels to world units by its position and size.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth = 1280;
		public int pixelHeight = 720;

		public static Camera main {
			get {
				var go = GameObject.FindGameObjectsWithTag ("MainCamera");
				return go.Length == 0 ? null : go [0].GetComponent<Camera> ();
			}
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float unit = 2 * orthographicSize / pixelHeight;
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x - pixelWidth / 2f) * unit, c.y + (p.y - pixelHeight / 2f) * unit, c.z + p.z);
		}
	}

	public class AudioClip : Object
	{
		public AudioClip (string name) { this.name = name; }
	}

	/// <summary>No device: it records each clip it plays (unless muted) so that the host can list them.</summary>
	public class AudioSource : Behaviour
	{
		static List<string> played = new List<string> ();
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = clip != null;
			Record (clip);
		}

		public void Stop () { isPlaying = false; }

		public void PlayOneShot (AudioClip c) { Record (c); }

		void Record (AudioClip c)
		{
			if (c != null && !mute)
				played.Add (c.name);
		}

		/// <summary>The clips played since the last call.</summary>
		public static List<string> TakePlayed ()
		{
			var list = played;
			played = new List<string> ();
			return list;
		}
	}
}
