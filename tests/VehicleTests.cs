using System;
using PathologicalGames;
using UnityEngine;
using Xunit;
using ZenFulcrum.Track;
using static SceneKit;
using static TestRun;

/// <summary>
/// The vehicle jobs in the host's level scene; the other vehicles are added to it as a scene file
/// holds them. The game's vehicles face their local -z: negative motor drives forward.
/// </summary>
public class VehicleTests
{
	/// <summary>The level with pAdd's objects; the vehicle pAdd returns is the one the briefing hands over.</summary>
	static LevelScene Play(Func<LevelScene, VehicleBase> pAdd = null, bool pAlternative = false)
	{
		Load(pExtra: l =>
		{
			VehicleBase v = pAdd?.Invoke(l);
			if (v != null)
			{
				l.Mission.selectVehicle = v;
			}
		}, pSetup: gm => gm.alternativeSteering = pAlternative);
		Program.Do("tap PopUpMission");
		NoErrors();
		return SceneKit.Level;
	}

	static void Hold(string pControl, int pFrames)
	{
		Program.Do("down " + pControl);
		Engine.Step(pFrames - 1);
		Program.Do("up " + pControl);
	}

	static void Set(object pObject, string pField, object pValue)
	{
		pObject.GetType().GetField(pField).SetValue(pObject, pValue);
	}

	static ConfigurableJoint Joint(Transform pParent, string pName, Vector3 pAt, float pLimit = 0, float pLow = 0, float pHigh = 0)
	{
		GameObject go = Go(pName, pParent, pAt);
		Add<Rigidbody>(go);
		ConfigurableJoint joint = Add<ConfigurableJoint>(go);
		joint.linearLimit = new SoftJointLimit { limit = pLimit };
		joint.lowAngularXLimit = new SoftJointLimit { limit = pLow };
		joint.highAngularXLimit = new SoftJointLimit { limit = pHigh };
		return joint;
	}

	/// <summary>A vehicle with a hook on a rope (limit 5) whose trigger "HookTrigger" finds loads.</summary>
	static T Crane<T>(GameGUIConfig pGui) where T : VehicleBase
	{
		T v = LevelScene.AddVehicle<T>(typeof(T).Name, new Vector3(-20, 0.5f, 0), pGui);
		ConfigurableJoint rope = Joint(v.transform, "Hook", new Vector3(0, 5, 0), 5);
		GameObject trigger = Go("HookTrigger", rope.transform);
		Add<BoxCollider>(trigger).isTrigger = true;
		Add<ConnectTrigger>(trigger).vehicle = v.gameObject;
		Set(v, "hook", rope.GetComponent<Rigidbody>());
		Set(v, "ropeJoint", rope);
		Set(v, "connect", Go("Connect", rope.transform).transform);
		Set(v, "cross", Go("Cross", v.transform).transform);
		return v;
	}

	static Joint HookJoint(VehicleBase pCrane)
	{
		return ((Rigidbody)pCrane.GetType().GetField("hook").GetValue(pCrane)).GetComponent<FixedJoint>();
	}

	static float Rope(VehicleBase pCrane)
	{
		return ((ConfigurableJoint)pCrane.GetType().GetField("ropeJoint").GetValue(pCrane)).linearLimit.limit;
	}

	// 1. Drive with the joystick

	[Fact]
	public void Joystick_DrivesTheSelectedVehicleTowardTheStick()
	{
		VehicleNormalCar other = null;
		LevelScene s = Play(l => { other = LevelScene.AddVehicle<VehicleNormalCar>("Car", new Vector3(-20, 0.5f, 0)); return null; });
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
		Assert.Equal(0, other.motor);
		Assert.Equal(0, other.axleInfos[1].leftUniWheel.axisTorque);
	}

	// 2. Drive with the alternative buttons

