/*
 * Trigger volume for falls. A rigidbody entering it is made kinematic after 2 seconds, and if that
 * body is a non-helicopter vehicle the level fails with FALL.
 */
using UnityEngine;
using System.Collections;

public class FallingTrigger : MonoBehaviour
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	void OnDrawGizmos() {
		BoxCollider bc = GetComponent<BoxCollider>();
		// Draws a wire box at the collider's center offset, sized by localScale rather than by the
		// collider's size.
		Gizmos.DrawWireCube(transform.position + bc.center, transform.localScale);
	}

	void OnTriggerEnter(Collider other) {
		Rigidbody rigidB = other.attachedRigidbody;
		
		// Colliders without a rigidbody are ignored.
		if (rigidB == null) {
			return;
		}
		VehicleBase vehicleBase = rigidB.gameObject.GetComponent<VehicleBase>();
		
		if (vehicleBase != null) {
			VehicleHelicopter vH = rigidB.gameObject.GetComponent<VehicleHelicopter>();
			if (vH == null) {
				StartCoroutine(FreezeAfterDelay(rigidB, 2f));
				Singleton<MissionManager>.Instance.MakeLevelFailedDelay(FAILREASON.FALL);
			}
		} else {
			StartCoroutine(FreezeAfterDelay(rigidB, 2f));
		}
	}

	IEnumerator FreezeAfterDelay(Rigidbody pRigidbody, float delayTime) {
		yield return new WaitForSeconds(delayTime);
		pRigidbody.isKinematic = true;
	}
}
