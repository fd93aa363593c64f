// Stand-in for the PathologicalGames PoolManager plugin: named spawn pools that reuse inactive
// instances of a prefab and send OnSpawned and OnDespawned.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	/// <summary>
	/// A pool is made on first use of its name.
	/// </summary>
	public class SpawnPoolsDict
	{
		Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName] {
			get {
				SpawnPool pool;
				if (!pools.TryGetValue(poolName, out pool)) pools[poolName] = pool = new SpawnPool();
				return pool;
			}
		}
	}

	public class SpawnPool
	{
		Dictionary<GameObject, List<Transform>> instances = new Dictionary<GameObject, List<Transform>>();

		public Transform Spawn(GameObject prefab)
		{
			return Spawn(prefab, prefab.transform.position, prefab.transform.rotation);
		}

		public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			return Spawn(prefab, null, position, rotation);
		}

		/// <summary>
		/// Under parent, at its origin.
		/// </summary>
		public Transform Spawn(GameObject prefab, Transform parent)
		{
			return Spawn(prefab, parent, parent.position, parent.rotation);
		}

		Transform Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
		{
			List<Transform> list;
			if (!instances.TryGetValue(prefab, out list)) instances[prefab] = list = new List<Transform>();
			// Instances that a level load destroyed are not reused.
			list.RemoveAll(t => t.gameObject.destroyed);
			Transform instance = list.Find(t => !t.gameObject.activeSelf);
			if (instance == null) {
				instance = ((GameObject)Object.Instantiate(prefab, position, rotation)).transform;
				list.Add(instance);
			}
			instance.parent = parent;
			instance.position = position;
			instance.rotation = rotation;
			instance.gameObject.SetActive(true);
			instance.gameObject.SendMessage("OnSpawned");
			return instance;
		}

		public void Despawn(Transform instance)
		{
			instance.gameObject.SetActive(false);
			instance.gameObject.SendMessage("OnDespawned");
		}
	}
}
