using System.Collections.Generic;
using UnityEngine;
using ZenFulcrum.Track;
using static SceneKit;

/// <summary>
/// The yards of world 1 after the fun park, each won by its own missions through its own vehicles:
/// the crane yard (Level_1_3), the building site (Level_1_4), the harbour (Level_1_5) and the
/// railway and road (Level_1_6); and their vehicles and props wired as the scene files hold them.
/// The game's vehicles face their local -z. Tests place them through SceneKit.OnLevel too.
/// </summary>
public static class Yards
{
	/// <summary>A body on a configurable joint under pParent (a rope, a trolley, an arm) with its limits.</summary>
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

	/// <summary>
	/// A hook on a rope (limit 5) under the vehicle, the point loads hang from and the cross marking
	/// the spot below; the hook's trigger "HookTrigger" finds the loads.
	/// </summary>
	static ConfigurableJoint Rope(VehicleBase pVehicle, out Rigidbody pHook, out Transform pConnect, out Transform pCross)
	{
		ConfigurableJoint rope = Joint(pVehicle.transform, "Hook", new Vector3(0, 5, 0), 5);
		GameObject trigger = Go("HookTrigger", rope.transform);
		Add<BoxCollider>(trigger).isTrigger = true;
		Add<ConnectTrigger>(trigger).vehicle = pVehicle.gameObject;
		pHook = rope.GetComponent<Rigidbody>();
		pConnect = Go("Connect", rope.transform).transform;
		pCross = Go("Cross", pVehicle.transform).transform;
		return rope;
	}

	/// <summary>A tower crane: the tower turns on a hinge, a trolley runs along the jib, the hook hangs on a rope.</summary>
	public static VehicleCrane AddCrane(string pName, Vector3 pPosition)
	{
		VehicleCrane crane = LevelScene.AddVehicle<VehicleCrane>(pName, pPosition, new GameGUIConfig { leftDigitalJoystick = true, upButton = true, downButton = true });
		crane.ropeJoint = Rope(crane, out crane.hook, out crane.connect, out crane.cross);
		crane.hingeJoint = Add<HingeJoint>(Go("Tower", crane.transform));
		crane.confJoint = Joint(crane.transform, "Trolley", new Vector3(0, 10, 0), 8);
		return crane;
	}

	/// <summary>A dock crane: a trolley the plus and minus buttons run along its rail, the hook on a rope.</summary>
	public static VehicleCraneDocks AddDockCrane(string pName, Vector3 pPosition)
	{
		VehicleCraneDocks crane = LevelScene.AddVehicle<VehicleCraneDocks>(pName, pPosition, new GameGUIConfig { upButton = true, downButton = true, plusButton = true, minusButton = true });
		crane.ropeJoint = Rope(crane, out crane.hook, out crane.connect, out crane.cross);
		crane.confJoint = Joint(crane.transform, "Trolley", new Vector3(0, 10, 0), 8);
		return crane;
	}

	/// <summary>
	/// A crane truck: drives like a truck, and in crane mode (the Mode button) stands on its
	/// supports while the boom on its turntable turns, tilts and extends in two sections.
	/// </summary>
	public static VehicleCraneTruck AddCraneTruck(string pName, Vector3 pPosition)
	{
		VehicleCraneTruck truck = LevelScene.AddVehicle<VehicleCraneTruck>(pName, pPosition, new GameGUIConfig { leftAnalogJoystick = true, modeButton = true });
		truck.ropeJoint = Rope(truck, out truck.hook, out truck.connect, out truck.cross);
		truck.hingeJoint = Add<HingeJoint>(Joint(truck.transform, "Turntable", new Vector3(0, 1, 0)).gameObject);
		truck.hingeRigidbody = truck.hingeJoint.GetComponent<Rigidbody>();
		truck.firstPartConfJoint = Joint(truck.hingeJoint.transform, "Boom", Vector3.zero);
		truck.confJoint1 = Joint(truck.firstPartConfJoint.transform, "Boom1", Vector3.zero, 4);
		truck.confJoint2 = Joint(truck.confJoint1.transform, "Boom2", Vector3.zero, 4);
		truck.tipGO = Go("Tip", truck.confJoint2.transform);
		truck.craneFocusPoint = truck.tipGO.transform;
		truck.carFocusPoint = truck.transform;
		truck.supports = new[] { Go("Support", truck.transform) };
		truck.RopeExtensionSpeed = 3;
		return truck;
	}

