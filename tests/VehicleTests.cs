using System;
using UnityEngine;
using Xunit;
using static TestRun;

/// <summary>
/// The vehicle jobs in the host's levels: the yard (Level_1_1) and the yards of Level_1_3..1_6,
/// whose briefings or markers hand their vehicles over. The game's vehicles face their local -z:
/// negative motor drives forward.
/// </summary>
public class VehicleTests
{
	/// <summary>Level_1_pLevel with its briefings dismissed.</summary>
	static LevelScene Play(int pLevel, bool pAlternative = false, Action<LevelScene> pExtra = null)
	{
		LevelScene s = Load(1, pLevel, pExtra, 0, gm => gm.alternativeSteering = pAlternative);
		while (s.Missions.isShowingMessage)
		{
			Program.Do("tap PopUpMission");
		}
		NoErrors();
		return s;
	}

	/// <summary>The vehicle of that type (or name), selected by its marker unless it is driven already.</summary>
	static T Drive<T>(string pName = null) where T : VehicleBase
	{
		T vehicle = Program.Find(pName ?? typeof(T).Name).GetComponent<T>();
		if (!vehicle.isActivated)
		{
			vehicle.myCarSelect.SelectCar();
			Engine.Step(1);
		}
		return vehicle;
	}

	static void Hold(string pControl, int pFrames)
	{
		Program.Do("down " + pControl);
		Engine.Step(pFrames - 1);
		Program.Do("up " + pControl);
	}

	static float Rope(VehicleBase pCrane)
	{
		return Program.Find(pCrane.name + "/Hook").GetComponent<ConfigurableJoint>().linearLimit.limit;
	}

	// 1. Drive with the joystick

	[Fact]
	public void Joystick_DrivesTheSelectedVehicleTowardTheStick()
	{
		LevelScene s = Play(6);
		VehicleTruck truck = s.Truck;
		UniversalWheel rear = truck.axleInfos[1].leftUniWheel;
		Transform front = truck.axleInfos[0].leftUniWheel.transform;
		GameObject backlight = truck.backlights[0];

		// A first touch under 0.4 of the stick's travel is ignored: the wheels stay braked.
		Program.Do("down Joystick");
		Program.Do("drag Joystick 0 20");
		Assert.Equal(0, truck.motor);
		Assert.Equal(12500, rear.axisBrake);

		// Up on the stick is away from the camera, where the truck faces: forward, straight on.
		Program.Do("drag Joystick 0 60");
		Assert.True(truck.motor < -100);
		Assert.Equal(truck.motor * 50, rear.axisTorque, 3);
		Assert.Equal(0, rear.axisBrake);
		Assert.Equal(200, rear.maximumRPM);
		Assert.Equal(0, truck.steering, 3);
		Assert.False(backlight.activeSelf);
		Assert.Equal(180, s.Gui.joystickLeftDirection.rectTransform.eulerAngles.z, 2);

		// Left on the stick is 90 degrees off: full left lock.
		Program.Do("drag Joystick -60 0");
		Assert.Equal(-45, truck.steering, 3);
		Assert.Equal(315, front.localEulerAngles.y, 2);

		// Toward the camera is past 135 degrees: reverse, back lights on, slower wheels.
		Program.Do("drag Joystick 0 -60");
		Assert.True(truck.driveBack);
		Assert.True(truck.motor > 100);
		Assert.True(backlight.activeSelf);
		Assert.Equal(100, rear.maximumRPM);

		// Released: brakes, and a new touch starts from the centre.
		Program.Do("up Joystick");
		Engine.Step(1);
		Assert.Equal(0, truck.motor);
		Assert.Equal(0, rear.axisTorque);
		Assert.Equal(12500, rear.axisBrake);
		Program.Do("down Joystick");
		Engine.Step(1);
		Assert.Equal(0, truck.motor);

		// The vehicle nobody selected got nothing.
		VehicleNormalCar other = Program.Find("Car").GetComponent<VehicleNormalCar>();
		Assert.Equal(0, other.motor);
		Assert.Equal(0, other.axleInfos[1].leftUniWheel.axisTorque);
	}

