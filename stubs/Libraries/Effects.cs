// Replacements for two effect packages: CFX_SpawnSystem, a pool of effect instances, and
// ExploderObject, a plain stand-in of the shattering effect that only counts its explosions.
using System.Collections.Generic;
using UnityEngine;

public class CFX_SpawnSystem : MonoBehaviour
{
	static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	// An idle instance of the prefab from its pool, or a new one; active when asked.
	public static GameObject GetNextObject(GameObject sourceObj, bool activateObject)
	{
		List<GameObject> pool;
		if (!pools.TryGetValue(sourceObj, out pool)) pools[sourceObj] = pool = new List<GameObject>();
		pool.RemoveAll(o => o == null);
		GameObject next = pool.Find(o => !o.activeSelf);
		if (next == null)
		{
			next = (GameObject)Object.Instantiate(sourceObj, sourceObj.transform.position, sourceObj.transform.rotation);
			pool.Add(next);
		}
		next.SetActive(activateObject);
		return next;
	}
}

public class ExploderObject : MonoBehaviour
{
	public Vector3 ForceVector;
	public int explosions;

	public void Explode() { explosions++; }
}
