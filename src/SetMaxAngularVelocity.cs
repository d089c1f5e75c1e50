/*
 * Stores a maxVelocity of infinity; Awake, Start and Update are empty.
 */
using UnityEngine;

public class SetMaxAngularVelocity : MonoBehaviour
{
	private float maxVelocity = Mathf.Infinity;

	void Awake () {
		
	}

	void Start () {
		
	}
	
	void Update () {

	}
}
