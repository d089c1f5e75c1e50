/*
 * Once spawned by the pool, waits time seconds and then returns this transform to the "Particles"
 * pool.
 */
using PathologicalGames;
using UnityEngine;
using System.Collections;

public class DespawnSelf : MonoBehaviour {
	
	public float time = 1f;

	void Start () {
		
	}
	
	void Update () {
		
	}
	
	public void OnSpawned() {
		StartCoroutine(TimedDespawn());
	}
	
	IEnumerator TimedDespawn() {
		yield return new WaitForSeconds(time);
		PoolManager.Pools["Particles"].Despawn(transform);
	}
}
