using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's object pool. Spawn hands out a recycled copy of a prefab, placed and then activated
/// (so OnEnable sees the spawn position), or a new copy; Recycle deactivates a spawned copy and keeps
/// it for reuse, and destroys anything the pool did not spawn.
/// </summary>
public static class ObjectPool {

	private static Dictionary<GameObject, Stack<GameObject>> recycled = new Dictionary<GameObject, Stack<GameObject>>();
	private static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

	public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation){
		GameObject obj = null;
		// A copy destroyed while it was recycled is skipped.
		if (recycled.TryGetValue (prefab, out Stack<GameObject> stack)) {
			while (!obj && stack.Count > 0)
				obj = stack.Pop ();
		}
		if (obj) {
			obj.transform.SetPositionAndRotation (position, rotation);
		} else {
			obj = Object.Instantiate (prefab, position, rotation);
			prefabOf [obj] = prefab;
		}
		obj.SetActive (true);
		return obj;
	}

	public static void Recycle(this GameObject obj){
		if (!prefabOf.TryGetValue (obj, out GameObject prefab)) {
			Object.Destroy (obj);
			return;
		}
		obj.SetActive (false);
		if (!recycled.ContainsKey (prefab))
			recycled [prefab] = new Stack<GameObject> ();
		recycled [prefab].Push (obj);
	}
}
