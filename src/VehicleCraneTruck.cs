/*
 * Runs a mobile crane truck that switches between driving and lifting. In crane mode the supports
 * appear, the body is frozen, the drive joint is removed and the GUI shows the digital crane
 * controls. In drive mode the body is joined to the hinge body by a FixedJoint and the usual
 * steering controls return. Each active physics step turns the turntable with a hinge motor,
 * pitches the boom through a configurable joint's target rotation, extends the boom through two
 * joints that share one target, and sets the rope length limit. Load pickup uses the same trigger
 * and Grab/Release handling as the dock crane.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityStandardAssets.CrossPlatformInput;

public class VehicleCraneTruck : VehicleBase, ITrigger
{
	/// <summary>
	/// Turntable hinge. Its motor target velocity is written every active physics step, and
	/// fixedJointBase is added to its GameObject.
	/// </summary>
	public HingeJoint hingeJoint;

	public HingeJoint hingeJoint2;

	public GameObject hingeJoint2GO;

	public ConfigurableJoint firstPartConfJoint;

	/// <summary>
	/// Lock between the turntable and the truck body. It is added only when missing and is
	/// destroyed as soon as a turn is held.
	/// </summary>
	[HideInInspector]
	public FixedJoint fixedJointHinge;

	[HideInInspector]
	public FixedJoint fixedJointBase;

	/// <summary>
	/// Body that driveFixedJoint connects to while driving.
	/// </summary>
	public Rigidbody hingeRigidbody;

	/// <summary>
	/// First boom extension stage. confJoint2 copies its target position, so both stages move
	/// together.
	/// </summary>
	public ConfigurableJoint confJoint1;

	public ConfigurableJoint confJoint2;

	/// <summary>
	/// Boom extension target. Awake sets it to 1, and each active step keeps it within
	/// 0..confJoint1's linear limit.
	/// </summary>
	public float currentZ;

	public Transform craneFocusPoint;

	public Transform carFocusPoint;

	/// <summary>
	/// Rope length limit, seeded from ropeJoint in Start and clamped to
	/// minRopeDistance..maxRopeDistance.
	/// </summary>
	private float m_fRopeExtension;

	public float RopeExtensionSpeed;

	public LoadBase currentLoad;

	public FixedJoint loadJoint;

	public Rigidbody hook;

	public Transform connect;

	/// <summary>
	/// Boom pitch in degrees about local X. It starts at -10 and is kept within -70..0.
	/// </summary>
	public float motorHinge;

	/// <summary>
	/// Shown only in crane mode.
	/// </summary>
	public GameObject[] supports;

	public float hingeForce;

	public GameObject tipGO;

	/// <summary>
	/// False means driving. The Mode button toggles it, and selection reapplies it.
	/// </summary>
	private bool craneMode;

	public float minRopeDistance = 3f;

	public float maxRopeDistance = 30f;

	public ConfigurableJoint ropeJoint;

	private bool touchesSomething;

	public Transform cross;

	public bool useAntiForce = true;

	/// <summary>
	/// Present only in drive mode, where it joins the truck body to hingeRigidbody.
	/// </summary>
	private FixedJoint driveFixedJoint;

	[HideInInspector]
	public PlaySoundResult forkSound;

	public override void OnVehicleSelect()
	{
		base.OnVehicleSelect();
		// Reapplying the stored mode makes the GUI, camera and constraints match the truck again
		// after another vehicle used them.
		SetMode(craneMode);
		// FixedUpdate eases this sound's pitch and volume; OnVehicleDeSelect stops it.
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

	public override void OnEnable()
	{
		base.OnEnable();
		// Paired with the removal in OnDisable so a disabled truck ignores GUI presses.
		GameGUIController.ButtonPressed += ButtonPressed;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		GameGUIController.ButtonPressed -= ButtonPressed;
	}

	public void OnTriggerEnterVehicle(Collider other)
	{
	}

	public void OnTriggerStayVehicle(Collider other)
	{
		// Same as the dock crane: skipped while a load is welded, so only a free hook can pick a
		// new target.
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

	public void OnTriggerExitVehicle(Collider other)
	{
		// Any LoadBase leaving clears currentLoad, even if it is not the tracked load.
		if (isActivated && loadJoint == null && other.attachedRigidbody != null)
		{
			LoadBase load = other.attachedRigidbody.gameObject.GetComponent<LoadBase>();
			if (load != null)
			{
				currentLoad = null;
			}
		}
	}

	/// <summary>
	/// Like the dock crane, only the selected truck reacts; presses made while another vehicle is
	/// selected are ignored.
	/// </summary>
	private void ButtonPressed(string pName)
	{
		if (!isActivated)
		{
			return;
		}
		// Release also drops a load that is only in reach, clearing currentLoad without any joint
		// to destroy.
		if (pName == "Release" && currentLoad != null)
		{
			DestroyJoint();
		}
		if (pName == "Grab" && loadJoint == null && currentLoad != null && currentLoad.isGrabable)
		{
			CreateJoint(currentLoad);
		}
		// Mode switching is handled even while a load is welded to the hook.
		if (pName == "Mode")
		{
			craneMode = !craneMode;
			SetMode(craneMode);
		}
	}

	/// <summary>
	/// Welds the load to the hook at connect's localPosition; unlike the dock crane, no sound is
	/// played.
	/// </summary>
	private void CreateJoint(LoadBase pLoad)
	{
		if (pLoad != null)
		{
			currentLoad = pLoad;
			loadJoint = hook.gameObject.AddComponent<FixedJoint>();
			loadJoint.connectedBody = pLoad.gameObject.GetComponent<Rigidbody>();
			loadJoint.anchor = connect.localPosition;
		}
	}

	private void SetSupportActive(bool pActive)
	{
		for (int i = 0; i < supports.Length; i++)
		{
			supports[i].SetActive(pActive);
		}
	}

	/// <summary>
	/// Applies one of the two modes to the supports, the GUI controls, the camera focus and the
	/// body. Both branches set the same buttons to opposite states, so switching back and forth
	/// leaves no control stuck on.
	/// </summary>
	private void SetMode(bool pMode)
	{
		SetSupportActive(pMode);
		Singleton<GameGUIController>.Instance.modeButton.SetActive(true);
		if (pMode)
		{
			// With alternative steering on, that GUI is toggled instead of the analog joystick.
			if (GameManager.Instance().alternativeSteering)
			{
				Singleton<GameGUIController>.Instance.SetAlternativeSteering(false, false);
			}
			else
			{
				Singleton<GameGUIController>.Instance.leftAnalogJoystick.SetActive(false);
			}
			Singleton<GameGUIController>.Instance.leftDigitalJoystick.SetActive(true);
			Singleton<GameGUIController>.Instance.upButton.SetActive(true);
			Singleton<GameGUIController>.Instance.downButton.SetActive(true);
			Singleton<GameGUIController>.Instance.plusButton.SetActive(true);
			Singleton<GameGUIController>.Instance.minusButton.SetActive(true);
			cameraProperties.cameraFocusPoint = craneFocusPoint;
			// Freezing all constraints keeps the truck body from moving or tipping while the crane
			// works.
			rb.constraints = RigidbodyConstraints.FreezeAll;
			if (driveFixedJoint != null)
			{
				UnityEngine.Object.Destroy(driveFixedJoint);
			}
			return;
		}
		if (GameManager.Instance().alternativeSteering)
		{
			Singleton<GameGUIController>.Instance.SetAlternativeSteering(true, false);
		}
		else
		{
			Singleton<GameGUIController>.Instance.leftAnalogJoystick.SetActive(true);
		}
		Singleton<GameGUIController>.Instance.leftDigitalJoystick.SetActive(false);
		Singleton<GameGUIController>.Instance.upButton.SetActive(false);
		Singleton<GameGUIController>.Instance.downButton.SetActive(false);
		Singleton<GameGUIController>.Instance.plusButton.SetActive(false);
		Singleton<GameGUIController>.Instance.minusButton.SetActive(false);
		cameraProperties.cameraFocusPoint = carFocusPoint;
		// The null check keeps repeated drive-mode calls from stacking several joints on the body.
		if (driveFixedJoint == null)
		{
			driveFixedJoint = gameObject.AddComponent<FixedJoint>();
			driveFixedJoint.connectedBody = hingeRigidbody;
		}
		rb.constraints = RigidbodyConstraints.None;
	}

	public override void OnDrawGizmos()
	{
		base.OnDrawGizmos();
	}

	/// <summary>
	/// Sets the starting boom pose before physics runs: pitch -10 degrees, and extension 1 clamped
	/// in case the joint limit is below 1.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		motorHinge = -10f;
		firstPartConfJoint.targetRotation = Quaternion.Euler(motorHinge, 0f, 0f);
		currentZ = 1f;
		currentZ = Mathf.Clamp(currentZ, 0f, confJoint1.linearLimit.limit);
		confJoint1.targetPosition = new Vector3(0f, 0f, currentZ);
		confJoint2.targetPosition = confJoint1.targetPosition;
	}

	public override void Start()
	{
		base.Start();
		m_fRopeExtension = ropeJoint.linearLimit.limit;
	}

	/// <summary>
	/// loadJoint compares equal to null once Unity has destroyed it, which the loadJoint == null
	/// checks depend on; unlike the dock crane, no sound is played.
	/// </summary>
	private void DestroyJoint()
	{
		UnityEngine.Object.Destroy(loadJoint);
		currentLoad = null;
	}

	/// <summary>
	/// Runs each frame instead of each physics step. It mirrors the dock crane's button logic, but
	/// leaves the hook's sleep state alone.
	/// </summary>
	public override void Update()
	{
		base.Update();
		cross.transform.rotation = Quaternion.LookRotation(-Vector3.up, transform.forward);
		if (!isActivated)
		{
			return;
		}
		if (currentLoad != null && loadJoint == null)
		{
			Singleton<GameGUIController>.Instance.grabButton.SetActive(true);
			Singleton<GameGUIController>.Instance.releaseButton.SetActive(false);
		}
		if (currentLoad != null && loadJoint != null)
		{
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

	private void SetFixedJointBase()
	{
		// Adds the lock only if none exists, so repeated calls keep a single joint.
		if (fixedJointBase == null)
		{
			fixedJointBase = hingeJoint.gameObject.AddComponent<FixedJoint>();
			fixedJointBase.connectedBody = rb;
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
		// Same horizontal pull as the dock crane, but measured from tipGO, with gain 20 and cap
		// 7.5. An offset of 0.3 gives 6, and any offset above 0.375 is capped.
		if (useAntiForce)
		{
			Vector3 ropeTop = tipGO.transform.position;
			ropeTop.y = 0f;
			Vector3 ropeBottom = ropeJoint.gameObject.transform.position;
			ropeBottom.y = 0f;
			Vector3 hookDir = ropeBottom - ropeTop;
			hookDir = hookDir.normalized;
			float distance = Vector3.Distance(ropeBottom, ropeTop);
			Vector3 force = -hookDir * 20f * distance;
			force = Vector3.ClampMagnitude(force, 7.5f);
			hook.AddForce(force, ForceMode.Acceleration);
		}
		if (CrossPlatformInputManager.GetButton("Down"))
		{
			// Rope length is bounded only by the clamp further down.
			m_fRopeExtension += Time.deltaTime * RopeExtensionSpeed;
			playSound = true;
		}
		if (CrossPlatformInputManager.GetButton("Up"))
		{
			m_fRopeExtension -= Time.deltaTime * RopeExtensionSpeed;
			playSound = true;
		}
		// If both are held, Right wins, since it is checked last.
		float turnSpeed = 0f;
		if (CrossPlatformInputManager.GetButton("Digital_Left"))
		{
			turnSpeed = -15f;
			playSound = true;
		}
		if (CrossPlatformInputManager.GetButton("Digital_Right"))
		{
			turnSpeed = 15f;
			playSound = true;
		}
		// Any turn destroys the base lock so the hinge motor can rotate the turntable.
		if (turnSpeed != 0f && fixedJointBase != null)
		{
			UnityEngine.Object.Destroy(fixedJointBase);
		}
		// JointMotor is a struct and must be assigned back. Writing zero when no turn is held
		// makes the motor stop the turntable instead of keeping the last speed.
		JointMotor motor = hingeJoint.motor;
		motor.targetVelocity = turnSpeed;
		hingeJoint.motor = motor;
		if (CrossPlatformInputManager.GetButton("Digital_Up"))
		{
			// Changes pitch at 10 degrees per second; Up makes it more negative.
			motorHinge -= Time.deltaTime * 10f;
			playSound = true;
		}
		if (CrossPlatformInputManager.GetButton("Digital_Down"))
		{
			motorHinge += Time.deltaTime * 10f;
			playSound = true;
		}
		motorHinge = Mathf.Clamp(motorHinge, -70f, 0f);
		firstPartConfJoint.targetRotation = Quaternion.Euler(motorHinge, 0f, 0f);
		if (CrossPlatformInputManager.GetButton("Plus"))
		{
			// Extends or retracts the boom at 2 units per second.
			currentZ += Time.deltaTime * 2f;
			playSound = true;
		}
		if (CrossPlatformInputManager.GetButton("Minus"))
		{
			currentZ -= Time.deltaTime * 2f;
			playSound = true;
		}
		// Unlike the dock trolley, the range is one-sided, from 0 up to the limit.
		currentZ = Mathf.Clamp(currentZ, 0f, confJoint1.linearLimit.limit);
		confJoint1.targetPosition = new Vector3(0f, 0f, currentZ);
		confJoint2.targetPosition = confJoint1.targetPosition;
		m_fRopeExtension = Mathf.Clamp(m_fRopeExtension, minRopeDistance, maxRopeDistance);
		// Copy, change and assign back, because SoftJointLimit is a struct.
		SoftJointLimit linearLimit = ropeJoint.linearLimit;
		linearLimit.limit = m_fRopeExtension;
		ropeJoint.linearLimit = linearLimit;
		touchesSomething = false;
		if (forkSound != null)
		{
			forkSound.ActingVariation.VarAudio.pitch = Mathf.Lerp(forkSound.ActingVariation.VarAudio.pitch, playSound ? 1.2f : 0.6f, Time.deltaTime * 2f);
			// The idle volume target is 0, so the sound fades out instead of idling.
			forkSound.ActingVariation.VarAudio.volume = Mathf.Lerp(forkSound.ActingVariation.VarAudio.volume, playSound ? 1f : 0f, Time.deltaTime * 2f);
		}
	}
}
