// Stands in for iTween, the tweening library (outside code): only the calls the scripts make.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One running tween, held as a component on the object it moves. Each static call adds one; it
/// advances in Update and removes itself at the end. A new tween of the same kind on the same
/// object replaces the running one, and one that repeats the running request exactly is dropped
/// (iTween's conflict check, which lets a script ask for the same tween every frame).
/// </summary>
public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutExpo }

	enum Kind { Move, Scale, Color, Shake }

	// Live tweens of every object, so that Stop and the conflict check find them.
	static List<iTween> Live = new List<iTween> ();

	Kind kind;
	object[] request;
	float time;
	float elapsed;
	EaseType ease;
	bool ignoreTimeScale;
	bool isLocal;
	bool done;
	Vector3 from;
	Vector3 to;
	Vector3 offset;
	Renderer[] renderers;
	Color[] fromColors;
	Color[] toColors;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table [args [i]] = args [i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Vector3 position, float time)
	{
		MoveTo (target, Hash ("position", position, "time", time));
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		iTween tween = Launch (target, Kind.Move, "MoveTo", args, (Vector3)args ["position"]);
		if (tween == null)
			return;
		tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
		tween.to = (Vector3)args ["position"];
	}

	public static void ScaleTo (GameObject target, Vector3 scale, float time)
	{
		ScaleTo (target, Hash ("scale", scale, "time", time));
	}

	public static void ScaleTo (GameObject target, Hashtable args)
	{
		iTween tween = Launch (target, Kind.Scale, "ScaleTo", args, (Vector3)args ["scale"]);
		if (tween == null)
			return;
		tween.from = target.transform.localScale;
		tween.to = (Vector3)args ["scale"];
	}

	/// <summary>Sets the scale at once and tweens back to the present one.</summary>
	public static void ScaleFrom (GameObject target, Vector3 scale, float time)
	{
		iTween tween = Launch (target, Kind.Scale, "ScaleFrom", Hash ("time", time), scale);
		if (tween == null)
			return;
		tween.from = scale;
		tween.to = target.transform.localScale;
		target.transform.localScale = scale;
	}

	public static void FadeTo (GameObject target, float alpha, float time)
	{
		iTween tween = Launch (target, Kind.Color, "FadeTo", Hash ("time", time), alpha);
		if (tween == null)
			return;
		tween.TakeColors (target);
		for (int i = 0; i < tween.toColors.Length; i++)
			tween.toColors [i].a = alpha;
	}

	/// <summary>Sets the alpha at once and tweens back to the present one.</summary>
	public static void FadeFrom (GameObject target, float alpha, float time)
	{
		iTween tween = Launch (target, Kind.Color, "FadeFrom", Hash ("time", time), alpha);
		if (tween == null)
			return;
		tween.TakeColors (target);
		for (int i = 0; i < tween.fromColors.Length; i++)
			tween.fromColors [i].a = alpha;
		tween.ApplyColors (0f);
	}

	/// <summary>Sets the colour at once and tweens back to the present one.</summary>
	public static void ColorFrom (GameObject target, Color color, float time)
	{
		iTween tween = Launch (target, Kind.Color, "ColorFrom", Hash ("time", time), color);
		if (tween == null)
			return;
		tween.TakeColors (target);
		for (int i = 0; i < tween.fromColors.Length; i++)
			tween.fromColors [i] = color;
		tween.ApplyColors (0f);
	}

	/// <summary>
	/// Moves the object by a random offset within ±amount each frame, fading out over the time,
	/// then takes the last offset away.
	/// </summary>
	public static void ShakePosition (GameObject target, Hashtable args)
	{
		iTween tween = Launch (target, Kind.Shake, "ShakePosition", args, (Vector3)args ["amount"]);
		if (tween == null)
			return;
		tween.to = (Vector3)args ["amount"];
	}

	/// <summary>Ends the object's tweens, leaving its values where they stand.</summary>
	public static void Stop (GameObject target)
	{
		foreach (iTween tween in Live.ToArray ()) {
			if (tween.gameObject == target)
				tween.End ();
		}
	}

	static iTween Launch (GameObject target, Kind kind, string method, Hashtable args, object value)
	{
		float time = args.ContainsKey ("time") ? System.Convert.ToSingle (args ["time"]) : 1f;
		bool isLocal = args.ContainsKey ("islocal") && (bool)args ["islocal"];
		bool ignoreTimeScale = args.ContainsKey ("ignoretimescale") && (bool)args ["ignoretimescale"];
		EaseType ease = args.ContainsKey ("easetype") ? (EaseType)args ["easetype"] : EaseType.easeOutExpo;
		object[] request = { method, value, time, isLocal, ignoreTimeScale, ease };

		foreach (iTween old in Live.ToArray ()) {
			if (old.gameObject != target || old.kind != kind)
				continue;
			if (SameRequest (old.request, request))
				return null;
			if (old.kind == Kind.Shake)
				old.Move (-old.offset);
			old.End ();
		}

		iTween tween = target.AddComponent<iTween> ();
		tween.kind = kind;
		tween.request = request;
		tween.time = time;
		tween.isLocal = isLocal;
		tween.ignoreTimeScale = ignoreTimeScale;
		tween.ease = ease;
		Live.Add (tween);
		return tween;
	}

	static bool SameRequest (object[] a, object[] b)
	{
		for (int i = 0; i < a.Length; i++) {
			if (!a [i].Equals (b [i]))
				return false;
		}
		return true;
	}

	void Update ()
	{
		if (done)
			return;
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = time > 0 ? Mathf.Clamp01 (elapsed / time) : 1f;

		if (kind == Kind.Shake) {
			Move (-offset);
			offset = Vector3.zero;
			if (t < 1f) {
				Vector3 range = to * (1f - t);
				offset = new Vector3 (Random.Range (-range.x, range.x), Random.Range (-range.y, range.y), Random.Range (-range.z, range.z));
				Move (offset);
			}
		} else {
			float e = t < 1f ? Ease (t) : 1f;
			if (kind == Kind.Move) {
				if (isLocal)
					transform.localPosition = from + (to - from) * e;
				else
					transform.position = from + (to - from) * e;
			} else if (kind == Kind.Scale) {
				transform.localScale = from + (to - from) * e;
			} else {
				ApplyColors (e);
			}
		}

		if (t >= 1f)
			End ();
	}

	float Ease (float t)
	{
		if (ease == EaseType.linear)
			return t;
		return 1f - (float)System.Math.Pow (2, -10 * t);
	}

	void Move (Vector3 by)
	{
		transform.position = transform.position + by;
	}

	// The renderers of the object and its children, with their present colours as both ends.
	void TakeColors (GameObject target)
	{
		renderers = target.GetComponentsInChildren<Renderer> ();
		fromColors = new Color[renderers.Length];
		toColors = new Color[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
			fromColors [i] = toColors [i] = renderers [i].material.color;
	}

	void ApplyColors (float e)
	{
		for (int i = 0; i < renderers.Length; i++) {
			Color a = fromColors [i];
			Color b = toColors [i];
			renderers [i].material.color = new Color (a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
		}
	}

	void End ()
	{
		done = true;
		Live.Remove (this);
		Destroy (this);
	}
}