	// 2. Drive with the alternative buttons

	[Fact]
	public void AlternativeButtons_EaseTorqueAndSteeringAndDropThemOnRelease()
	{
		VehicleTruck truck = Play(1, true).Truck;
		Assert.False(Shown("Joystick"));

		Program.Do("down UpAlternative");
		Program.Do("down RightAlternative");
		float early = truck.motor;
		Engine.Step(60);
		Assert.True(early < 0 && early > -150);
		Assert.Equal(-150, truck.motor, 1);
		Assert.Equal(45, truck.steering, 1);
		Assert.Equal(45, truck.axleInfos[0].rightUniWheel.transform.localEulerAngles.y, 1);
		Assert.False(truck.backlights[0].activeSelf);

		Program.Do("up UpAlternative");
		Program.Do("up RightAlternative");
		Assert.Equal(0, truck.motor);
		Assert.Equal(0, truck.steering);
		Assert.Equal(12500, truck.axleInfos[1].leftUniWheel.axisBrake);

		Hold("DownAlternative", 30);
		Assert.True(truck.driveBack);
		Assert.True(truck.backlights[0].activeSelf);
		Program.Do("down DownAlternative");
		Assert.True(truck.motor > 0);
	}

	// 3. Cranes and the helicopter

	[Fact]
	public void Cranes_GrabALooseLoadInTheHookAndLetItGo()
	{
		foreach (Type type in new[] { typeof(VehicleCrane), typeof(VehicleCraneDocks), typeof(VehicleCraneTruck), typeof(VehicleHelicopter) })
		{
			LevelScene s = Play(type == typeof(VehicleCraneDocks) ? 5 : 3);
			VehicleBase crane = Drive<VehicleBase>(type.Name);
			Func<Joint> held = () => Program.Find(crane.name + "/Hook").GetComponent<FixedJoint>();
			string hook = "trigger " + crane.name + "/HookTrigger Load ";
			Assert.True(s.Vehicles.craneSelected);
			Assert.False(Shown("Grab"));
			Program.Do(hook + "stay");
			Assert.True(Shown("Grab"));
			Assert.False(Shown("Release"));
			Program.Do("tap Grab");
			Assert.Same(s.Load.r, held().connectedBody);
			Assert.True(Shown("Release"));
			Assert.False(Shown("Grab"));
			Program.Do("tap Release");
			Assert.True(held() == null);
			Assert.False(Shown("Release"));

			// A load turning kinematic drops it too, and so does the level releasing it (the crane truck lets go only through Release).
			Program.Do(hook + "stay");
			Program.Do("tap Grab");
			s.Load.r.isKinematic = true;
			Engine.Step(2);
			Assert.True(held() == null);
			Program.Do(hook + "stay");
			Assert.False(Shown("Grab"));
			s.Load.r.isKinematic = false;
			Program.Do(hook + "stay");
			if (type != typeof(VehicleCraneTruck))
			{
				Program.Do("tap Grab");
				s.Vehicles.ReleaseLoad(s.Load);
				Engine.Step(1);
				Assert.True(held() == null, type.Name);
				Program.Do(hook + "stay");
			}

			// Selecting another vehicle takes the crane's Grab button away.
			Assert.True(Shown("Grab"));
			s.Truck.myCarSelect.SelectCar();
			Engine.Step(1);
			Assert.False(Shown("Grab"), type.Name);
			// The shared Grab then reaches only the driven vehicle.
			s.Gui.ButtonPressedSet("Grab");
			Assert.True(held() == null, type.Name);
		}
	}

