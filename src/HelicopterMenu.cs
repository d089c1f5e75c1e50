/*
 * Turns the main rotor about its own up axis and the tail rotor about its own right axis by 48
 * degrees every 0.1 seconds, in steps, about 480 degrees per second each.
 */
using UnityEngine;
using System.Collections;

public class HelicopterMenu : MonoBehaviour {

	public GameObject wings;
	public GameObject wingsBack;

	// Use this for initialization
	private void Awake () {

		StartCoroutine(MoveWings());
	}
	
	void Start () {
	
	}

	private void Update () {
	
	}

	private IEnumerator MoveWings(){
		while(true){
			wings.transform.Rotate(Vector3.up, 48 , Space.Self);
			wingsBack.transform.Rotate(Vector3.right, 48, Space.Self);
			yield return new WaitForSeconds(0.1f);
		}
	}

}
