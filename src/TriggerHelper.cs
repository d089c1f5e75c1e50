using UnityEngine;

/// <summary>
/// Forwards trigger events from this collider to its Rigidbody. The collider must belong to a
/// Rigidbody.
/// </summary>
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

	void OnTriggerEnter(Collider collision) {
		col.attachedRigidbody.SendMessage("OnTriggerEnter", collision);
	}
	
	void OnTriggerStay(Collider collision) {
		col.attachedRigidbody.SendMessage("OnTriggerStay", collision);
	}
	
	void OnTriggerExit(Collider collision) {
		col.attachedRigidbody.SendMessage("OnTriggerExit", collision);
	}

}