	[Fact]
	public void Cranes_RopeTrolleyBoomModeAndFlight()
	{
		Play(3);
		VehicleCrane crane = Drive<VehicleCrane>();
		Hold("Down", 60);
		Assert.InRange(Rope(crane), 6.9f, 7.1f); // pays out to 2 m past the hook
		Hold("Up", 240);
		Assert.Equal(3, Rope(crane), 3);
		Program.Do("down Digital_Left");
		Assert.Equal(-10, crane.hingeJoint.motor.targetVelocity);
		Program.Do("up Digital_Left");
		Assert.Equal(0, crane.hingeJoint.motor.targetVelocity);
		Hold("Digital_Up", 180);
		Assert.Equal(8, crane.confJoint.targetPosition.z, 3);

		VehicleCraneTruck truck = Drive<VehicleCraneTruck>();
		Assert.Same(truck.hingeRigidbody, truck.GetComponent<FixedJoint>().connectedBody);
		Assert.False(truck.supports[0].activeSelf);
		Program.Do("tap Mode");
		Assert.True(truck.supports[0].activeSelf);
		Assert.Equal(RigidbodyConstraints.FreezeAll, truck.rb.constraints);
		Assert.True(truck.GetComponent<FixedJoint>() == null);
		Assert.Same(truck.craneFocusPoint, truck.cameraProperties.cameraFocusPoint);
		Assert.False(Shown("Joystick"));
		Program.Do("down Digital_Right");
		Assert.Equal(15, truck.hingeJoint.motor.targetVelocity);
		Program.Do("up Digital_Right");
		Hold("Digital_Up", 60);
		Assert.True(Quaternion.Angle(Quaternion.Euler(-20, 0, 0), truck.firstPartConfJoint.targetRotation) < 0.5f);
		Hold("Plus", 180);
		Assert.Equal(4, truck.confJoint2.targetPosition.z, 3);
		Hold("Down", 60);
		Assert.Equal(8, Rope(truck), 1);
		Program.Do("tap Mode");
		Assert.Equal(RigidbodyConstraints.None, truck.rb.constraints);
		Assert.False(truck.supports[0].activeSelf);
		Assert.True(Shown("Joystick"));
		Assert.False(Shown("DigitalJoystick"));

		VehicleHelicopter heli = Drive<VehicleHelicopter>();
		SceneKit.Level.Gui.ButtonPressedSet("Mode"); // the crane truck, not driven, keeps its mode
		Assert.False(truck.supports[0].activeSelf);
		Program.Do("down Joystick");
		Program.Do("drag Joystick 0 60");
		Engine.Step(10);
		Vector3 v = heli.rb.velocity;
		Assert.True(v.x > 0 && Mathf.Abs(v.x - v.z) < 1e-4f); // away from the camera
		Program.Do("up Joystick");
		Hold("Plus", 30);
		Assert.True(heli.rb.velocity.y > 1);
		Hold("Minus", 60);
		Assert.True(heli.rb.velocity.y < -1);
		Hold("Down", 60);
		Assert.Equal(8, Rope(heli), 1);

		Play(5);
		VehicleCraneDocks docks = Drive<VehicleCraneDocks>();
		Hold("Minus", 60);
		Assert.Equal(-4.5f, docks.confJoint.targetPosition.z, 1);
	}

	// 4. Forklift, backhoe, bulldozer

	static bool Near(Quaternion pRotation, float pX)
	{
		return Quaternion.Angle(pRotation, Quaternion.Euler(pX, 0, 0)) < 0.1f;
	}