	/// <summary>A helicopter with its rotors and a winch hook; the joystick flies it, plus and minus climb and sink.</summary>
	public static VehicleHelicopter AddHelicopter(string pName, Vector3 pPosition)
	{
		VehicleHelicopter heli = LevelScene.AddVehicle<VehicleHelicopter>(pName, pPosition, new GameGUIConfig { leftAnalogJoystick = true, upButton = true, downButton = true, plusButton = true, minusButton = true });
		heli.ropeJoint = Rope(heli, out heli.hook, out heli.connect, out heli.cross);
		heli.wings = Go("Wings", heli.transform);
		heli.wingsBack = Go("WingsBack", heli.transform);
		return heli;
	}

	/// <summary>A forklift whose fork (limit 2) the up and down buttons lift and lower.</summary>
	public static VehicleForklift AddForklift(string pName, Vector3 pPosition)
	{
		VehicleForklift fork = LevelScene.AddVehicle<VehicleForklift>(pName, pPosition, new GameGUIConfig { leftAnalogJoystick = true, upButton = true, downButton = true });
		fork.forkJoint = Joint(fork.transform, "Fork", new Vector3(0, 0, -3), 2);
		return fork;
	}

	/// <summary>A backhoe: in dig mode (the Mode button) the swing, boom, stick and bucket move within their limits.</summary>
	public static VehicleBackhoe AddBackhoe(string pName, Vector3 pPosition)
	{
		VehicleBackhoe hoe = LevelScene.AddVehicle<VehicleBackhoe>(pName, pPosition, new GameGUIConfig { leftAnalogJoystick = true, modeButton = true });
		hoe.h = Joint(hoe.transform, "Swing", Vector3.zero);
		hoe.s = Joint(hoe.h.transform, "Boom", Vector3.zero, 0, -60, 30);
		hoe.s2 = Joint(hoe.s.transform, "Stick", Vector3.zero, 0, 0, 120);
		hoe.s3 = Joint(hoe.s2.transform, "Bucket", Vector3.zero, 0, 0, 90);
		Shovel(hoe.s3);
		return hoe;
	}

	/// <summary>A bulldozer: up and down move its arm, plus and minus tilt its blade.</summary>
	public static VehicleBulldozer AddBulldozer(string pName, Vector3 pPosition)
	{
		VehicleBulldozer dozer = LevelScene.AddVehicle<VehicleBulldozer>(pName, pPosition, new GameGUIConfig { leftAnalogJoystick = true, upButton = true, downButton = true, plusButton = true, minusButton = true });
		dozer.h = Joint(dozer.transform, "Arm", Vector3.zero, 0, -30, 20);
		dozer.s = Joint(dozer.h.transform, "Blade", Vector3.zero, 0, -30, 20);
		Shovel(dozer.s);
		return dozer;
	}

	/// <summary>A shovel that drags heavily in the loads' layer (Default, the dirt's) and throws up dust while it moves there.</summary>
	static void Shovel(ConfigurableJoint pShovel)
	{
		Add<BoxCollider>(pShovel.gameObject).isTrigger = true;
		ShovelMass mass = Add<ShovelMass>(pShovel.gameObject);
		mass.ps = Add<ParticleSystem>(Go("Dust", pShovel.transform));
		mass.layerMask = 1;
	}

	/// <summary>A fuse vehicle: its joint turns with the steering, its fuse with the rear left wheel.</summary>
	public static VehicleFuse AddFuse(string pName, Vector3 pPosition)
	{
		VehicleFuse fuse = LevelScene.AddVehicle<VehicleFuse>(pName, pPosition);
		fuse.confJoint = Joint(fuse.transform, "Joint", Vector3.zero);
		fuse.fuse = Go("FusePart", fuse.transform);
		return fuse;
	}