	[Fact]
	public void AlternativeButtons_EaseTorqueAndSteeringAndDropThemOnRelease()
	{
		LevelScene s = Play(pAlternative: true);
		VehicleTruck truck = s.Truck;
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

	static VehicleBase AddCrane(Type pType)
	{
		if (pType == typeof(VehicleCrane))
		{
			VehicleCrane c = Crane<VehicleCrane>(new GameGUIConfig { leftDigitalJoystick = true, upButton = true, downButton = true });
			c.hingeJoint = Add<HingeJoint>(Go("Tower", c.transform));
			c.confJoint = Joint(c.transform, "Trolley", new Vector3(0, 10, 0), 8);
			return c;
		}
		if (pType == typeof(VehicleCraneDocks))
		{
			VehicleCraneDocks d = Crane<VehicleCraneDocks>(new GameGUIConfig { upButton = true, downButton = true, plusButton = true, minusButton = true });
			d.confJoint = Joint(d.transform, "Trolley", new Vector3(0, 10, 0), 8);
			return d;
		}
		if (pType == typeof(VehicleCraneTruck))
		{
			VehicleCraneTruck t = Crane<VehicleCraneTruck>(new GameGUIConfig { leftAnalogJoystick = true, modeButton = true });
			t.hingeJoint = Add<HingeJoint>(Joint(t.transform, "Turntable", new Vector3(0, 1, 0)).gameObject);
			t.hingeRigidbody = t.hingeJoint.GetComponent<Rigidbody>();
			t.firstPartConfJoint = Joint(t.hingeJoint.transform, "Boom", Vector3.zero);
			t.confJoint1 = Joint(t.firstPartConfJoint.transform, "Boom1", Vector3.zero, 4);
			t.confJoint2 = Joint(t.confJoint1.transform, "Boom2", Vector3.zero, 4);
			t.tipGO = Go("Tip", t.confJoint2.transform);
			t.craneFocusPoint = t.tipGO.transform;
			t.carFocusPoint = t.transform;
			t.supports = new[] { Go("Support", t.transform) };
			t.RopeExtensionSpeed = 3;
			return t;
		}
		VehicleHelicopter h = Crane<VehicleHelicopter>(new GameGUIConfig { leftAnalogJoystick = true, upButton = true, downButton = true, plusButton = true, minusButton = true });
		h.wings = Go("Wings", h.transform);
		h.wingsBack = Go("WingsBack", h.transform);
		return h;
	}

	[Fact]
	public void Cranes_GrabALooseLoadInTheHookAndLetItGo()
	{
		foreach (Type type in new[] { typeof(VehicleCrane), typeof(VehicleCraneDocks), typeof(VehicleCraneTruck), typeof(VehicleHelicopter) })
		{
			VehicleBase crane = null;
			LevelScene s = Play(l => crane = AddCrane(type));
			Assert.True(s.Vehicles.craneSelected);
			Assert.False(Shown("Grab"));
			Program.Do("trigger HookTrigger Load stay");
			Assert.True(Shown("Grab"));
			Assert.False(Shown("Release"));
			Program.Do("tap Grab");
			Assert.Same(s.Load.r, HookJoint(crane).connectedBody);
			Assert.True(Shown("Release"));
			Assert.False(Shown("Grab"));
			Program.Do("tap Release");
			Assert.True(HookJoint(crane) == null);
			Assert.False(Shown("Release"));

			// A load turning kinematic drops it too, and so does the level releasing it (the crane truck lets go only through Release).
			Program.Do("trigger HookTrigger Load stay");
			Program.Do("tap Grab");
			s.Load.r.isKinematic = true;
			Engine.Step(2);
			Assert.True(HookJoint(crane) == null);
			Program.Do("trigger HookTrigger Load stay");
			Assert.False(Shown("Grab"));
			s.Load.r.isKinematic = false;
			if (type != typeof(VehicleCraneTruck))
			{
				Program.Do("trigger HookTrigger Load stay");
				Program.Do("tap Grab");
				s.Vehicles.ReleaseLoad(s.Load);
				Engine.Step(1);
				Assert.True(HookJoint(crane) == null, type.Name);
			}

			// Selecting another vehicle takes the crane's Grab button away.
			Program.Do("trigger HookTrigger Load stay");
			Assert.True(Shown("Grab"));
			s.Truck.myCarSelect.SelectCar();
			Engine.Step(1);
			Assert.False(Shown("Grab"), type.Name);
		}
	}

	[Fact]
	public void Cranes_RopeTrolleyBoomModeAndFlight()
	{
		VehicleCrane crane = null;
		Play(l => crane = (VehicleCrane)AddCrane(typeof(VehicleCrane)));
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

		VehicleCraneDocks docks = null;
		Play(l => docks = (VehicleCraneDocks)AddCrane(typeof(VehicleCraneDocks)));
		Hold("Minus", 60);
		Assert.Equal(-4.5f, docks.confJoint.targetPosition.z, 1);

		VehicleCraneTruck truck = null;
		Play(l => truck = (VehicleCraneTruck)AddCrane(typeof(VehicleCraneTruck)));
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

		VehicleHelicopter heli = null;
		Play(l => heli = (VehicleHelicopter)AddCrane(typeof(VehicleHelicopter)));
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
	}

	// 4. Forklift, backhoe, bulldozer

	static bool Near(Quaternion pRotation, float pX)
	{
		return Quaternion.Angle(pRotation, Quaternion.Euler(pX, 0, 0)) < 0.1f;
	}

	[Fact]
	public void Tools_ForkBackhoeAndBulldozerMoveWithinTheirLimits()
	{
		VehicleForklift fork = null;
		Play(l =>
		{
			fork = LevelScene.AddVehicle<VehicleForklift>("Forklift", new Vector3(-20, 0.5f, 0), new GameGUIConfig { leftAnalogJoystick = true, upButton = true, downButton = true });
			fork.forkJoint = Joint(fork.transform, "Fork", new Vector3(0, 0, -3), 2);
			return fork;
		});
		Assert.Equal(14, fork.forkJoint.GetComponent<Rigidbody>().solverIterationCount);
		Hold("Down", 30); // already at the top: the stop sound, once
		Assert.Single(reports, r => r == "sound: door_smash_low");
		Hold("Up", 60);
		Assert.Equal(0.5f, fork.forkJoint.targetPosition.y, 1);
		Assert.True(fork.forkSound.ActingVariation.VarAudio.volume > 0.5f);
		Hold("Up", 120);
		Assert.Equal(-2, fork.forkJoint.targetPosition.y, 1);
		Assert.Equal(2, reports.FindAll(r => r == "sound: door_smash_low").Count);

		VehicleBackhoe hoe = null;
		Play(l =>
		{
			hoe = LevelScene.AddVehicle<VehicleBackhoe>("Backhoe", new Vector3(-20, 0.5f, 0), new GameGUIConfig { leftAnalogJoystick = true, modeButton = true });
			hoe.h = Joint(hoe.transform, "Swing", Vector3.zero);
			hoe.s = Joint(hoe.h.transform, "Boom", Vector3.zero, 0, -60, 30);
			hoe.s2 = Joint(hoe.s.transform, "Stick", Vector3.zero, 0, 0, 120);
			hoe.s3 = Joint(hoe.s2.transform, "Bucket", Vector3.zero, 0, 0, 90);
			return hoe;
		});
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

		VehicleBulldozer dozer = null;
		Play(l =>
		{
			dozer = LevelScene.AddVehicle<VehicleBulldozer>("Bulldozer", new Vector3(-20, 0.5f, 0), new GameGUIConfig { leftAnalogJoystick = true, upButton = true, downButton = true, plusButton = true, minusButton = true });
			dozer.h = Joint(dozer.transform, "Arm", Vector3.zero, 0, -30, 20);
			dozer.s = Joint(dozer.h.transform, "Blade", Vector3.zero, 0, -30, 20);
			return dozer;
		});
		Assert.True(Near(dozer.h.targetRotation, -10));
		Hold("Down", 120);
		Assert.True(Near(dozer.h.targetRotation, 20));
		Hold("Plus", 120);
		Assert.True(Near(dozer.s.targetRotation, -30));
	}

	// 5. Truck and trailer

	[Fact]
	public void Trailer_HooksInTheConnectTriggerAndDropsOnDisconnect()
	{
		LoadTruck trailer = null;
		LevelScene s = Play(l =>
		{
			GameObject go = Go("Trailer", null, new Vector3(0, 0.5f, -8));
			Add<Rigidbody>(go);
			Add<BoxCollider>(go);
			trailer = Add<LoadTruck>(go);
			trailer.connect = Go("Hitch", go.transform, new Vector3(0, 0.5f, 3)).transform;
			AxleInfo axle = Fill(new AxleInfo { leftUniWheel = Add<UniversalWheel>(Go("TrailerWheelL", go.transform)), rightUniWheel = Add<UniversalWheel>(Go("TrailerWheelR", go.transform)) });
			trailer.axleInfos.Add(axle);
			GameObject connect = Go("Connect", go.transform, new Vector3(0, 0.5f, 3));
			Add<BoxCollider>(connect).isTrigger = true;
			Add<ConnectLoad>(connect).load = trailer;
			return null;
		});
		VehicleTruck truck = s.Truck;
		UniversalWheel wheel = trailer.axleInfos[0].leftUniWheel;
		Assert.Equal(10000, wheel.axisBrake);
		Assert.False(Shown("Disconnect"));

		Program.Do("trigger ConnectTrigger Connect enter");
		Engine.Step(1);
		Assert.Contains("sound: truckconnect", reports);
		Assert.Same(trailer.r, truck.loadJoint.connectedBody);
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
	}

	// 6. Boats

	static T Boat<T>(GameGUIConfig pGui) where T : VehicleShip
	{
		T boat = LevelScene.AddVehicle<T>(typeof(T).Name, new Vector3(-20, 0, 0), pGui);
		boat.transform.rotation = Quaternion.Euler(0, 225, 0);
		boat.GetComponent<Rigidbody>().mass = 10;
		Add<BuoyancyToolkit.BuoyancyForce>(boat.gameObject);
		boat.enginePosition = Go("Engine", boat.transform, new Vector3(0, 0, 3)).transform;
		boat.enginePositionBack = Go("EngineBack", boat.transform, new Vector3(0, 0, -3)).transform;
		boat.frontPS = Add<ParticleSystem>(Go("Spray", boat.transform));
		boat.backPS = Add<ParticleSystem>(Go("Wake", boat.transform));
		boat.waterSound = WATERSOUND.water_boat;
		return boat;
	}

	static float Volume(VehicleShip pBoat)
	{
		object result = typeof(VehicleShip).GetField("waterResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(pBoat);
		return ((DarkTonic.MasterAudio.PlaySoundResult)result).ActingVariation.VarAudio.volume;
	}

	[Fact]
	public void Boats_DriveOnlyInTheWater_FerryRampsFollowTheButtons()
	{
		VehicleSpeed boat = null;
		Play(l =>
		{
			boat = Boat<VehicleSpeed>(new GameGUIConfig { leftAnalogJoystick = true, leftButton = true, rightButton = true });
			boat.leMotor = new[] { Go("Outboard", boat.transform).transform };
			return boat;
		});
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
		boat.transform.position = new Vector3(-20, 2, 0);
		Engine.Step(1);
		Vector3 still = boat.rb.velocity;
		Engine.Step(120);
		Assert.Equal(still, boat.rb.velocity);
		Assert.False(boat.backPS.isPlaying);
		Assert.True(Volume(boat) < 0.01f);
		Program.Do("up Joystick");

		VehicleFerry ferry = null;
		Play(l =>
		{
			ferry = Boat<VehicleFerry>(new GameGUIConfig { leftAnalogJoystick = true, upButton = true, plusButton = true });
			ferry.frontFlap = Joint(ferry.transform, "FrontRamp", Vector3.zero, 0, -20, 20);
			ferry.backFlap = Joint(ferry.transform, "BackRamp", Vector3.zero, 0, -20, 20);
			return ferry;
		});
		Hold("Up", 120);
		Assert.True(Quaternion.Angle(ferry.frontFlap.targetRotation, Quaternion.Euler(-20, 0, 0)) <= 0.5f); // stops at the low limit
		Assert.Equal(ferry.frontFlap.targetRotation, ferry.backFlap.targetRotation);
		Hold("Plus", 30);
		Assert.True(Quaternion.Angle(ferry.backFlap.targetRotation, Quaternion.Euler(-5, 0, 0)) <= 0.5f);
	}

	// 7. Train

	[Fact]
	public void Train_CartsSitOnTheNearestTrackAndTheTrainRunsAlongIt()
	{
		VehiceTrain train = null;
		GameObject wagon = null;
		LevelScene s = Play(l =>
		{
			Add<Track>(Go("Track", null, new Vector3(30, 0, 0))).length = 40;
			Add<Track>(Go("FarTrack", null, new Vector3(90, 0, 0))).length = 40;
			train = LevelScene.AddVehicle<VehiceTrain>("Train", new Vector3(31, 0.5f, 10), new GameGUIConfig { upButton = true, downButton = true });
			train.GetComponent<Rigidbody>().mass = 1;
			Add<TrackCart>(train.gameObject);
			Add<VehiceTrainWheels>(train.gameObject).wheels = new[] { Go("Bogie", train.transform) };
			wagon = Go("Wagon", null, new Vector3(29, 0.5f, 20));
			Add<BoxCollider>(wagon);
			Add<TrackCart>(wagon).cartReversed = true;
			return train;
		});
		Assert.Equal(new Vector3(30, 0, 10), train.transform.position);
		Assert.Equal(Quaternion.identity, train.transform.rotation);
		Assert.Equal(new Vector3(30, 0, 20), wagon.transform.position);
		Assert.Equal(180, wagon.transform.eulerAngles.y, 2);
		Assert.Equal("Track", wagon.GetComponent<TrackCart>().CurrentTrack.name);

		Hold("Up", 30);
		Vector3 v = train.rb.velocity;
		Assert.True(v.z < -0.5f && v.x == 0);
		Transform bogie = train.GetComponent<VehiceTrainWheels>().wheels[0].transform;
		Assert.True(Quaternion.Angle(Quaternion.identity, bogie.localRotation) > 1);
		Engine.Step(180);
		Assert.True(train.rb.velocity.magnitude < 0.1f * v.magnitude); // coasts to a stop
		Hold("Down", 30);
		Assert.True(train.rb.velocity.z > 0.5f);
	}

	// 8. TNT

	static VehicleTNT Tnt(string pName, Vector3 pPosition)
	{
		VehicleTNT tnt = LevelScene.AddVehicle<VehicleTNT>(pName, pPosition, new GameGUIConfig { disconnectButton = true });
		tnt.projector = Go("Projector", tnt.transform).transform;
		return tnt;
	}

	[Fact]
	public void Tnt_BlowsUpPushesAndDestroysWhatIsNear()
	{
		VehicleTNT tnt = null, second = null;
		GameObject barrel = null, crate = null;
		LevelScene s = Play(l =>
		{
			second = Tnt("TNT2", new Vector3(8, 0.5f, -8));
			barrel = Go("Barrel", null, new Vector3(3, 0.5f, -3));
			Add<Rigidbody>(barrel);
			Add<BoxCollider>(barrel);
			Add<DestructionDamage>(barrel).destructionProperties.Add(Fill(new DestructionProperties()));
			crate = Go("Crate", null, new Vector3(60, 0.5f, 0));
			Add<Rigidbody>(crate);
			Add<BoxCollider>(crate);
			return tnt = Tnt("TNT", new Vector3(5, 0.5f, -5));
		});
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
		Vector3 push = s.Truck.rb.velocity;
		Assert.True(push.x < 0 && push.z > 0); // away from the blast
		Assert.Equal(Vector3.zero, crate.GetComponent<Rigidbody>().velocity);

		// What takes explosion damage goes a moment later, the other TNT too.
		Assert.True(barrel.activeSelf && second.gameObject.activeSelf);
		Engine.Step(12);
		Assert.False(barrel.activeSelf);
		Assert.False(second.gameObject.activeSelf);
		Assert.True(crate.activeSelf);
	}

	// 9. Crashes and skidding

	[Fact]
	public void Crashes_SoundByEnergyShakeTheCamera_CrashObjectsSound_WheelsSkid()
	{
		VehicleNormalCar other = null;
		LevelScene s = Play(l =>
		{
			Add<BoxCollider>(Go("Wall", null, new Vector3(-10, 0, -10))).size = new Vector3(4, 4, 4);
			GameObject fence = Go("Fence", null, new Vector3(10, 0, -10));
			Add<BoxCollider>(fence).isTrigger = true;
			Add<CarCrashSound>(fence).crashSound = CRASHSOUND.crash_fence;
			other = LevelScene.AddVehicle<VehicleNormalCar>("Car", new Vector3(-20, 0.5f, 0));
			return null;
		});
		Engine.Step(300);
		Vector3 rest = s.Camera.transform.position;
		Program.Do("collide Truck Wall enter 0.05");
		Program.Do("collide Car Wall enter 5"); // not the driven vehicle
		Assert.DoesNotContain("sound: vehicle_crash_small_new", reports);
		Assert.True(Vector3.Distance(rest, s.Camera.transform.position) < 0.001f);
		Program.Do("collide Truck Wall enter 5");
		Assert.Contains("sound: vehicle_crash_small_new", reports);
		Assert.True(Vector3.Distance(rest, s.Camera.transform.position) > 0.01f);

		Program.Do("trigger Load Fence enter");
		Assert.DoesNotContain("sound: crash_fence", reports);
		Program.Do("trigger Truck Fence enter");
		Assert.Contains("sound: crash_fence", reports);

		UniversalWheel wheel = s.Truck.axleInfos[1].leftUniWheel;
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
		LoadNormal other = null;
		VehicleCrane crane = null;
		LevelScene s = Play(l =>
		{
			other = LevelScene.AddLoad("Crate", new Vector3(-20, 0.5f, 5));
			crane = (VehicleCrane)AddCrane(typeof(VehicleCrane));
			return null;
		});
		VehicleTruck truck = s.Truck;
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
		Program.Do("up Joystick");

		// The hook: only while its crane is driven, a held load is kept, any load leaving clears the candidate.
		Program.Do("trigger HookTrigger Load stay");
		Assert.Null(crane.currentLoad);
		s.Mission.selectVehicle = crane;
		Program.Do("tap Mission");
		Program.Do("tap PopUpMission");
		other.isGrabable = false;
		Program.Do("trigger HookTrigger Crate stay");
		Assert.Null(crane.currentLoad);
		Program.Do("trigger HookTrigger Load stay");
		Program.Do("trigger HookTrigger Crate exit");
		Assert.Null(crane.currentLoad);
		other.isGrabable = true;
		Program.Do("trigger HookTrigger Load stay");
		Program.Do("tap Grab");
		Program.Do("trigger HookTrigger Crate stay");
		Program.Do("trigger HookTrigger Load exit");
		Assert.Same(s.Load, crane.currentLoad);
		Assert.Same(s.Load.r, crane.loadJoint.connectedBody);
	}
}
