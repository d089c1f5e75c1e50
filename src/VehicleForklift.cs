/*
 * Raises and lowers a fork on a configurable joint. Its target Y follows held Down or Up at 1.5
 * units per second, within plus or minus the joint's linear limit. An engine sound swells while
 * the fork moves, and a single knock plays when it is pushed against an end.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityStandardAssets.CrossPlatformInput;

public class VehicleForklift : VehicleBase
{
	public ConfigurableJoint forkJoint;

	private float currentY;

	private bool endSoundPlayed;

	[HideInInspector]
	public PlaySoundResult forkSound;

	public override void Start()
	{
		base.Start();
		// More solver iterations make the fork joint hold more accurately under load.
		forkJoint.GetComponent<Rigidbody>().solverIterationCount = 14;
		currentY = forkJoint.linearLimit.limit;
		// Starts 0.15 below currentY; the first active step sets the target to currentY itself.
		forkJoint.targetPosition = new Vector3(0f, currentY - 0.15f, 0f);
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
		base.FixedUpdate();
		if (!isActivated)
		{
			return;
		}
		bool playSound = false;
		if (CrossPlatformInputManager.GetButton("Down"))
		{
			playSound = true;
			currentY += Time.deltaTime * 1.5f;
		}
		if (CrossPlatformInputManager.GetButton("Up"))
		{
			playSound = true;
			currentY -= Time.deltaTime * 1.5f;
		}
		forkJoint.targetPosition = new Vector3(0f, currentY, 0f);
		// This test runs before the clamp, so a held push past an end is still caught. The knock
		// plays once per push, endSoundPlayed resets once the fork is back in range, and the motor
		// sound eases off.
		if (currentY < 0f - forkJoint.linearLimit.limit || currentY > forkJoint.linearLimit.limit)
		{
			if (playSound && !endSoundPlayed)
			{
				MasterAudio.PlaySoundAndForget("door_smash_low", 0.3f);
				endSoundPlayed = true;
			}
			playSound = false;
		}
		else
		{
			endSoundPlayed = false;
		}
		// Clamping after the test keeps currentY from running away past either limit.
		currentY = Mathf.Clamp(currentY, 0f - forkJoint.linearLimit.limit, forkJoint.linearLimit.limit);
		if (forkSound != null)
		{
			forkSound.ActingVariation.VarAudio.pitch = Mathf.Lerp(forkSound.ActingVariation.VarAudio.pitch, playSound ? 1.2f : 0.6f, Time.deltaTime * 2f);
			// Idle volume eases to 0, so the sound fades out when the fork stops.
			forkSound.ActingVariation.VarAudio.volume = Mathf.Lerp(forkSound.ActingVariation.VarAudio.volume, playSound ? 1f : 0f, Time.deltaTime * 2f);
		}
	}
}
