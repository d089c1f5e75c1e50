using UnityEngine;
using static SceneKit;

/// <summary>
/// A level's machinery and props as its scene file holds them: floor buttons and what they drive,
/// destructibles, people to spare, the crew, water and moving scenery. The fun park (the second
/// level of world 1) holds one of each; tests place them through SceneKit.OnLevel.
/// </summary>
public static class WorldProps
{
	/// <summary>The splatter a person leaves, for the level's "Particles" pool; it despawns itself after a while.</summary>
	public static GameObject Splatter()
	{
		return Prefab("BloodSplatter", () =>
		{
			GameObject go = Go("BloodSplatter");
			Add<ParticleSystem>(go);
			Add<DespawnSelf>(go).time = 2;
			return go;
		});
	}

	/// <summary>A floor button: a red and a green light, and a pad whose trigger hands vehicles to the button.</summary>
	public static ButtonBase AddFloorButton(string pName, Vector3 pPosition, bool pStaysOn, params GameObject[] pReceivers)
	{
		GameObject go = Go(pName, null, pPosition);
		ButtonBase button = Add<ButtonBase>(go);
		button.staysOn = pStaysOn;
		button.receivers = pReceivers;
		button.red = Go("Red", go.transform);
		button.green = Go("Green", go.transform);
		button.green.SetActive(false);
		GameObject pad = Go("Pad", go.transform);
		Add<BoxCollider>(pad).isTrigger = true;
		Add<ConnectTrigger>(pad).vehicle = go;
		return button;
	}

	/// <summary>A platform whose deck (a kinematic body) travels the path from pFrom to pTo.</summary>
	public static PlatformBase AddPlatform(string pName, Vector3 pFrom, Vector3 pTo, PlatformType pType)
	{
		GameObject go = Go(pName, null, pFrom);
		Add<CameraFocusPoint>(go);
		PlatformPath path = Add<PlatformPath>(Go("Path", go.transform));
		path.waypoints = new[] { Go("Start", path.transform).transform, Go("End", path.transform, pTo - pFrom).transform };
		GameObject deck = Go("Deck", go.transform);
		Add<Rigidbody>(deck).isKinematic = true;
		Add<BoxCollider>(deck).size = new Vector3(6, 0.5f, 6);
		Add<PlatformSyncStart>(deck).start = path.waypoints[0];
		PlatformBase platform = Add<PlatformBase>(go);
		platform.platformType = pType;
		platform.path = path;
		platform.platform = deck;
		return platform;
	}

	/// <summary>A body hinged to its parent, named pName under pParent.</summary>
	static HingeJoint Hinged(string pName, Transform pParent)
	{
		GameObject go = Go(pName, pParent);
		Add<Rigidbody>(go).mass = 500;
		Add<BoxCollider>(go).size = new Vector3(6, 0.5f, 8);
		HingeJoint hinge = Add<HingeJoint>(go);
		hinge.useMotor = true;
		hinge.useLimits = true;
		return hinge;
	}

	public static MovableBridgeBase AddBridge(string pName, Vector3 pPosition)
	{
		GameObject go = Go(pName, null, pPosition);
		Add<CameraFocusPoint>(go);
		HingeJoint hinge = Hinged("Flap", go.transform);
		MovableBridgeBase bridge = Add<MovableBridgeBase>(go);
		bridge.hingeFlap = hinge;
		bridge.body = hinge.GetComponent<Rigidbody>();
		return bridge;
	}

	public static BarrierBase AddBarrier(string pName, Vector3 pPosition)
	{
		GameObject go = Go(pName, null, pPosition);
		Add<CameraFocusPoint>(go);
		HingeJoint hinge = Hinged("Boom", go.transform);
		BarrierBase barrier = Add<BarrierBase>(go);
		barrier.hingeJoint = hinge;
		return barrier;
	}

	/// <summary>A turntable (or catapult): a table body on a configurable joint turning about its base.</summary>
	public static T AddTurnTable<T>(string pName, Vector3 pPosition, params float[] pAngles) where T : TurnTableBase
	{
		GameObject go = Go(pName, null, pPosition);
		Add<CameraFocusPoint>(go);
		GameObject table = Go("Table", go.transform);
		Add<Rigidbody>(table);
		Add<BoxCollider>(table).size = new Vector3(8, 0.5f, 8);
		T turnTable = Add<T>(go);
		turnTable.confJoint = Add<ConfigurableJoint>(table);
		turnTable.myBase = Go("Base", go.transform, new Vector3(0, -0.5f, 0));
		turnTable.angles = pAngles;
		return turnTable;
	}

	/// <summary>Makes an object with a body breakable: a burst of wood where it stands, a push around it.</summary>
	public static DestructionDamage MakeDestructible(GameObject pGo, DestructionType pType, bool pEndsGame = false)
	{
		DestructionDamage damage = Add<DestructionDamage>(pGo);
		damage.destructionType = pType;
		damage.endsGame = pEndsGame;
		damage.failReason = FAILREASON.EXPLOSION;
		damage.layerMask = 1 << LevelScene.VehicleLayer;
		damage.explosionRadius = 8;
		damage.explosionForce = 5000;
		damage.destructionProperties.Add(Fill(new DestructionProperties()));
		return damage;
	}

	/// <summary>A barrel: a light body that breaks on a small hit.</summary>
	public static DestructionDamage AddBarrel(string pName, Vector3 pPosition, bool pEndsGame = false)
	{
		GameObject go = Go(pName, null, pPosition);
		Add<Rigidbody>(go).mass = 50;
		Add<BoxCollider>(go);
		return MakeDestructible(go, DestructionType.BARREL, pEndsGame);
	}

