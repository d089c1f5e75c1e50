/*
 * Forwards this object's trigger enter, stay and exit events to the ITrigger found on vehicle.
 * That component is resolved once in Awake, so vehicle must carry an ITrigger before any trigger
 * fires.
 */
using UnityEngine;

// hook trigger state to other vehicle component
public class ConnectTrigger : MonoBehaviour
{
	public GameObject vehicle;

	private ITrigger myTrigger;

	void Awake () {
		myTrigger = vehicle.GetComponent<ITrigger>();
	}

	void Start () 
	{
	
	}
	
	void Update () 
	{

	}

	void OnTriggerEnter(Collider other) {
		myTrigger.OnTriggerEnterVehicle(other);
	}

	void OnTriggerStay(Collider other) {
		myTrigger.OnTriggerStayVehicle(other);
	}

	void OnTriggerExit(Collider other) {
		myTrigger.OnTriggerExitVehicle(other);
	}
}
