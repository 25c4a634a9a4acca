// Stands in for the object pool script (outside code): Spawn reuses the recycled instances of a prefab.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools keyed by the prefab's GameObject. Recycle deactivates a spawned instance and keeps it for
/// the next Spawn of its prefab; an object that no pool spawned is destroyed.
/// </summary>
public static class ObjectPoolExtensions {
	// Recycled (inactive) instances of each prefab, and the prefab of every instance a pool made.
	static Dictionary<GameObject, List<GameObject>> Pooled = new Dictionary<GameObject, List<GameObject>> ();
	static Dictionary<GameObject, GameObject> PrefabOf = new Dictionary<GameObject, GameObject> ();

	public static void CreatePool<T> (this T prefab) where T : Component
	{
		if (!Pooled.ContainsKey (prefab.gameObject))
			Pooled [prefab.gameObject] = new List<GameObject> ();
	}

	public static T Spawn<T> (this T prefab, Vector3 position) where T : Component
	{
		prefab.CreatePool ();
		List<GameObject> list = Pooled [prefab.gameObject];
		if (list.Count > 0) {
			GameObject obj = list [0];
			list.RemoveAt (0);
			obj.transform.position = position;
			obj.SetActive (true);
			return obj.GetComponent<T> ();
		}
		T clone = (T)Object.Instantiate (prefab, position, Quaternion.identity);
		PrefabOf [clone.gameObject] = prefab.gameObject;
		return clone;
	}

	public static void Recycle<T> (this T obj) where T : Component
	{
		GameObject go = obj.gameObject;
		GameObject prefab;
		if (!PrefabOf.TryGetValue (go, out prefab)) {
			Object.Destroy (go);
			return;
		}
		List<GameObject> list = Pooled [prefab];
		if (list.Contains (go))
			return;
		list.Add (go);
		go.SetActive (false);
	}
}
