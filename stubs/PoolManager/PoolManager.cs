// Stand-in for PathologicalGames PoolManager: named spawn pools held by the scene, reusing despawned instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		/// <summary>The active pool of that name in the scene; a blank pool object is made when the scene has none.</summary>
		public SpawnPool this[string key]
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(SpawnPool)))
				{
					SpawnPool pool = (SpawnPool)o;
					if (pool.PoolName == key)
					{
						return pool;
					}
				}
				SpawnPool created = new GameObject(key).AddComponent<SpawnPool>();
				created.poolName = key;
				return created;
			}
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		/// <summary>The name PoolManager.Pools knows the pool by (the object's name when empty).</summary>
		public string poolName = "";
		/// <summary>The prefabs the pool clones, found by their names.</summary>
		public List<GameObject> prefabs = new List<GameObject>();

		readonly List<Transform> spawned = new List<Transform>();
		readonly List<Transform> despawned = new List<Transform>();

		public string PoolName
		{
			get { return string.IsNullOrEmpty(poolName) ? gameObject.name : poolName; }
		}

		/// <summary>Instances spawned and not yet despawned.</summary>
		public List<Transform> Spawned
		{
			get { spawned.RemoveAll(t => t == null); return spawned; }
		}

		/// <summary>Reuses a despawned instance of that prefab or clones the prefab (a blank object of that name when the pool has none), activates it and sends OnSpawned.</summary>
		public Transform Spawn(string prefabName)
		{
			despawned.RemoveAll(t => t == null);
			Transform instance = despawned.Find(t => t.name == prefabName);
			if (instance != null)
			{
				despawned.Remove(instance);
			}
			else
			{
				GameObject prefab = prefabs.Find(p => p != null && p.name == prefabName);
				GameObject go = prefab != null ? Instantiate(prefab) : new GameObject(prefabName);
				go.name = prefabName;
				instance = go.transform;
				instance.SetParent(transform);
			}
			spawned.Add(instance);
			instance.gameObject.SetActive(true);
			instance.gameObject.SendMessage("OnSpawned", null, SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		/// <summary>Hides the instance until Spawn hands it out again.</summary>
		public void Despawn(Transform instance)
		{
			spawned.Remove(instance);
			if (!despawned.Contains(instance))
			{
				despawned.Add(instance);
			}
			instance.gameObject.SetActive(false);
		}
	}
}
