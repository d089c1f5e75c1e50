/*
 * Adds two ramp flaps to the ship behaviour. Up and Plus move one shared target angle for both
 * flaps, and a sound rises while they move.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityStandardAssets.CrossPlatformInput;

public class VehicleFerry : VehicleShip
{
	public ConfigurableJoint frontFlap;

	public ConfigurableJoint backFlap;

	/// <summary>
	/// Shared target angle in degrees about X for both flaps, starting at 10.
	/// </summary>
	private float angle = 10f;

	[HideInInspector]
	public PlaySoundResult forkSound;

	public override void Update()
	{
		base.Update();
	}

	public override void OnVehicleSelect()
	{
		base.OnVehicleSelect();
		forkSound = MasterAudio.PlaySound("engine_fork", 0f, 0f);
	}

	public override void OnVehicleDeSelect()
	{
		base.OnVehicleDeSelect();
		if (forkSound != null)
		{
			forkSound.ActingVariation.Stop(false);
		}
	}

	public override void FixedUpdate()
	{
		bool playSound = false;
		if (isActivated)
		{
			if (CrossPlatformInputManager.GetButton("Up"))
			{
				playSound = true;
				// The limit is tested before the step, so the angle can pass the front flap's
				// limit by one step; at 30 degrees per second, a 0.02 s step moves it 0.6 degrees.
				// The back flap follows the front flap's limits.
				if (angle > frontFlap.lowAngularXLimit.limit)
				{
					angle -= Time.deltaTime * 30f;
				}
			}
			if (CrossPlatformInputManager.GetButton("Plus"))
			{
				playSound = true;
				if (angle < frontFlap.highAngularXLimit.limit)
				{
					angle += Time.deltaTime * 30f;
				}
			}
		}
		// Targets are set and the bodies are woken every step, even when inactive, so the flaps
		// keep holding their angle.
		frontFlap.targetRotation = Quaternion.Euler(angle, 0f, 0f);
		backFlap.targetRotation = Quaternion.Euler(angle, 0f, 0f);
		frontFlap.gameObject.GetComponent<Rigidbody>().WakeUp();
		backFlap.gameObject.GetComponent<Rigidbody>().WakeUp();
		if (forkSound != null)
		{
			forkSound.ActingVariation.VarAudio.pitch = Mathf.Lerp(forkSound.ActingVariation.VarAudio.pitch, playSound ? 1.2f : 0.6f, Time.deltaTime * 2f);
			forkSound.ActingVariation.VarAudio.volume = Mathf.Lerp(forkSound.ActingVariation.VarAudio.volume, playSound ? 1f : 0f, Time.deltaTime * 2f);
		}
		// The ship behaviour runs after the flap targets are set.
		base.FixedUpdate();
	}
}
