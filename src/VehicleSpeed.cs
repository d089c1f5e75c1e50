/*
 * Turns each motor transform about its local y axis, opposite to the steering value, clamped to 45
 * degrees either way, on each physics step.
 */
using UnityEngine;

public class VehicleSpeed : VehicleShip {

	public Transform[] leMotor;

	public override void Update() {
		base.Update ();
	}

	public override void FixedUpdate() {
		base.FixedUpdate ();
		var motorAngle = Mathf.Clamp(steering, -45, 45);

		foreach (var motorTransform in leMotor){
			motorTransform.transform.localEulerAngles = new Vector3(0, -motorAngle,0);
		}
	}
}
