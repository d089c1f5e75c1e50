/*
 * Caches this object's collider in Awake and relays each collision enter, stay and exit to its
 * attached rigidbody's object via SendMessage. Scripts on that body then receive contacts made by
 * this collider.
 */
using UnityEngine;

public class CollisionHelper : MonoBehaviour {
	private Collider col = null;

	void Awake () {
		col = gameObject.GetComponent<Collider>();
	}

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	void OnCollisionEnter(Collision collision) {
		col.attachedRigidbody.SendMessage("OnCollisionEnter", collision);
	}

	void OnCollisionStay(Collision collision) {
		col.attachedRigidbody.SendMessage("OnCollisionStay", collision);
	}

	void OnCollisionExit(Collision collision) {
		col.attachedRigidbody.SendMessage("OnCollisionExit", collision);
	}
}
