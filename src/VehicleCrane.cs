/*
 * Moves a confJoint target, a hingeJoint motor and a rope length from buttons while activated, and
 * lets the hook latch onto loads with a FixedJoint. While nothing is attached, trigger callbacks
 * pick a grabbable, non-kinematic load as currentLoad. The GUI Grab and Release buttons then
 * create or destroy the joint, and MyUpdate shows the matching button. FixedUpdate does not call
 * the base version, so no wheel drive or joystick steering runs. Instead it pulls the hook under
 * confJoint, applies the rope and joint targets, and eases the engine sound between idle and
 * working.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using PathologicalGames;
using UnityStandardAssets.CrossPlatformInput;

public class VehicleCrane : VehicleBase, ITrigger
{
	public float RopeExtensionSpeed = 3;
	
	public HingeJoint hingeJoint;
	public ConfigurableJoint confJoint;
	
	/// <summary>
	/// Current rope length limit, seeded from ropeJoint in Start and clamped to [minRopeDistance,
	/// maxRopeDistance] every active step.
	/// </summary>
	private float m_fRopeExtension;
	private float currentZ;
	
	public Transform connect;
	public LoadBase currentLoad;
	public FixedJoint loadJoint;
	
	public Rigidbody hook;
	public ConfigurableJoint ropeJoint;
	
	private bool touchesSomething;
	public Transform cross;
	public LayerMask layerMask;
	
	[PreFabOverride]
	public float minRopeDistance = 3;
	[PreFabOverride]
	public float maxRopeDistance = 30;
	
	private RaycastHit hit;
	
	/// <summary>
	/// Swaps which of Digital_Left and Digital_Right gives positive hinge velocity.
	/// </summary>
	private bool revertSteering = true;

	
	/// <summary>
	/// Acts only when the given load is the one this crane holds or has selected.
	/// </summary>
	public override void ReleaseLoad(LoadBase pLoad)
	{
		if(currentLoad == pLoad && currentLoad != null)
		{
			DestroyJoint();
		}
	}
	
	
	public override void OnEnable()
	{
		base.OnEnable();
		GameGUIController.ButtonPressed +=  new GameGUIController.GUIActionString(ButtonPressed);
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		GameGUIController.ButtonPressed -=  new GameGUIController.GUIActionString(ButtonPressed);
	}
	
	public override void OnVehicleSelect()
	{
		base.OnVehicleSelect();
		if(engineSoundResult != null)
		{
		// These idle values match what FixedUpdate eases back to when no control is used.
		engineSoundResult.ActingVariation.VarAudio.pitch = (0.6f);
		engineSoundResult.ActingVariation.VarAudio.volume = (0.4f);
		}
		if(GameManager.Instance().alternativeSteering)Singleton<GameGUIController>.Instance.SetAlternativeSteering(false,false);
	}
	
	private void ButtonPressed(string pName)
	{
		if(isActivated == false)return;
		
		if(pName == "Release" && currentLoad != null)
		{
			DestroyJoint();
		}
		
		// Grab needs a candidate load and no existing joint, so a second joint is never added.
		if(pName == "Grab" && loadJoint == null && currentLoad != null && currentLoad.isGrabable)
		{
			CreateJoint(currentLoad);
		}
	}
	
	private void DestroyJoint()
	{
		GameObject.Destroy(loadJoint);
		currentLoad = null;
		
		MasterAudio.PlaySound("hookconnect");
	}
	
	private void CreateJoint(LoadBase pLoad)
	{
		if(pLoad == null)return;
		currentLoad = pLoad;
		// The joint sits on the hook and connects to the load's Rigidbody; DestroyJoint removes
		// this component.
		loadJoint = hook.gameObject.AddComponent<FixedJoint>();
		loadJoint.connectedBody = pLoad.gameObject.GetComponent<Rigidbody>();
		loadJoint.anchor = connect.localPosition;
		MasterAudio.PlaySound("hookconnect");
	}
	
	public void OnTriggerEnterVehicle(Collider other)
	{
	}
	
	public void OnTriggerStayVehicle(Collider other)
	{
		if(isActivated == false || loadJoint != null)return;
		
		if(other.attachedRigidbody == null)return;
		
		LoadBase load = other.attachedRigidbody.gameObject.GetComponent<LoadBase>();
	
		if(load == null)return;
		
		if(load.isGrabable == false)return;
		
		// Kinematic loads are not selected; among qualifying colliders, the last one reported
		// wins.
		if(load.r.isKinematic == false)
		{
		currentLoad = load;
		}
		
	}
	
	public void OnTriggerExitVehicle(Collider other)
	{
		if(isActivated == false || loadJoint != null)return;
		
		if(other.attachedRigidbody == null)return;
		
		LoadBase load = other.attachedRigidbody.gameObject.GetComponent<LoadBase>();
	
		if(load == null)return;
	
		// Clears the selection when any load leaves, even one other than currentLoad.
		currentLoad = null;
	}
	public override void OnDrawGizmos()
	{
		base.OnDrawGizmos();
		if (Application.isPlaying)
		{	
			return;
		}
		
	}
	
	public override void Start()
	{
		base.Start();
		m_fRopeExtension = ropeJoint.linearLimit.limit;
	}
	
	public void MyUpdate()
	{
		// Runs before the activation check in FixedUpdate, so the cross faces straight down,
		// aligned with the vehicle's forward, on every crane.
		cross.transform.rotation = Quaternion.LookRotation(-Vector3.up, this.transform.forward);
		
		if(isActivated)
		{
		if(currentLoad != null && loadJoint == null)
		{
			Singleton<GameGUIController>.Instance.grabButton.SetActive(true);
			Singleton<GameGUIController>.Instance.releaseButton.SetActive(false);
		}
		if(currentLoad != null && loadJoint != null)
		{
			// A held load that has become kinematic is released.
			if(currentLoad.r.isKinematic)
			{
				
				DestroyJoint();
			}
			Singleton<GameGUIController>.Instance.grabButton.SetActive(false);
			Singleton<GameGUIController>.Instance.releaseButton.SetActive(true);
		}
		if(currentLoad == null && loadJoint == null)
		{
			Singleton<GameGUIController>.Instance.grabButton.SetActive(false);
			Singleton<GameGUIController>.Instance.releaseButton.SetActive(false);
		}
		}
			
	}

	public override void FixedUpdate()
	{
		MyUpdate();
		
		bool playSound = false;
		
		if(isActivated == false)return;
		
		Vector3 ropeTop = confJoint.gameObject.transform.position;
		ropeTop.y = 0;
		Vector3 ropeBottom = ropeJoint.gameObject.transform.position;
		ropeBottom.y = 0;
		Vector3 hookDir = ropeBottom - ropeTop;
		hookDir = hookDir.normalized;
		float distance = Vector3.Distance(ropeBottom,ropeTop);
		// Horizontal spring pulling the hook back under confJoint at 20 per unit of offset, capped
		// at 15. Example: an offset of 0.5 gives 10, and 1.0 gives 20, capped to 15.
		Vector3 springForce = (-hookDir*20)*distance;
		springForce = Vector3.ClampMagnitude(springForce,15);
		hook.AddForce(springForce, ForceMode.Acceleration);
		
	
		
		if( CrossPlatformInputManager.GetButton("Down") ) 
		{

			float hookDistance = Vector3.Distance(confJoint.gameObject.transform.position,hook.gameObject.transform.position);
			// Rope pays out only while its limit exceeds the actual hook distance by less than 2.
			// Example: limit 10 with the hook 8.5 away leaves a gap of 1.5, so it grows; with the
			// hook 7.9 away the gap is 2.1 and it stops.
			if(m_fRopeExtension-hookDistance<2f)m_fRopeExtension += Time.deltaTime * RopeExtensionSpeed;
			playSound = true;
		}
		
		if( CrossPlatformInputManager.GetButton("Up") ) 
		{
			m_fRopeExtension -= Time.deltaTime * RopeExtensionSpeed;
			playSound = true;
		}
		
		float torque = 0;
		if( CrossPlatformInputManager.GetButton("Digital_Down") ) 
		{
			// currentZ moves 3.5 units per second and is clamped to plus or minus confJoint's own
			// linear limit before becoming its target position.
			currentZ -= Time.deltaTime * 3.5f;
			playSound = true;
		}
		if( CrossPlatformInputManager.GetButton("Digital_Up") ) 
		{
			playSound = true;
			currentZ += Time.deltaTime * 3.5f;
		}
		
		if( CrossPlatformInputManager.GetButton("Digital_Left") ) 
		{
			// Right is checked last, so it wins when both are held; with neither held, the target
			// velocity is set to 0.
			torque = revertSteering ? -10 : 10;
			playSound = true;
		}
		if( CrossPlatformInputManager.GetButton("Digital_Right") ) 
		{
			torque = revertSteering ? 10 : -10;
			playSound = true;
		}
		
		JointMotor motor = hingeJoint.motor;
		motor.targetVelocity = torque;
		hingeJoint.motor = motor;
		
		currentZ = Mathf.Clamp(currentZ, -confJoint.linearLimit.limit, confJoint.linearLimit.limit);
		
		confJoint.targetPosition = new Vector3(0,0,currentZ);
		
		m_fRopeExtension = Mathf.Clamp(m_fRopeExtension, minRopeDistance, maxRopeDistance);
		SoftJointLimit linearLimit = ropeJoint.linearLimit;
		linearLimit.limit = m_fRopeExtension;
		ropeJoint.linearLimit = linearLimit;

		touchesSomething = false;
		
		if(engineSoundResult != null)
		{
		// Any control input eases pitch toward 1.2 and volume toward 1, otherwise toward 0.6 and
		// 0.4, at a rate of 2 per second.
		engineSoundResult.ActingVariation.VarAudio.pitch = (Mathf.Lerp(engineSoundResult.ActingVariation.VarAudio.pitch, playSound ? 1.2f : 0.6f,Time.deltaTime*2)  );
		engineSoundResult.ActingVariation.VarAudio.volume = (Mathf.Lerp(engineSoundResult.ActingVariation.VarAudio.volume, playSound ? 1f : 0.4f,Time.deltaTime*2)  );
		}
	}
} 