	/// <summary>A TNT vehicle: Disconnect blows it up; its projector shows while a TNT is driven.</summary>
	public static VehicleTNT AddTnt(string pName, Vector3 pPosition)
	{
		VehicleTNT tnt = LevelScene.AddVehicle<VehicleTNT>(pName, pPosition, new GameGUIConfig { disconnectButton = true });
		tnt.projector = Go("Projector", tnt.transform).transform;
		return tnt;
	}

	/// <summary>A boat on the water (y = 0), bow away from the camera: engines fore and aft, spray and wake.</summary>
	public static T AddBoat<T>(string pName, Vector3 pPosition, GameGUIConfig pGui) where T : VehicleShip
	{
		T boat = LevelScene.AddVehicle<T>(pName, pPosition, pGui);
		FaceAway(boat);
		boat.GetComponent<Rigidbody>().mass = 10;
		Add<BuoyancyToolkit.BuoyancyForce>(boat.gameObject);
		boat.enginePosition = Go("Engine", boat.transform, new Vector3(0, 0, 3)).transform;
		boat.enginePositionBack = Go("EngineBack", boat.transform, new Vector3(0, 0, -3)).transform;
		boat.frontPS = Add<ParticleSystem>(Go("Spray", boat.transform));
		boat.backPS = Add<ParticleSystem>(Go("Wake", boat.transform));
		boat.waterSound = WATERSOUND.water_boat;
		return boat;
	}

	/// <summary>A speedboat whose outboard motor turns with the steering.</summary>
	public static VehicleSpeed AddSpeedboat(string pName, Vector3 pPosition)
	{
		VehicleSpeed boat = AddBoat<VehicleSpeed>(pName, pPosition, new GameGUIConfig { leftAnalogJoystick = true, leftButton = true, rightButton = true });
		boat.leMotor = new[] { Go("Outboard", boat.transform).transform };
		return boat;
	}

	/// <summary>A ferry whose front and back ramps (limits -20..20) the up and plus buttons lower and raise.</summary>
	public static VehicleFerry AddFerry(string pName, Vector3 pPosition)
	{
		VehicleFerry ferry = AddBoat<VehicleFerry>(pName, pPosition, new GameGUIConfig { leftAnalogJoystick = true, upButton = true, plusButton = true });
		ferry.frontFlap = Joint(ferry.transform, "FrontRamp", Vector3.zero, 0, -20, 20);
		ferry.backFlap = Joint(ferry.transform, "BackRamp", Vector3.zero, 0, -20, 20);
		return ferry;
	}

	/// <summary>A trailer (a LoadTruck) with braked wheels, a hitch, the "Connect" trigger a truck hooks it by and the focus point its arrow follows.</summary>
	public static LoadTruck AddTrailer(string pName, Vector3 pPosition)
	{
		GameObject go = Go(pName, null, pPosition);
		Add<Rigidbody>(go);
		Add<BoxCollider>(go);
		Add<CameraFocusPoint>(go);
		LoadTruck trailer = Add<LoadTruck>(go);
		trailer.connect = Go("Hitch", go.transform, new Vector3(0, 0.5f, 3)).transform;
		trailer.axleInfos.Add(Fill(new AxleInfo { leftUniWheel = Add<UniversalWheel>(Go("TrailerWheelL", go.transform)), rightUniWheel = Add<UniversalWheel>(Go("TrailerWheelR", go.transform)) }));
		GameObject connect = Go("Connect", go.transform, new Vector3(0, 0.5f, 3));
		Add<BoxCollider>(connect).isTrigger = true;
		Add<ConnectLoad>(connect).load = trailer;
		return LevelScene.AddTargetPoint(trailer);
	}

	/// <summary>A straight track of pLength from pPosition along +z; carts are put on the nearest track.</summary>
	public static void AddTrack(string pName, Vector3 pPosition, float pLength)
	{
		Add<Track>(Go(pName, null, pPosition)).length = pLength;
	}

	/// <summary>A light locomotive on a track cart, its bogie turning as it runs; up and down push it along the track.</summary>
	public static VehiceTrain AddTrain(string pName, Vector3 pPosition)
	{
		VehiceTrain train = LevelScene.AddVehicle<VehiceTrain>(pName, pPosition, new GameGUIConfig { upButton = true, downButton = true });
		train.GetComponent<Rigidbody>().mass = 1;
		Add<TrackCart>(train.gameObject);
		Add<VehiceTrainWheels>(train.gameObject).wheels = new[] { Go("Bogie", train.transform) };
		return train;
	}

