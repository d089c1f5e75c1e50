/*
 * Drives a wheeled vehicle from the on-screen left joystick or, when alternative steering is on,
 * from four buttons, and applies the result as steering angles, torque and brake to each axle's
 * wheels every physics step. The static GameGUIController joystick events only store the latest
 * stick values in fields. FixedUpdate reads those fields, turns the stick direction into a
 * steering error against the vehicle's heading, and picks forward or reverse. OnVehicleSelect and
 * OnVehicleDeSelect start and stop exhaust particles and the engine sound, whose pitch FixedUpdate
 * then follows from wheel RPM. Collisions while activated play a crash sound and shake the camera
 * by impact energy.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using PathologicalGames;
using UnityStandardAssets.CrossPlatformInput;

public interface IReleaseLoad
{
	void ReleaseLoad(LoadBase pLoad);
}


public class VehicleBase : MonoBehaviour, IReleaseLoad, IDeactiveVehicle {

	[ HideInInspector]
	public Rigidbody rb;
	
	[PreFabOverride]
	public bool canBeActivated = true;
	
	/// <summary>
	/// True means reverse drive in this code: positive motor torque, the maxRPMBack limit and
	/// backlights on. FixedUpdate flips it when the stick points too far from the current heading.
	/// </summary>
	[ HideInInspector]
	public bool driveBack = true;

	public bool useIgnitionSound = true;
	
	public List<AxleInfo> axleInfos;
	public VehicleProperties vehicleProperties;

	[ HideInInspector]
	public CameraFocusPoint cameraProperties;

	[ HideInInspector]
	public bool isActivated = false;

	[ HideInInspector]
	public float motor;

	[ HideInInspector]
	public float steering;
	
	/// <summary>
	/// Steering error in degrees beyond which joystick mode swaps between forward and reverse
	/// instead of steering; with 135, a stick more than 135 degrees off the heading flips
	/// direction.
	/// </summary>
	[ HideInInspector]
	public float globalSteerMax = 135;
	
	[ HideInInspector]
	public bool LJSActive;
	
	[ HideInInspector]
	public bool LJSActiveOld;
	
	[ HideInInspector]
	public float LJSHorizontal;
	
	[ HideInInspector]
	public float LJSVertical;
	
	/// <summary>
	/// Stick direction in degrees in [0, 360) from CalculateAngle, or 0 while the stick is
	/// released.
	/// </summary>
	[ HideInInspector]
	public float LJSAngle;
	
	/// <summary>
	/// Dead-zone gate: while true, stick deflections under 0.4 are ignored. It is cleared on the
	/// first larger deflection and set again when the stick is released or the vehicle is inactive.
	/// </summary>
	private bool firstPress = true;
	private Vector2  stick = Vector2.zero;
	private Vector3  wheelAngles = Vector3.zero;
	
	public GameObject[] backlights;
	
	
	public GameGUIConfig vehicleGUI;
	public ParticleSystem[] exhausts;
	
	public ENGINESOUNDTYPE engineSoundType;

	public CarSelect myCarSelect;
	
	private float dist;
	
	private float stickMagnitude;
	
	/// <summary>
	/// Kept from OnVehicleSelect so FixedUpdate can set the engine pitch and OnVehicleDeSelect can
	/// stop the sound; that method also clears it.
	/// </summary>
	[ HideInInspector]
	public PlaySoundResult engineSoundResult;
	[ HideInInspector]
	public PlaySoundResult crashSoundResult;

	/// <summary>
	/// Does nothing here; VehicleController offers every load release to all vehicles, and only
	/// subclasses that hold loads override it.
	/// </summary>
	public virtual void ReleaseLoad(LoadBase pLoad){}

	public virtual void OnVehicleSelect()
	{
		// Sets the controller's craneSelected flag to whether this vehicle is one of the crane
		// types.
		Singleton<VehicleController>.Instance.CheckCrane(this);
		SetExhaust(true);
		
		Transform cloneSpark = PoolManager.Pools[ "Particles"].Spawn( "Spark"  );
		cloneSpark.position = cameraProperties.cameraFocusPoint.position;
		
		if (GameManager.Instance().useSound)
		{
		if(useIgnitionSound)MasterAudio.PlaySound("ignition");
		
		// The engine sound is looked up by the enum value's name.
		engineSoundResult = MasterAudio.PlaySound(engineSoundType.ToString());
		}
		
	}

	/// <summary>
	/// Counterpart of OnVehicleSelect: exhausts off and the engine sound stopped.
	/// </summary>
	public virtual void OnVehicleDeSelect()
	{
		SetExhaust(false);
		if (engineSoundResult != null)
		{
			engineSoundResult.ActingVariation.Stop();
			engineSoundResult = null;
		}
	}

	/// <summary>
	/// A destroyed vehicle is no longer driven: deactivated, deselected and its select marker hidden.
	/// When it was the focused vehicle it hands over as the TNT's MakeDestruction does.
	/// </summary>
	public virtual void DeactivateVehicle()
	{
		if (Singleton<CameraController>.Instance.currentFocusVehicle == this)
		{
			// SetDummy runs before the focus changes because it reads the still-focused vehicle,
			// placing the dummy at this vehicle's focus point and copying its zoom.
			Singleton<GameGUIController>.Instance.SetGUI(null, true);
			Singleton<VehicleController>.Instance.SetDummy();
			Singleton<CameraController>.Instance.currentFocusVehicle = Singleton<VehicleController>.Instance.vehicleDummy;
		}
		isActivated = false;
		canBeActivated = false;
		OnVehicleDeSelect();
		if (myCarSelect != null)
		{
			myCarSelect.gameObject.SetActive(false);
		}
	}

	public virtual void SetExhaust(bool pOn)
	{
	for(int i = 0;i<exhausts.Length;i++)
	{
		if (pOn)
		{
			exhausts[i].Play();
		}
		else
		{
			exhausts[i].Stop();
		}
	}
	}
	
	public virtual void OnDrawGizmos()
	{
	
	}
	
	public virtual void OnEnable()
	{
		// The events are static, so OnDisable must remove these handlers or a disabled or
		// destroyed vehicle keeps receiving stick values. Removing a new delegate for the same
		// method and instance matches the one added here.
		GameGUIController.LeftJoyStickHorizontal +=  new GameGUIController.GUIActionFloat(LeftJoyStickHorizontal);
		GameGUIController.LeftJoyStickVertical +=  new GameGUIController.GUIActionFloat(LeftJoyStickVertical);
		GameGUIController.LeftJoyStickActive +=  new GameGUIController.GUIActionBool(LeftJoyStickActive);
	}
	
	public virtual void OnDisable()
	{
		GameGUIController.LeftJoyStickHorizontal -=  new GameGUIController.GUIActionFloat(LeftJoyStickHorizontal);
		GameGUIController.LeftJoyStickVertical -=  new GameGUIController.GUIActionFloat(LeftJoyStickVertical);
		GameGUIController.LeftJoyStickActive -=  new GameGUIController.GUIActionBool(LeftJoyStickActive);
	}
	
	private void LeftJoyStickActive( bool pState )
	{
		this.LJSActive = pState;
	}	
	
	private void LeftJoyStickHorizontal( float pValue )
	{
		this.LJSHorizontal = pValue;
	}
	
	
	private void LeftJoyStickVertical( float pValue )
	{
		this.LJSVertical = pValue;
	}

	public virtual void Awake()
	{
		rb = GetComponent<Rigidbody>();
		cameraProperties = gameObject.GetComponent<CameraFocusPoint>();
		
		SetExhaust(false);
	}

	public virtual void  Start ( ){
		// An assigned centerOfMass transform wins; otherwise the fixed offset from the properties
		// is used.
		if(vehicleProperties.centerOfMass == null)GetComponent<Rigidbody>().centerOfMass = vehicleProperties.centerOfMassOffset;
		else GetComponent<Rigidbody>().centerOfMass = vehicleProperties.centerOfMass.localPosition;
		
		LJSActiveOld = LJSActive;
		
		if (canBeActivated)
		{
			// Only vehicles that can be activated get a GUI marker.
			Singleton<GameGUIController>.Instance.MakeMarker(this);
		}
		
		for(int i = 0;i<backlights.Length;i++)
		{
			backlights[i].SetActive(false);
		}
	}
	/// <summary>
	/// Converts the stick vector into an angle in [0, 360): stick down gives 0, left 90, up 180 and
	/// right 270. Example: h = 0, v = 1 gives -90 - 90 = -180, wrapped to 180.
	/// </summary>
	public void CalculateAngle()
	{
		LJSAngle = -Mathf.Atan2(LJSVertical, LJSHorizontal) * Mathf.Rad2Deg -90;
		if(LJSAngle < 0)LJSAngle += 360;
	}
	/// <summary>
	/// Opposite direction of an angle in [0, 360): 90 gives 270 and 270 gives 90.
	/// </summary>
	public float GetAngleInv(float pAngle)
	{
		float newAngle = pAngle - 180;
		if(newAngle < 0)newAngle += 360;
		return newAngle;
	}
	
	/// <summary>
	/// Adds an offset and wraps a negative sum once by 360, so 10 + (-30) gives 340; a sum above
	/// 360 is returned as is and left to the later wrap of the steering error.
	/// </summary>
	public float AddAngle(float pAngle, float pAdd)
	{
		float newAngle = pAngle + pAdd;
		if(newAngle < 0)newAngle += 360;
		return newAngle;
	}
	
	/// <summary>
	/// Moves and turns every child of the wheel collider to the collider's simulated world pose; a
	/// collider without children is left alone.
	/// </summary>
	public void ApplyLocalPositionToVisuals(WheelCollider collider)
	{
		if (collider.transform.childCount == 0) {
			return;
		}
	 
		Vector3 position;
		Quaternion rotation;
		collider.GetWorldPose(out position, out rotation);
		foreach(Transform visualWheel in collider.transform){
			visualWheel.transform.position = position;
			visualWheel.transform.rotation = rotation;
		}
	}
	public virtual void MakeSound()
	{
		
	}
	public virtual void Update () {
		
	}

	public virtual void FixedUpdate()
	{
		if(LJSActive)CalculateAngle();
		else
		LJSAngle = 0;
		// Read before the steering logic so that only its z is replaced when the arrow is updated
		// below.
		Vector3 newEuler = Singleton<GameGUIController>.Instance.joystickLeftDirection.rectTransform.eulerAngles;
		if(GameManager.Instance().alternativeSteering == false)
		{

		
		if(LJSActive && isActivated)
		{
			stick.x = LJSHorizontal;
			stick.y = LJSVertical;
			stickMagnitude = stick.magnitude;
			dist = stickMagnitude;
			
			// Below 0.4 on the first press the whole step returns, leaving wheel torques, brakes
			// and the GUI arrow as the last step set them. Once past it, small deflections still
			// drive at reduced torque.
			if(dist < 0.4f && firstPress)
			{
				return;
			}
			firstPress = false;
			LJSAngle = AddAngle(LJSAngle,cameraProperties.angleAdd);
			LJSActiveOld = LJSActive;
			
				if(driveBack)
				{
					// Steering error in degrees between target direction and current heading; in
					// reverse the target is flipped so the rear points at it.
					steering = -GetAngleInv(LJSAngle)+this.transform.eulerAngles.y;
				}
				else
				{
					steering = LJSAngle-this.transform.eulerAngles.y;
				}
				// Wraps the error into [-180, 180] so the shorter way round is used.
				if(steering<-180)steering += 360;
				if(steering>180)steering -= 360;
				
				// Example: heading 0, stick up (180), driving forward gives an error of 180, past
				// 135, so driveBack becomes true. Recomputed below, the flipped target 0 gives an
				// error of 0 and the vehicle backs straight.
				if(steering<-globalSteerMax ||steering>globalSteerMax)
				{
					driveBack = !driveBack;
				}
				
				for(int i = 0;i<backlights.Length;i++)
				{
					backlights[i].SetActive(driveBack);
				}
				
				// The error is computed again because driveBack may just have flipped, then
				// clamped to the vehicle's steering range. Torque scales with stick deflection and
				// its sign sets the direction.
				if(driveBack)
				{
					motor = vehicleProperties.maxMotorTorque * stickMagnitude;
					steering = -GetAngleInv(LJSAngle)+this.transform.eulerAngles.y;
					if(steering<-180)steering += 360;
					if(steering>180)steering -= 360;
					steering = Mathf.Clamp(steering,-vehicleProperties.maxSteeringAngle,vehicleProperties.maxSteeringAngle);
				}
				else
				{
					motor = -vehicleProperties.maxMotorTorque * stickMagnitude;
					steering = LJSAngle-this.transform.eulerAngles.y;
					if(steering<-180)steering += 360;
					if(steering>180)steering -= 360;
					steering = Mathf.Clamp(steering,-vehicleProperties.maxSteeringAngle,vehicleProperties.maxSteeringAngle);
				}
		}
		else
		{
			// A released stick or an inactive vehicle stops drive and steering and re-arms the
			// dead zone.
			motor = 0;
			steering = 0;
			firstPress = true;
		}
		}
		else
		{
		if(isActivated)
		{
		// Button mode: motor and steering ease toward their limits by Lerp with t = 10 times the
		// step time and drop to zero at once when released. With a 0.02 s physics step each step
		// closes 20 percent of the gap. When opposite buttons are both held, Down and Right are
		// applied last.
		if(CrossPlatformInputManager.GetButton("UpAlternative"))
		{
		driveBack = false;
		motor = Mathf.Lerp(motor,-vehicleProperties.maxMotorTorque,Time.deltaTime*10);
		}
		if(CrossPlatformInputManager.GetButton("DownAlternative"))
		{	driveBack = true;
		motor = Mathf.Lerp(motor,vehicleProperties.maxMotorTorque,Time.deltaTime*10);}
		
		if(!CrossPlatformInputManager.GetButton("UpAlternative") && !CrossPlatformInputManager.GetButton("DownAlternative"))
		{
		motor = 0;
		}
		
		if(CrossPlatformInputManager.GetButton("LeftAlternative"))
		{ steering = Mathf.Lerp(steering,-vehicleProperties.maxSteeringAngle,Time.deltaTime*10);}
		if(CrossPlatformInputManager.GetButton("RightAlternative"))
		{ steering = Mathf.Lerp(steering,vehicleProperties.maxSteeringAngle,Time.deltaTime*10);}
		
		if(!CrossPlatformInputManager.GetButton("LeftAlternative") && !CrossPlatformInputManager.GetButton("RightAlternative"))
		{
		steering = 0;
		}
		
		for(int i = 0;i<backlights.Length;i++)
		{
			backlights[i].SetActive(driveBack);
		}
			
		
		}
		else
		{
		motor = 0;
		steering = 0;
		}
		}
		if(isActivated)
		{
		newEuler.z = -this.transform.eulerAngles.y + cameraProperties.angleAdd;
		Singleton<GameGUIController>.Instance.joystickLeftDirection.rectTransform.eulerAngles = newEuler; 
		}
		if(engineSoundResult != null)
		engineSoundResult.ActingVariation.VarAudio.pitch = Mathf.Abs((axleInfos[0].leftUniWheel.RPM / vehicleProperties.maxRPM))+1;
		
		foreach ( AxleInfo axleInfo in axleInfos ) {
			if ( axleInfo.steering ) {
				float steerAngle = steering;
				if(axleInfo.inverseSteering)steerAngle *= -1;
				wheelAngles.y = steerAngle * axleInfo.steeringFactor;
				axleInfo.leftUniWheel.transform.localEulerAngles = wheelAngles;
				axleInfo.rightUniWheel.transform.localEulerAngles = wheelAngles;
			}
			if ( axleInfo.motor ) {
				if(motor == 0){
					// No throttle means both wheels brake at 50 times brakeTorque.
					axleInfo.leftUniWheel.axisBrake = vehicleProperties.brakeTorque*50;
					axleInfo.rightUniWheel.axisBrake = vehicleProperties.brakeTorque*50;
					axleInfo.leftUniWheel.axisTorque = 0;
					axleInfo.rightUniWheel.axisTorque = 0;
				}
				else{
					float motorTorque = motor;
					if(driveBack == false)
					{
						// The RPM cap depends on direction: maxRPM forward, maxRPMBack in reverse.
						axleInfo.leftUniWheel.maximumRPM = vehicleProperties.maxRPM/1;
						axleInfo.rightUniWheel.maximumRPM = vehicleProperties.maxRPM/1;
					}
					else
					{
						axleInfo.leftUniWheel.maximumRPM = vehicleProperties.maxRPMBack/1;
						axleInfo.rightUniWheel.maximumRPM = vehicleProperties.maxRPMBack/1;
					}
					if(motorTorque != 0)
					{
					// A wheel still turning against the requested direction is braked at 1.5 times
					// the normal brake instead of driven. The RPM != 0 test matters because
					// Mathf.Sign(0) is 1. Example: motor -200 with RPM +30 brakes; at RPM 0,
					// torque -10000 is applied.
					if(Mathf.Sign(axleInfo.leftUniWheel.RPM) != Mathf.Sign(motorTorque) && axleInfo.leftUniWheel.RPM != 0)
					{
						axleInfo.leftUniWheel.axisBrake = vehicleProperties.brakeTorque*50*1.5f;
						axleInfo.leftUniWheel.axisTorque = 0;
					}
					else
					{
						axleInfo.leftUniWheel.axisTorque = motorTorque*50;
						axleInfo.leftUniWheel.axisBrake = 0;
					}
					
					if(Mathf.Sign(axleInfo.rightUniWheel.RPM) != Mathf.Sign(motorTorque) && axleInfo.rightUniWheel.RPM != 0)
					{
						axleInfo.rightUniWheel.axisBrake = vehicleProperties.brakeTorque*50*1.5f;
						axleInfo.rightUniWheel.axisTorque = 0;
					}
					else
					{
						axleInfo.rightUniWheel.axisTorque = motorTorque*50;
						axleInfo.rightUniWheel.axisBrake = 0;
					}
					}
					else
					{
					axleInfo.leftUniWheel.axisTorque = motorTorque*50;
					axleInfo.rightUniWheel.axisTorque = motorTorque*50;
					axleInfo.leftUniWheel.axisBrake = 0;
					axleInfo.rightUniWheel.axisBrake = 0;
					}
				}
            }
	    }
		LJSActiveOld = LJSActive;
	}
	
	
	
	
	
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		if(isActivated == false)return;
		
		// Impact speed is the velocity relative to another rigidbody, with both masses summed, or
		// twice the vehicle's own velocity against a collider without a rigidbody.
		Vector3 relVel =  rb.velocity;
		
		float cobjMass = rb.mass;
		
		if(collision.collider.attachedRigidbody != null)
		{
			relVel -= collision.collider.attachedRigidbody.velocity;
			cobjMass += collision.collider.attachedRigidbody.mass;
		}else
		{
			relVel *= 2;
		}
		
		// Energy is scaled by 1.5 and capped at 100, so volume lies in [0, 1]. Example: energy 60
		// gives volume 0.6, which plays the crash sound (over 0.2) and shakes the camera with 0.12
		// (over 0.3).
		float energy = Misc.KineticEnergy(relVel, cobjMass)*1.5f;
		
		energy = Mathf.Clamp(energy, 0f, 100f);
		
		float soundVol = energy/100f;
		
		if(soundVol > 0.2f)
		crashSoundResult = MasterAudio.PlaySound("vehicle_crash_small_new", soundVol);
		
		if(soundVol > 0.3f)
		Singleton<CameraController>.Instance.MakeShake(soundVol/5f, soundVol/5);
	}
	
	public virtual void OnCollisionStay(Collision collision)
	{
		if(isActivated == false)return;
	}
	
	public virtual void OnCollisionExit(Collision collision){
		if(isActivated == false)return;
	}
}
