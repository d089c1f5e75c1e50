/*
 * Drives like any VehicleBase and, while activated, also moves two configurable joints, h and s,
 * toward target angles from the Up/Down and Plus/Minus buttons.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using PathologicalGames;
using UnityStandardAssets.CrossPlatformInput;

public class VehicleBulldozer : VehicleBase {
	
	public ConfigurableJoint h;
	public ConfigurableJoint s;
	
	private float gabelAngle = -10;
	private float schaufelAngle = -10;
	
	
	public override void Awake()
	{
		base.Awake();
		// Every rigidbody in the hierarchy, including the vehicle body, gets 100 solver iterations
		// and an angular velocity cap of 1 radian per second.
		Rigidbody[] allRbs = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody rb in allRbs)
		{
			rb.solverIterationCount = 100;
			rb.maxAngularVelocity = 1;
		}
	
	s.targetRotation = Quaternion.Euler(schaufelAngle, 0, 0f);
	h.targetRotation = Quaternion.Euler(gabelAngle, 0, 0f);
	}
	
	public override void  Start ( ){
			base.Start();
	}
	// Update is called once per frame
	public override void Update () {
		base.Update();
		if(isActivated)
		{
		}
	}

public override void FixedUpdate()
{
		// Wheel driving runs first; the joint targets change only while activated.
		base.FixedUpdate();
		if(isActivated == false)return;
		
		if ( CrossPlatformInputManager.GetButton("Down") )
		{
			// Each held button moves the angle 0.5 degrees per physics step, clamped to the
			// joint's low and high X limits; at 50 steps per second that is 25 degrees per second.
			gabelAngle += 0.5f;
			if(gabelAngle > h.highAngularXLimit.limit)
			{
				gabelAngle = h.highAngularXLimit.limit;
			}
		}
		
		if ( CrossPlatformInputManager.GetButton("Up") ) {
			gabelAngle -= 0.5f;
			if(gabelAngle < h.lowAngularXLimit.limit)
			{
				gabelAngle = h.lowAngularXLimit.limit;
			}
		}
		h.targetRotation = Quaternion.Euler(gabelAngle, 0, 0f);
		
		if ( CrossPlatformInputManager.GetButton("Minus") )
		{
			schaufelAngle += 0.5f;
			if(schaufelAngle > s.highAngularXLimit.limit)
			{
				schaufelAngle = s.highAngularXLimit.limit;
			}
		}
		
		if ( CrossPlatformInputManager.GetButton("Plus") ) {
			schaufelAngle -= 0.5f;
			if(schaufelAngle < s.lowAngularXLimit.limit)
			{
				schaufelAngle = s.lowAngularXLimit.limit;
			}
		}
		s.targetRotation = Quaternion.Euler(schaufelAngle, 0, 0f);
}
}