	/// <summary>Gives a vehicle a self-driving vehicle's damage: a hard crash or a blast wrecks it where it stands, out of play.</summary>
	public static void MakeWreckable(VehicleBase pVehicle)
	{
		DestructionDamage damage = WorldProps.MakeDestructible(pVehicle.gameObject, DestructionType.SELFDRIVINGVEHICLE);
		damage.makeInvisible = false;
		damage.layerMask = 1 | 1 << LevelScene.VehicleLayer;
	}

	/// <summary>A wall the camera sees through while it stands between the camera and the vehicle followed.</summary>
	public static void AddGlassWall(string pName, Vector3 pPosition, Vector3 pSize)
	{
		GameObject go = Go(pName, null, pPosition);
		Add<BoxCollider>(go).size = pSize;
		Add<MeshRenderer>(Go("Bricks", go.transform)).sharedMaterial = new Material(Shader.Find("Standard"));
		Add<TransparentEntity>(go).activated = true;
	}

	/// <summary>An area that, while a vehicle stands in it, makes that vehicle the focus point pLinked's zoom hands over.</summary>
	public static CameraFocusTriggerArea AddFocusArea(string pName, Vector3 pPosition, CameraFocusPoint pLinked)
	{
		GameObject go = Go(pName, null, pPosition);
		Add<BoxCollider>(go).isTrigger = true;
		CameraFocusTriggerArea area = Add<CameraFocusTriggerArea>(go);
		area.linkedCameraFocusPoint = pLinked;
		area.activateCar = true;
		return area;
	}

	/// <summary>A trigger that fails the level when a vehicle falls into it and freezes any other body.</summary>
	public static void AddFall(string pName, Vector3 pPosition, Vector3 pSize)
	{
		GameObject go = Go(pName, null, pPosition);
		BoxCollider box = Add<BoxCollider>(go);
		box.isTrigger = true;
		box.size = pSize;
		Add<FallingTrigger>(go);
	}

	/// <summary>Turns vehicles to face away from the camera (up on the stick drives them ahead).</summary>
	public static void FaceAway(params VehicleBase[] pVehicles)
	{
		foreach (VehicleBase vehicle in pVehicles)
		{
			vehicle.transform.rotation = Quaternion.Euler(0, 225, 0);
		}
	}

	/// <summary>A load and the target it goes into, as mission pMission of pVehicle.</summary>
	static TargetBase Deliver(LevelScene s, string pMission, VehicleBase pVehicle, string pLoad, Vector3 pFrom, string pTarget, Vector3 pTo)
	{
		TargetBase target = LevelScene.AddTarget<TargetBase>(pTarget, pTo, LevelScene.AddLoad(pLoad, pFrom));
		s.AddMission(pMission, "MISSION_DELIVER", pVehicle, target);
		return target;
	}

	/// <summary>
	/// Level_1_3: a tower crane, a crane truck and a helicopter. An auto-check tutorial hands over
	/// the crane, which sets the yard's load down in its target (it snaps in place); the crane
	/// truck lifts a beam onto a platform whose markers go once it is full; the helicopter flies
	/// two crates onto a roof, a target that needs both.
	/// </summary>
	public static void CraneYard(LevelScene s)
	{
		VehicleCrane crane = AddCrane("Crane", new Vector3(-20, 0.5f, 0));
		VehicleCraneTruck craneTruck = AddCraneTruck("CraneTruck", new Vector3(-20, 0.5f, 25));
		VehicleHelicopter heli = AddHelicopter("Helicopter", new Vector3(-25, 0.5f, -25));
		FaceAway(craneTruck);

		// The tutorial comes first; dismissing its briefing completes it.
		MissionBase intro = s.AddMission("Tutorial", "MISSION_DELIVER", crane);
		Add<Tutorial>(intro.gameObject).autoCheck = true;
		List<MissionEntry> missions = s.Missions.missions;
		missions.Insert(0, missions[missions.Count - 1]);
		missions.RemoveAt(missions.Count - 1);
		s.Mission.selectVehicle = crane;
		s.Target.snapping = SNAPPINGTYPE.TARGET_TRANSFORM;

		Deliver(s, "Mission2", craneTruck, "Beam", new Vector3(-30, 0.5f, 25), "Platform", new Vector3(-30, 0, 40)).removeMarkers = true;
		LoadNormal crate1 = LevelScene.AddLoad("Crate1", new Vector3(-35, 0.5f, -25));
		LoadNormal crate2 = LevelScene.AddLoad("Crate2", new Vector3(-35, 0.5f, -30));
		s.AddMission("Mission3", "MISSION_DELIVER", heli, LevelScene.AddTarget<TargetBase>("Roof", new Vector3(-45, 8, -25), crate1, crate2));
	}

