/*
 * In Awake, schedules both the MeshFilter's shared mesh and the whole object for destruction after
 * killTime, which is 1.5 seconds.
 */
using UnityEngine;

public class DestroyTimerScript : MonoBehaviour
{
	public Color acol;
	float passedTime = 0;
	float killTime = 1.5f;

	void Start () 
	{
	
	}
	
	void Update () 
	{
	}

	
	void Awake() {
		UnityEngine.Object.Destroy(gameObject.GetComponent<MeshFilter>().sharedMesh, killTime);
		UnityEngine.Object.Destroy(gameObject, killTime);
	}
}
