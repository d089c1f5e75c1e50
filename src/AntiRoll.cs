/*
 * Applies an anti-roll force to a pair of wheels each physics step. It measures how far each
 * wheel's suspension is extended and pushes the two wheel positions in opposite directions, in
 * proportion to the difference and scaled by antiRoll.
 */
using UnityEngine;

public class AntiRoll : MonoBehaviour
{
	public WheelCollider WheelL;
	public WheelCollider WheelR;
	public float antiRoll = 5000.0f;

	void FixedUpdate() {
		WheelHit hitL;
		WheelHit hitR;
		float travelL = 1.0f;
		float travelR = 1.0f;

		bool groundedL= WheelL.GetGroundHit(out hitL);
		if (groundedL) {
			// Travel as a fraction of suspensionDistance: radius 0.4, suspensionDistance 0.2 and a
			// hit 0.5 below the wheel give 0.5. An airborne wheel keeps 1.
			travelL = (-WheelL.transform.InverseTransformPoint(hitL.point).y - WheelL.radius) / WheelL.suspensionDistance;
		}
		
		bool groundedR= WheelR.GetGroundHit(out hitR);
		if (groundedR) {
			travelR = (-WheelR.transform.InverseTransformPoint(hitR.point).y - WheelR.radius) / WheelR.suspensionDistance;
		}
		
		float antiRollForce = (travelL - travelR) * antiRoll;

		// The force is applied only on a layer 9 ground hit, and only above 1 unit/s of speed.
		if (groundedL && hitL.collider.gameObject.layer == 9) {
			if (GetComponent<Rigidbody>().velocity.magnitude > 1) {
				GetComponent<Rigidbody>().AddForceAtPosition(WheelL.transform.up * -antiRollForce, WheelL.transform.position); 
			}
		}
		if (groundedR && hitR.collider.gameObject.layer == 9) {
			if (GetComponent<Rigidbody>().velocity.magnitude > 1) {
				GetComponent<Rigidbody>().AddForceAtPosition(WheelR.transform.up * antiRollForce, WheelR.transform.position); 
			}
		}
	}
}
