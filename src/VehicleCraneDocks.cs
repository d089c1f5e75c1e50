/*
 * Runs a dock crane: a trolley slides along one axis on a configurable joint, and a hook hangs
 * from it on a rope joint whose length limit can be changed. Loads are picked up by welding them
 * to the hook with a FixedJoint. Trigger callbacks record a grabbable, non-kinematic load near the
 * hook as currentLoad. The GUI Grab and Release buttons create or destroy the weld, and MyUpdate
 * shows the matching button. Each physics step, held buttons move the trolley target and rope
 * limit, the hook is pulled back under the trolley, and the engine sound eases toward busy or idle
 * values.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityStandardAssets.CrossPlatformInput;

public class VehicleCraneDocks : VehicleBase, ITrigger
{
	public ConfigurableJoint confJoint;

	/// <summary>
	/// Current rope length limit. Start seeds it from ropeJoint, and every active physics step
	/// clamps it to minRopeDistance..maxRopeDistance.
	/// </summary>
	public float m_fRopeExtension;

	/// <summary>
	/// Trolley target along the joint's local Z, kept within plus or minus confJoint's linear
	/// limit.
	/// </summary>
	private float currentZ;

	public float RopeExtensionSpeed = 3f;

	public Transform connect;

	public LoadBase currentLoad;

	/// <summary>
	/// Weld between the hook and currentLoad. While it exists, the trigger callbacks leave
	/// currentLoad alone, so a held load cannot be swapped.
	/// </summary>
	public FixedJoint loadJoint;

	public Rigidbody hook;

	public ConfigurableJoint ropeJoint;

	public float minRopeDistance = 3f;

	public float maxRopeDistance = 30f;

	private bool touchesSomething;

	public Transform cross;

	private RaycastHit hit;

	public LayerMask layerMask;

	private bool revertSteering = true;

	/// <summary>
	/// Acts only when the given load is the tracked one, so a null argument or another load leaves
	/// the hook as it is.
	/// </summary>
	public override void ReleaseLoad(LoadBase pLoad)
	{
		if (currentLoad == pLoad && currentLoad != null)
		{
			DestroyJoint();
		}
	}

	/// <summary>
	/// Starts the engine sound at the idle pitch and volume that FixedUpdate eases back to when no
	/// control is held.
	/// </summary>
	public override void OnVehicleSelect()
	{
		base.OnVehicleSelect();
		if (engineSoundResult != null)
		{
			engineSoundResult.ActingVariation.VarAudio.pitch = 0.6f;
			engineSoundResult.ActingVariation.VarAudio.volume = 0.4f;
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
		// Subscribing here and unsubscribing in OnDisable keeps a disabled crane from reacting to
		// GUI presses.
		GameGUIController.ButtonPressed += ButtonPressed;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		GameGUIController.ButtonPressed -= ButtonPressed;
	}

	/// <summary>
	/// Only the selected crane reacts. Grab needs a load in reach and no existing weld, so repeated
	/// presses cannot stack joints. Release acts whenever a load is tracked, even one that is only
	/// in reach, and then clears it.
	/// </summary>
	private void ButtonPressed(string pName)
	{
		if (isActivated)
		{
			if (pName == "Release" && currentLoad != null)
			{
				DestroyJoint();
			}
			if (pName == "Grab" && loadJoint == null && currentLoad != null && currentLoad.isGrabable)
			{
				CreateJoint(currentLoad);
			}
		}
	}

	/// <summary>
	/// loadJoint is not set to null here; Unity's overloaded equality makes the destroyed joint
	/// compare equal to null, and the loadJoint == null checks rely on that.
	/// </summary>
	private void DestroyJoint()
	{
		UnityEngine.Object.Destroy(loadJoint);
		currentLoad = null;
		MasterAudio.PlaySound("hookconnect");
	}

	private void CreateJoint(LoadBase pLoad)
	{
		if (pLoad != null)
		{
			currentLoad = pLoad;
			loadJoint = hook.gameObject.AddComponent<FixedJoint>();
			loadJoint.connectedBody = pLoad.gameObject.GetComponent<Rigidbody>();
			// The anchor is given in the hook's local space and takes connect's localPosition.
			loadJoint.anchor = connect.localPosition;
			MasterAudio.PlaySound("hookconnect");
		}
	}

	public void OnTriggerEnterVehicle(Collider other)
	{
	}

	/// <summary>
	/// The last qualifying load reported becomes currentLoad. Colliders without an attached
	/// Rigidbody are ignored.
	/// </summary>
	public void OnTriggerStayVehicle(Collider other)
	{
		if (!isActivated || loadJoint != null || other.attachedRigidbody == null)
		{
			return;
		}
		LoadBase load = other.attachedRigidbody.gameObject.GetComponent<LoadBase>();
		if (load != null && load.isGrabable && !load.r.isKinematic)
		{
			currentLoad = load;
		}
	}

	/// <summary>
	/// Any collider carrying a LoadBase clears currentLoad on exit, even if it is not the tracked
	/// load.
	/// </summary>
	public void OnTriggerExitVehicle(Collider other)
	{
		if (isActivated && loadJoint == null && other.attachedRigidbody != null)
		{
			LoadBase load = other.attachedRigidbody.gameObject.GetComponent<LoadBase>();
			if (load != null)
			{
				currentLoad = null;
			}
		}
	}

	public override void OnDrawGizmos()
	{
		base.OnDrawGizmos();
	}

	public override void Start()
	{
		base.Start();
		// Seeding from the joint keeps the first clamp in FixedUpdate from jumping the rope to a
		// different length.
		m_fRopeExtension = ropeJoint.linearLimit.limit;
	}

	public void MyUpdate()
	{
		// Points the cross straight down, with its up along the crane's forward. This runs even
		// while another vehicle is selected.
		cross.transform.rotation = Quaternion.LookRotation(-Vector3.up, transform.forward);
		if (!isActivated)
		{
			return;
		}
		// Keeps the hook awake so that the rope limit changes made later in the step act on it.
		if (hook.IsSleeping())
		{
			hook.WakeUp();
		}
		if (currentLoad != null && loadJoint == null)
		{
			Singleton<GameGUIController>.Instance.grabButton.SetActive(true);
			Singleton<GameGUIController>.Instance.releaseButton.SetActive(false);
		}
		if (currentLoad != null && loadJoint != null)
		{
			// A held load whose Rigidbody has become kinematic is let go.
			if (currentLoad.r.isKinematic)
			{
				DestroyJoint();
			}
			Singleton<GameGUIController>.Instance.grabButton.SetActive(false);
			Singleton<GameGUIController>.Instance.releaseButton.SetActive(true);
		}
		if (currentLoad == null && loadJoint == null)
		{
			Singleton<GameGUIController>.Instance.grabButton.SetActive(false);
			Singleton<GameGUIController>.Instance.releaseButton.SetActive(false);
		}
	}

	public override void FixedUpdate()
	{
		// Called first so the cross and the GUI buttons update even while the crane is inactive.
		MyUpdate();
		bool playSound = false;
		if (!isActivated)
		{
			return;
		}
		// Horizontal sway damping: with Y zeroed, the hook gets an acceleration toward the point
		// under the trolley of 5 per unit of offset, capped at 15. An offset of 2 gives 10, and an
		// offset of 4 would give 20, clamped to 15. At zero offset the normalized direction is
		// zero, so no force is applied.
		Vector3 ropeTop = confJoint.gameObject.transform.position;
		ropeTop.y = 0f;
		Vector3 ropeBottom = ropeJoint.gameObject.transform.position;
		ropeBottom.y = 0f;
		Vector3 hookDir = ropeBottom - ropeTop;
		hookDir = hookDir.normalized;
		float distance = Vector3.Distance(ropeBottom, ropeTop);
		Vector3 force = -hookDir * 5f * distance;
		force = Vector3.ClampMagnitude(force, 15f);
		hook.AddForce(force, ForceMode.Acceleration);
		if (CrossPlatformInputManager.GetButton("Down"))
		{
			float hookDistance = Vector3.Distance(confJoint.gameObject.transform.position, hook.gameObject.transform.position);
			// The rope pays out only while the limit is less than 2 beyond the real hook distance,
			// so holding Down over a hook that cannot sink does not grow the limit without bound.
			if (m_fRopeExtension - hookDistance < 2f)
			{
				m_fRopeExtension += Time.deltaTime * RopeExtensionSpeed;
			}
			playSound = true;
		}
		if (CrossPlatformInputManager.GetButton("Up"))
		{
			playSound = true;
			m_fRopeExtension -= Time.deltaTime * RopeExtensionSpeed;
		}
		if (CrossPlatformInputManager.GetButton("Minus"))
		{
			// Moves the trolley at 4.5 units per second.
			currentZ -= Time.deltaTime * 45f / 10f;
			playSound = true;
		}
		if (CrossPlatformInputManager.GetButton("Plus"))
		{
			playSound = true;
			currentZ += Time.deltaTime * 45f / 10f;
		}
		currentZ = Mathf.Clamp(currentZ, -confJoint.linearLimit.limit, confJoint.linearLimit.limit);
		confJoint.targetPosition = new Vector3(0f, 0f, currentZ);
		m_fRopeExtension = Mathf.Clamp(m_fRopeExtension, minRopeDistance, maxRopeDistance);
		// SoftJointLimit is a struct, so it is copied, changed and assigned back; assigning to
		// linearLimit.limit directly would not compile.
		SoftJointLimit linearLimit = ropeJoint.linearLimit;
		linearLimit.limit = m_fRopeExtension;
		ropeJoint.linearLimit = linearLimit;
		if (engineSoundResult != null)
		{
			// With factor deltaTime*2, a 0.02 s step closes 4% of the remaining gap to 1.2 pitch
			// and full volume, or to 0.6 and 0.4 when idle.
			engineSoundResult.ActingVariation.VarAudio.pitch = Mathf.Lerp(engineSoundResult.ActingVariation.VarAudio.pitch, playSound ? 1.2f : 0.6f, Time.deltaTime * 2f);
			engineSoundResult.ActingVariation.VarAudio.volume = Mathf.Lerp(engineSoundResult.ActingVariation.VarAudio.volume, playSound ? 1f : 0.4f, Time.deltaTime * 2f);
		}
		touchesSomething = false;
	}
}