	[Fact]
	public void Tools_ForkBackhoeAndBulldozerMoveWithinTheirLimits()
	{
		Play(4);
		VehicleForklift fork = Drive<VehicleForklift>();
		Assert.Equal(14, fork.forkJoint.GetComponent<Rigidbody>().solverIterationCount);
		Hold("Down", 30); // already at the top: the stop sound, once
		Assert.Single(reports, r => r == "sound: door_smash_low");
		Hold("Up", 60);
		Assert.Equal(0.5f, fork.forkJoint.targetPosition.y, 1);
		Assert.True(fork.forkSound.ActingVariation.VarAudio.volume > 0.5f);
		Hold("Up", 120);
		Assert.Equal(-2, fork.forkJoint.targetPosition.y, 1);
		Assert.Equal(2, reports.FindAll(r => r == "sound: door_smash_low").Count);

		VehicleBackhoe hoe = Drive<VehicleBackhoe>();
		Assert.Equal(1, hoe.rb.maxAngularVelocity);
		Assert.True(Near(hoe.s2.targetRotation, 90));
		Program.Do("tap Mode");
		Assert.False(Shown("Joystick"));
		Hold("Digital_Down", 180);
		Assert.True(Near(hoe.s.targetRotation, 30));
		Hold("Up", 240);
		Assert.True(Near(hoe.s2.targetRotation, 0));
		Hold("Plus", 30);
		Assert.True(Near(hoe.s3.targetRotation, 30));
		Hold("Digital_Left", 20);
		Assert.True(Near(hoe.h.targetRotation, 10));
		Program.Do("tap Mode");
		Assert.True(Shown("Joystick"));
		Assert.False(Shown("Up"));

		VehicleBulldozer dozer = Drive<VehicleBulldozer>();
		Assert.True(Near(dozer.h.targetRotation, -10));
		Hold("Down", 120);
		Assert.True(Near(dozer.h.targetRotation, 20));
		Hold("Plus", 120);
		Assert.True(Near(dozer.s.targetRotation, -30));

		// The shovels drag heavily in the dirt and throw up dust only while they also move.
		Program.Do("trigger Backhoe/Bucket Dirt enter");
		Assert.Equal(250, hoe.s3.GetComponent<Rigidbody>().drag);
		Rigidbody blade = dozer.s.GetComponent<Rigidbody>();
		ParticleSystem dust = dozer.s.GetComponent<ShovelMass>().ps;
		Program.Do("trigger Bulldozer/Blade Rubble enter");
		Assert.Equal(250, blade.drag);
		Assert.False(dust.isPlaying);
		blade.velocity = Vector3.up;
		Program.Do("trigger Bulldozer/Blade Rubble stay");
		Assert.True(dust.isPlaying);
		Program.Do("trigger Bulldozer/Blade Rubble exit");
		Assert.Equal(0, blade.drag);
		Assert.False(dust.isPlaying);

		// The fuse vehicle's joint follows the steering.
		VehicleFuse fuse = Drive<VehicleFuse>();
		Program.Do("down Joystick");
		Program.Do("drag Joystick -60 0");
		Assert.True(Near(fuse.confJoint.targetRotation, 45));
		Program.Do("drag Joystick 60 0");
		Assert.True(Near(fuse.confJoint.targetRotation, -45));
	}

	// 5. Truck and trailer

	[Fact]
	public void Trailer_HooksInTheConnectTriggerAndDropsOnDisconnect()
	{
		VehicleTruck truck = Play(6, pExtra: l => Yards.AddTrailer("Trailer2", new Vector3(40, 0.5f, -40))).Truck;
		LoadTruck trailer = Program.Find("Trailer").GetComponent<LoadTruck>();
		UniversalWheel wheel = trailer.axleInfos[0].leftUniWheel;
		Assert.Equal(10000, wheel.axisBrake);
		Assert.False(Shown("Disconnect"));

		Program.Do("trigger ConnectTrigger Connect enter");
		Engine.Step(1);
		Assert.Contains("sound: truckconnect", reports);
		Assert.Same(trailer.r, truck.loadJoint.connectedBody);
		// Driving through another trailer's hitch keeps the hooked one.
		Program.Do("trigger ConnectTrigger Trailer2/Connect enter");
		Program.Do("trigger ConnectTrigger Trailer2/Connect exit");
		Assert.Same(trailer, truck.currentLoad);
		Assert.Equal(truck.connect.localPosition, truck.loadJoint.anchor);
		Assert.False(trailer.isParked);
		Assert.Equal(0, wheel.axisBrake);
		Assert.True(Shown("Disconnect"));

		Program.Do("tap Disconnect");
		Engine.Step(5);
		Assert.True(truck.loadJoint == null);
		Assert.True(trailer.isParked);
		Assert.Equal(10000, wheel.axisBrake);
		Assert.False(Shown("Disconnect"));

		// Still in the trigger: not hooked again until the truck has left it.
		Program.Do("trigger ConnectTrigger Connect stay");
		Engine.Step(2);
		Assert.True(truck.loadJoint == null);
		Program.Do("trigger ConnectTrigger Connect exit");
		Program.Do("trigger ConnectTrigger Connect enter");
		Assert.Same(trailer.r, truck.loadJoint.connectedBody);

		// The trailer's target shows the arrow that follows the trailer (off screen), not its own, until it is parked.
		GenericMarker[] arrows = SceneKit.Level.Gui.targetMarkers.GetComponentsInChildren<GenericMarker>();
		Func<string, bool> arrow = name => Array.Find(arrows, m => m.followTransform.name == name).image.gameObject.activeSelf;
		trailer.transform.position = new Vector3(-60, 0.5f, 60);
		Engine.Step(1);
		Assert.True(arrow("Trailer"));
		Assert.False(arrow("Target"));
		// Behind the camera, a little to its right (and far above): the arrow stands on the right.
		Transform cam = Camera.main.transform;
		trailer.transform.position = cam.position - cam.forward * 10 + cam.right * 3 + cam.up * 30;
		Engine.Step(1);
		Assert.True(Array.Find(arrows, m => m.followTransform.name == "Trailer").GetComponent<RectTransform>().localPosition.x > 0);
		Program.Do("trigger Trailer/TargetPoint Target/TargetBox enter");
		Assert.Equal("MISSION 2/3", SceneKit.Level.PopUps.popUpMission.count.text);
		Assert.False(arrow("Trailer"));
	}

