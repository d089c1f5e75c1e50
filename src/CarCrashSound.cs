/*
 * Plays crashSound through MasterAudio when a trigger or a physical contact involves an object on
 * the Vehicles or VehiclePart layer.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class CarCrashSound : MonoBehaviour
{
	public CRASHSOUND crashSound;

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == LayerMask.NameToLayer("Vehicles") || 
		    other.gameObject.layer == LayerMask.NameToLayer("VehiclePart")) {
			// The enum member's name is used as the MasterAudio sound group name.
			MasterAudio.PlaySound(crashSound.ToString());
		}
	}

	void OnCollisionEnter(Collision collision) {
		if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Vehicles") || 
		    collision.collider.gameObject.layer == LayerMask.NameToLayer("VehiclePart")) {
			MasterAudio.PlaySound(crashSound.ToString());
		}
	}

	void Start () {
		
	}
	
	void Update () {

	}
}