	/// <summary>
	/// Level_1_4: the forklift brings the yard's load into its target, the backhoe digs dirt into
	/// a pit, the bulldozer pushes rubble onto a heap (a hard crash wrecks it), and the TNT blows
	/// up the barrel and crates beside it; a fuse vehicle stands by the TNT. A see-through wall
	/// stands between the camera and the forklift; a fence sounds when hit; a pit at the edge fails
	/// the level; a vehicle standing on the turntable gets control when the turntable's button
	/// zooms to it.
	/// </summary>
	public static void BuildingSite(LevelScene s)
	{
		VehicleForklift fork = AddForklift("Forklift", new Vector3(-20, 0.5f, 0));
		VehicleBackhoe hoe = AddBackhoe("Backhoe", new Vector3(-20, 0.5f, 25));
		VehicleBulldozer dozer = AddBulldozer("Bulldozer", new Vector3(-20, 0.5f, -25));
		MakeWreckable(dozer);
		VehicleTNT tnt = AddTnt("TNT", new Vector3(-40, 0.5f, -45));
		VehicleFuse fuse = AddFuse("Fuse", new Vector3(-50, 0.5f, -40));
		FaceAway(fork, hoe, dozer, fuse);
		s.Mission.selectVehicle = fork;

		Deliver(s, "Mission2", hoe, "Dirt", new Vector3(-30, 0.5f, 25), "Pit", new Vector3(-35, 0, 40));
		Deliver(s, "Mission3", dozer, "Rubble", new Vector3(-20, 0.5f, -35), "Heap", new Vector3(-5, 0, -40));
		TargetDestroy blast = LevelScene.AddTarget<TargetDestroy>("Blast", tnt.transform.position);
		blast.destroyGroup = new[] { WorldProps.AddBarrel("Barrel", new Vector3(-43, 0.5f, -45)).gameObject,
			Crate("Crate1", new Vector3(-40, 0.5f, -50)), Crate("Crate2", new Vector3(-37, 0.5f, -45)) };
		s.AddMission("Mission4", "MISSION_DESTROY", tnt, blast);

		AddGlassWall("Wall", new Vector3(-25, 5, -5), new Vector3(4, 10, 4));
		GameObject fence = Go("Fence", null, new Vector3(10, 0, -10));
		Add<BoxCollider>(fence).isTrigger = true;
		Add<CarCrashSound>(fence).crashSound = CRASHSOUND.crash_fence;
		AddFall("Edge", new Vector3(0, -5, -70), new Vector3(140, 4, 10));
		TurnTableBase table = WorldProps.AddTurnTable<TurnTableBase>("Turntable", new Vector3(40, 0, -20), 0, 90, 180);
		table.cameraFocusTriggerArea = AddFocusArea("TurntableZone", table.transform.position, table.GetComponent<CameraFocusPoint>());
		WorldProps.AddFloorButton("TurntableButton", new Vector3(30, 0, -20), false, table.gameObject);
	}

	/// <summary>A crate that breaks at a vehicle's touch.</summary>
	static GameObject Crate(string pName, Vector3 pPosition)
	{
		DestructionDamage crate = WorldProps.AddBarrel(pName, pPosition);
		crate.destructionType = DestructionType.TOUCH;
		return crate.gameObject;
	}