	/// <summary>Someone a vehicle must not touch.</summary>
	public static DyingEntity AddPerson(string pName, Vector3 pPosition)
	{
		GameObject go = Go(pName, null, pPosition);
		Add<BoxCollider>(go).isTrigger = true;
		return Add<DyingEntity>(go);
	}

	public static EasterEgg AddEasterEgg(string pName, Vector3 pPosition, int pCrew)
	{
		GameObject go = Go(pName, null, pPosition);
		Add<BoxCollider>(go).isTrigger = true;
		EasterEgg egg = Add<EasterEgg>(go);
		egg.crewNumber = pCrew;
		egg.layerMask = 1 << LevelScene.VehicleLayer;
		return egg;
	}

	/// <summary>A mesh with the name the crews' data know ("CrewBody"), in the scene's own look.</summary>
	public static CrewSwap AddCrewSwap(string pName, Vector3 pPosition)
	{
		GameObject go = Go(pName, null, pPosition);
		Add<MeshFilter>(go).sharedMesh = new Mesh { name = "CrewBody" };
		Add<MeshRenderer>(go).sharedMaterial = new Material(Shader.Find("Standard"));
		return Add<CrewSwap>(go);
	}

	public static CrewPosition AddCrewPosition(string pName, Vector3 pPosition)
	{
		return Add<CrewPosition>(Go(pName, null, pPosition));
	}

	/// <summary>Moving water; boats float on it (the water surface is y = 0).</summary>
	public static void AddWater(Vector3 pPosition)
	{
		GameObject water = Go("Water", null, pPosition);
		Add<MeshRenderer>(water).sharedMaterial = new Material(Shader.Find("Standard")) { name = "Water" };
		Add<WaterMove>(water);
	}

	/// <summary>Water, a windmill, a waving flag, a power line between two poles, and debris that clears itself.</summary>
	public static void AddScenery(Vector3 pPosition)
	{
		AddWater(pPosition);
		Add<SpinAnimation>(Go("Windmill", null, pPosition + new Vector3(10, 5, 0)));
		AnimationTilt flag = Add<AnimationTilt>(Go("Flag", null, pPosition + new Vector3(-10, 3, 0)));
		flag.to = new Vector3(0, 0, 20);
		flag.tweenType = LeanTweenType.easeInOutSine;
		LineRenderUtil line = Add<LineRenderUtil>(Go("PowerLine", null, pPosition));
		Add<LineRenderer>(line.gameObject);
		line.points = new[] { Go("Pole1", null, pPosition + new Vector3(0, 6, 10)).transform, Go("Pole2", null, pPosition + new Vector3(20, 6, 10)).transform };
		GameObject debris = Go("Debris", null, pPosition + new Vector3(5, 0, -5));
		Add<MeshFilter>(debris).sharedMesh = new Mesh { name = "Debris" };
		Add<MeshRenderer>(debris);
		Add<DestroyTimerScript>(debris);
	}

	/// <summary>
	/// The fun park beside the yard: a floor button raising a lift, one lowering a bridge and
	/// opening a barrier, one turning a turntable and a catapult; a kill and a destroy mission after
	/// the delivery, an easter egg with the crew at the gate, the scenery, a wobbling mission button
	/// and clicking pause and repeat buttons.
	/// </summary>
	public static void FunPark(LevelScene s)
	{
		PlatformBase lift = AddPlatform("Lift", new Vector3(40, 0, 0), new Vector3(40, 10, 0), PlatformType.ONEWAY);
		AddFloorButton("LiftButton", new Vector3(30, 0, 0), false, lift.gameObject);
		MovableBridgeBase bridge = AddBridge("Bridge", new Vector3(40, 0, 30));
		BarrierBase barrier = AddBarrier("Barrier", new Vector3(30, 0, 30));
		AddFloorButton("GateButton", new Vector3(25, 0, 30), true, bridge.gameObject, barrier.gameObject);
		TurnTableBase table = AddTurnTable<TurnTableBase>("TurnTable", new Vector3(40, 0, 60), 0, 90, 180);
		Catapult catapult = AddTurnTable<Catapult>("Catapult", new Vector3(60, 0, 60), 0, 60);
		AddFloorButton("TableButton", new Vector3(30, 0, 60), false, table.gameObject, catapult.gameObject);

		s.Particles.prefabs.Add(Splatter());
		DyingEntity person = AddPerson("Scarecrow", new Vector3(-20, 0, 20));
		TargetKill kill = LevelScene.AddTarget<TargetKill>("KillTarget", new Vector3(-20, 0, 20));
		kill.deadGroup = new[] { person.gameObject };
		s.AddMission("Mission2", "MISSION_KILL", s.Truck, kill);
		DestructionDamage crate = AddBarrel("Crate", new Vector3(-20, 0.5f, 40));
		TargetDestroy destroy = LevelScene.AddTarget<TargetDestroy>("DestroyTarget", new Vector3(-20, 0, 40));
		destroy.destroyGroup = new[] { crate.gameObject };
		s.AddMission("Mission3", "MISSION_DESTROY", s.Truck, destroy);

		AddEasterEgg("EasterEgg", new Vector3(0, 1, 40), 2);
		AddCrewSwap("GateKeeper", new Vector3(25, 0, 25));
		AddCrewPosition("Visitor", new Vector3(25, 0, 35));
		AddScenery(new Vector3(0, 0, -40));
		Add<ButtonWobble>(s.Gui.missionButton);
		Add<ButtonSound>(s.Gui.pauseButton);
		Add<ButtonSound>(s.Gui.repeatButton);
	}
}
