/*
 * Reuses game objects for each prefab. Spawn takes the most recently unspawned instance of that
 * prefab and reactivates it, or instantiates a new one and records its prefab. Unspawn deactivates
 * an instance and pushes it back on its prefab's list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps unspawned instances per prefab and hands them out again before instantiating new ones.
/// </summary>
public static class ObjectPoolManager
{
	static Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();
	static Dictionary<GameObject, GameObject> _prefabs = new Dictionary<GameObject, GameObject>();
	
	public static void Init()
	{
		// Clearing forgets pooled instances and the prefab of every live one.
		_pools.Clear();
		_prefabs.Clear();
	}
	
	public static GameObject Spawn(GameObject prefab)
	{
		List<GameObject> pool;
		
		if(_pools.TryGetValue(prefab, out pool) && pool.Count > 0)
		{
			GameObject obj = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
			obj.SetActive(true);
			
			return obj;
		}
		
		GameObject newObj = Object.Instantiate(prefab);
		_prefabs[newObj] = prefab;
		
		return newObj;
	}
	
	public static Transform Spawn(Transform prefab)
	{
		return Spawn(prefab.gameObject).transform;
	}
	
	public static void Unspawn(GameObject obj)
	{
		obj.SetActive(false);
		
		// Only objects made by Spawn are recorded here, so unspawning any other object throws
		// KeyNotFoundException.
		GameObject prefab = _prefabs[obj];
		
		if(!_pools.ContainsKey(prefab))
		{
			_pools[prefab] = new List<GameObject>();
		}
		
		_pools[prefab].Add(obj);
	}
}
