/*
 * Forwards this collider's trigger enter, stay and exit events to the GameObject of its attached
 * rigidbody, so scripts there receive triggers from child colliders.
 */
using UnityEngine;

public class TriggerHelper : MonoBehaviour {
	
	Collider col;
	
	void Awake(){
		col = gameObject.GetComponent<Collider>();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		col.attachedRigidbody.SendMessage("OnTriggerEnter", other);
	}
	
	void OnTriggerStay(Collider other) {
		col.attachedRigidbody.SendMessage("OnTriggerStay", other);
	}
	
	void OnTriggerExit(Collider other) {
		col.attachedRigidbody.SendMessage("OnTriggerExit", other);
	}

}