	// 6. Boats

	static float Volume(VehicleShip pBoat)
	{
		object result = typeof(VehicleShip).GetField("waterResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(pBoat);
		return ((DarkTonic.MasterAudio.PlaySoundResult)result).ActingVariation.VarAudio.volume;
	}

	[Fact]
	public void Boats_DriveOnlyInTheWater_FerryRampsFollowTheButtons()
	{
		Play(5);
		VehicleSpeed boat = Drive<VehicleSpeed>();
		Assert.Contains("sound: water_boat", reports);
		Program.Do("down Joystick");
		Program.Do("drag Joystick 0 60"); // ahead: the bow leads
		Program.Do("drag Joystick -60 0");
		Engine.Step(30);
		Vector3 v = boat.rb.velocity;
		Assert.True(v.magnitude > 1);
		Assert.True(Vector3.Angle(v, Quaternion.Euler(0, 45, 0) * Vector3.forward) < 1); // bow first, still heading 45
		Assert.True(boat.rb.angularVelocity.y < 0); // turning left
		Assert.Equal(45, boat.leMotor[0].localEulerAngles.y, 1);
		Assert.True(boat.backPS.isPlaying);
		Assert.True(Volume(boat) > 0.05f);

		// Out of the water: no thrust, no spray, the water falls silent.
		boat.transform.position += Vector3.up * 2;
		Engine.Step(1);
		Vector3 still = boat.rb.velocity;
		Engine.Step(120);
		Assert.Equal(still, boat.rb.velocity);
		Assert.False(boat.backPS.isPlaying);
		Assert.True(Volume(boat) < 0.01f);
		Program.Do("up Joystick");

		VehicleFerry ferry = Drive<VehicleFerry>();
		Hold("Up", 120);
		Assert.True(Quaternion.Angle(ferry.frontFlap.targetRotation, Quaternion.Euler(-20, 0, 0)) <= 0.5f); // stops at the low limit
		Assert.Equal(ferry.frontFlap.targetRotation, ferry.backFlap.targetRotation);
		Hold("Plus", 30);
		Assert.True(Quaternion.Angle(ferry.backFlap.targetRotation, Quaternion.Euler(-5, 0, 0)) <= 0.5f);

		// A torque given as a pair of forces turns the boat as the torque itself would.
		Vector3 torque = new Vector3(1, 2, 0);
		ferry.rb.angularVelocity = Vector3.zero;
		ferry.rb.AddTorque(torque);
		Vector3 direct = ferry.rb.angularVelocity;
		ferry.rb.angularVelocity = Vector3.zero;
		ferry.AddTorqueAtPosition(ferry.rb, torque, ferry.rb.worldCenterOfMass);
		Assert.True(Vector3.Distance(direct, ferry.rb.angularVelocity) < 1e-4f);
	}

	// 7. Train

	[Fact]
	public void Train_CartsSitOnTheNearestTrackAndTheTrainRunsAlongIt()
	{
		Play(6);
		VehiceTrain train = Drive<VehiceTrain>();
		Transform wagon = Program.Find("Wagon").transform;
		Assert.Equal(new Vector3(30, 0, 10), train.transform.position);
		Assert.Equal(Quaternion.identity, train.transform.rotation);
		Assert.Equal(new Vector3(30, 0, 20), wagon.position);
		Assert.Equal(180, wagon.eulerAngles.y, 2);
		Assert.Equal("Track", wagon.GetComponent<ZenFulcrum.Track.TrackCart>().CurrentTrack.name);

		Hold("Up", 30);
		Vector3 v = train.rb.velocity;
		Assert.True(v.z < -0.5f && v.x == 0);
		Transform bogie = train.GetComponent<VehiceTrainWheels>().wheels[0].transform;
		Assert.True(Quaternion.Angle(Quaternion.identity, bogie.localRotation) > 1);
		// Turned off the world's axes, the bogie still turns about the train's own right.
		train.transform.rotation = Quaternion.Euler(0, 90, 0);
		Engine.Step(1);
		Assert.True(Vector3.Angle(bogie.right, train.transform.right) < 0.01f);
		train.transform.rotation = Quaternion.identity;
		Engine.Step(180);
		Assert.True(train.rb.velocity.magnitude < 0.1f * v.magnitude); // coasts to a stop
		Hold("Down", 30);
		Assert.True(train.rb.velocity.z > 0.5f);
	}

	// 8. TNT

	[Fact]
	public void Tnt_BlowsUpPushesAndDestroysWhatIsNear()
	{
		VehicleTNT second = null;
		LevelScene s = Play(4, pExtra: l => (second = Yards.AddTnt("TNT2", new Vector3(-36, 0.5f, -41))).gameObject.AddComponent<BoxCollider>());
		VehicleTNT tnt = Drive<VehicleTNT>("TNT");
		GameObject barrel = Program.Find("Barrel");
		Assert.True(tnt.projector.gameObject.activeSelf && second.projector.gameObject.activeSelf);
		Program.Do("tap Disconnect");
		Assert.False(tnt.gameObject.activeSelf);
		Assert.False(tnt.myCarSelect.gameObject.activeSelf);
		Assert.Same(s.Dummy, s.CameraController.currentFocusVehicle);
		Assert.Equal(tnt.transform.position, s.Dummy.transform.position);
		Assert.False(Shown("Disconnect"));
		Transform burst = s.Particles.Spawned.Find(t => t.name == "Destruction");
		Assert.Equal(tnt.transform.position, burst.position);
		Assert.Equal(35, burst.GetComponent<ParticleSystem>().maxParticles);
		Assert.Contains(s.Particles.Spawned, t => t.name == "SparkExplosion");
		Assert.True(barrel.GetComponent<Rigidbody>().velocity.x < 0); // away from the blast, west of it
		Assert.Equal(Vector3.zero, s.Load.r.velocity);
		// The other TNT, with two colliders in reach, is pushed once.
		Vector3 pushed = second.rb.velocity;
		second.rb.velocity = Vector3.zero;
		second.rb.AddExplosionForce(tnt.explosionForce, tnt.transform.position, tnt.explosionRadius);
		Assert.Equal(second.rb.velocity, pushed);

		// What takes explosion damage goes a moment later, the other TNT too.
		Assert.True(barrel.activeSelf && second.gameObject.activeSelf);
		Engine.Step(12);
		Assert.False(barrel.activeSelf);
		Assert.False(second.gameObject.activeSelf);
		Assert.Equal(2, s.Particles.Spawned.FindAll(t => t.name == "SparkExplosion").Count); // once each
	}

	// 9. Crashes and skidding

	[Fact]
	public void Crashes_SoundByEnergyShakeTheCamera_CrashObjectsSound_WheelsSkid()
	{
		LevelScene s = Play(4);
		Engine.Step(300);
		Vector3 rest = s.Camera.transform.position;
		Program.Do("collide Forklift Wall enter 0.05");
		Program.Do("collide Backhoe Wall enter 5"); // not the driven vehicle
		Assert.DoesNotContain("sound: vehicle_crash_small_new", reports);
		Assert.True(Vector3.Distance(rest, s.Camera.transform.position) < 0.001f);
		Program.Do("collide Forklift Wall enter 5");
		Assert.Contains("sound: vehicle_crash_small_new", reports);
		Assert.True(Vector3.Distance(rest, s.Camera.transform.position) > 0.01f);

		Program.Do("trigger Load Fence enter");
		Assert.DoesNotContain("sound: crash_fence", reports);
		Program.Do("trigger Forklift Fence enter");
		Assert.Contains("sound: crash_fence", reports);

		SkidMarks marks = null;
		foreach (SkidMarks m in UnityEngine.Object.FindObjectsOfType<SkidMarks>())
		{
			marks = marks ?? m;
		}
		Program.Do("tap WheelRL UniversalWheel HasContact true");
		Program.Do("tap WheelRL UniversalWheel SidewaySlip 5");
		Assert.DoesNotContain("sound: skid_sound", reports);
		Program.Do("tap WheelRL UniversalWheel SidewaySlip 12");
		Engine.Step(10);
		Assert.Contains("sound: skid_sound", reports);
		Assert.Equal(11, marks.marks.Count);
		Assert.True(marks.marks[10].intensity > 0 && marks.marks[10].lastIndex == 9);
		Program.Do("tap WheelRL UniversalWheel SidewaySlip 0");
		Engine.Step(5);
		Assert.Equal(11, marks.marks.Count);
	}

	// Rules the jobs rest on

	[Fact]
	public void Rules_SmallTouchOnlyAtFirst_DirectionFlipsOnlyPast135_HookKeepsItsLoad()
	{
		LevelScene s = Load(1, 3);
		Program.Do("tap PopUpMission");
		VehicleCrane crane = Program.Find("Crane").GetComponent<VehicleCrane>();
		LoadNormal other = Program.Find("Crate1").GetComponent<LoadNormal>();

		// The hook: only while its crane is driven, a held load is kept, any load leaving clears the candidate.
		Program.Do("trigger Crane/HookTrigger Load stay");
		Assert.Null(crane.currentLoad);
		Program.Do("tap PopUpMission");
		other.isGrabable = false;
		Program.Do("trigger Crane/HookTrigger Crate1 stay");
		Assert.Null(crane.currentLoad);
		Program.Do("trigger Crane/HookTrigger Load stay");
		Program.Do("trigger Crane/HookTrigger Crate1 exit");
		Assert.Null(crane.currentLoad);
		other.isGrabable = true;
		Program.Do("trigger Crane/HookTrigger Load stay");
		Program.Do("tap Grab");
		Program.Do("trigger Crane/HookTrigger Crate1 stay");
		Program.Do("trigger Crane/HookTrigger Load exit");
		Assert.Same(s.Load, crane.currentLoad);
		Assert.Same(s.Load.r, crane.loadJoint.connectedBody);

		VehicleTruck truck = Drive<VehicleTruck>();
		s.Gui.ButtonPressedSet("Release"); // not for the crane, which is not driven now
		Assert.Same(s.Load, crane.currentLoad);
		Program.Do("down Joystick");
		Program.Do("drag Joystick 0 60");
		Program.Do("drag Joystick 0 20"); // once moving, a small push drives
		Assert.InRange(truck.motor, -40, -20);

		// Right of the stick is 90 degrees off either end: it keeps the direction the truck has.
		Program.Do("drag Joystick 60 0");
		Assert.False(truck.driveBack);
		Assert.Equal(45, truck.steering, 3);
		Program.Do("drag Joystick 0 -60");
		Program.Do("drag Joystick 60 0");
		Assert.True(truck.driveBack);
		Assert.True(truck.motor > 100);
		Assert.Equal(45, truck.steering, 3); // the rear swings to the right
	}
}
