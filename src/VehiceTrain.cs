/*
 * Drives a train-like vehicle by pushing its rigidbody along its forward axis while Up or Down is
 * held and the vehicle is activated. It brakes progressively when idle, and eases engine pitch and
 * volume between moving and idle levels.
 */
using UnityEngine;

public class VehiceTrain : VehicleBase {
    private float factor = 10;
    

	// Use this for initialization
    public override  void Start()
    {
        base.Start();
    }
    public override void OnVehicleSelect()
    {
        base.OnVehicleSelect();
        if (engineSoundResult != null)
        {
            engineSoundResult.ActingVariation.VarAudio.pitch = 0.6f;
            engineSoundResult.ActingVariation.VarAudio.volume = 0.4f;
        }
    }
	// Update is called once per frame
	public override void FixedUpdate () {
        bool isMoving = false;
        if (isActivated)
        {
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Up"))
            {
                // Up pushes along -forward and Down along +forward, so holding both cancels out.
                // Each press resets factor to 150 so braking starts gently after release.
                rb.AddForce(-rb.transform.forward * Time.deltaTime *   vehicleProperties.maxMotorTorque, ForceMode.Force);
                isMoving = true;
                factor = 150;
            }

            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Down"))
            {
                rb.AddForce(rb.transform.forward * Time.deltaTime * vehicleProperties.maxMotorTorque, ForceMode.Force);
                isMoving = true;
                factor = 150;
            }
        }
        if (!isMoving || !isActivated)
        {
            // Removes velocity / factor each step: right after release that is 1/150 of the speed.
            // As factor eases toward 1 at rate 2 per second, the share grows until nearly all
            // speed is removed per step. Factor starts at 10.
            rb.AddForce(-rb.velocity / factor, ForceMode.VelocityChange);
            factor = Mathf.Lerp(factor, 1, Time.deltaTime * 2);
       }
        if (engineSoundResult != null)
        {
            // Targets are pitch 0.7 and volume 1 while moving, 0.4 and 0.4 when idle.
            engineSoundResult.ActingVariation.VarAudio.pitch = Mathf.Lerp(engineSoundResult.ActingVariation.VarAudio.pitch, isMoving?0.7f:0.4f, Time.deltaTime * 2);
            engineSoundResult.ActingVariation.VarAudio.volume = Mathf.Lerp(engineSoundResult.ActingVariation.VarAudio.volume, isMoving ? 1f : 0.4f, Time.deltaTime * 2);
        }
	}

}