	/// <summary>
	/// Level_1_5: water and its own additive scene. The dock crane lifts the yard's load into the
	/// target on the ship's deck (it snaps on board), the ship carries it to the pier, the
	/// speedboat pushes a buoy to its mooring and the ferry brings cargo to the landing.
	/// </summary>
	public static void Harbour(LevelScene s)
	{
		s.LevelManager.addScene = "Level_1_5_Water";
		WorldProps.AddWater(new Vector3(-40, 0, 0));
		VehicleCraneDocks crane = AddDockCrane("DockCrane", new Vector3(-5, 0.5f, 25));
		VehicleShip ship = AddBoat<VehicleShip>("Ship", new Vector3(-25, 0, 10), new GameGUIConfig { leftAnalogJoystick = true });
		VehicleSpeed speedboat = AddSpeedboat("Speedboat", new Vector3(-25, 0, 35));
		VehicleFerry ferry = AddFerry("Ferry", new Vector3(-25, 0, -20));

		s.Mission.selectVehicle = crane;
		s.Target.transform.SetParent(ship.transform, false);
		s.Target.transform.localPosition = new Vector3(0, 1.5f, 0);
		s.Target.snapping = SNAPPINGTYPE.TARGET_TRANSFORM;
		TargetBase pier = LevelScene.AddTarget<TargetBase>("Pier", new Vector3(-60, 0, 10), s.Load);
		s.AddMission("Mission2", "MISSION_DELIVER", ship, pier);
		Deliver(s, "Mission3", speedboat, "Buoy", new Vector3(-35, 0, 40), "Mooring", new Vector3(-60, 0, 40));
		Deliver(s, "Mission4", ferry, "Cargo", new Vector3(-25, 1.5f, -20), "Landing", new Vector3(-60, 0, -20));
	}

	/// <summary>
	/// Level_1_6: the truck hooks the trailer and parks it in the yard's target, a trailer's target
	/// whose arrow follows the trailer; the train, a reversed wagon ahead of it on the track (a
	/// siding lies further off), pushes the wagon into the station; and the five cars park in the
	/// car park.
	/// </summary>
	public static void RailwayAndRoad(LevelScene s)
	{
		LoadTruck trailer = AddTrailer("Trailer", new Vector3(0, 0.5f, -8));
		TargetTruckLoad target = LevelScene.AddTarget<TargetTruckLoad>("Target", s.Target.transform.position, trailer);
		target.loadTruck = trailer;
		Add<GenericMarkerHelper>(target.gameObject);
		Object.DestroyImmediate(s.Target.gameObject);
		s.Target = s.Mission.targets[0] = target;

		AddTrack("Track", new Vector3(30, 0, 0), 40);
		AddTrack("Siding", new Vector3(90, 0, 0), 40);
		VehiceTrain train = AddTrain("Train", new Vector3(31, 0.5f, 10));
		LoadNormal wagon = LevelScene.AddLoad("Wagon", new Vector3(29, 0.5f, 20));
		Add<TrackCart>(wagon.gameObject).cartReversed = true;
		s.AddMission("Mission2", "MISSION_DELIVER", train, LevelScene.AddTarget<TargetBase>("Station", new Vector3(30, 0, 38), wagon));

		VehicleBase[] cars = { LevelScene.AddVehicle<VehicleNormalCar>("Car", new Vector3(-20, 0.5f, 0)),
			LevelScene.AddVehicle<VehicleTruckSmall>("SmallTruck", new Vector3(-20, 0.5f, 10)),
			LevelScene.AddVehicle<VehiclePickup>("Pickup", new Vector3(-20, 0.5f, 20)),
			LevelScene.AddVehicle<VehiclePolice>("Police", new Vector3(-20, 0.5f, -10)),
			LevelScene.AddVehicle<VehicleRV>("RV", new Vector3(-20, 0.5f, -20)) };
		FaceAway(cars);
		LoadBase[] parked = new LoadBase[cars.Length];
		Set(parked, i => LevelScene.AddTargetPoint(Add<LoadNormal>(cars[i].gameObject)));
		s.AddMission("Mission3", "MISSION_DELIVER", cars[0], LevelScene.AddTarget<TargetBase>("CarPark", new Vector3(-40, 0, 0), parked));
	}
}
