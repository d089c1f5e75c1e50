/*
 * Builds a level scene in code, one object at a time, through the SceneKit helpers, and keeps each
 * important component in a LevelScene field so a test can reach it. Build fills an instance in a
 * fixed order: camera, audio and light, then the managers, then the canvas through BuildGui and
 * BuildPopUps, then the yard, and last the MissionManager with its first mission. The static Add*
 * methods each build one self-contained object and return its main component. AddMission is the
 * one instance helper and depends on Missions already being set. Vehicles, the level's self-moving
 * mask and the star's mask all take their layer from VehicleLayer.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using static SceneKit;

/// <summary>
/// A level scene as its scene file holds it: managers, the "#GUI" canvas with every control and
/// pop-up, the camera, and a small yard with a truck, a load, a target and a star. Build() runs
/// while the scene loads; the static Add* helpers let a test place more (call them from
/// SceneKit.OnLevel, which runs inside the scene build, so their Awake comes after the wiring).
/// </summary>
public class LevelScene
{
	/// <summary>
	/// VehicleLayer is the layer vehicles are put on; the masks built from it are 1 &lt;&lt; 8 =
	/// 256, so the vehicle layer, LevelManager.selfMovingLayerMask and StarCollect.layerMask stay
	/// in step.
	/// </summary>
	public const int VehicleLayer = 8;

	/// <summary>
	/// Each of these fields stays null until Build or one of its helpers assigns it.
	/// </summary>
	public Camera Camera;
	public CameraController CameraController;
	public Canvas Canvas;
	public GameGUIController Gui;
	public PopUpManager PopUps;
	public StarManager Stars;
	public MissionManager Missions;
	public MissionBase Mission;
	public TutorialManager Tutorials;
	public LevelManager LevelManager;
	public ClientChooser Clients;
	public VehicleController Vehicles;
	public VehicleDummy Dummy;
	public SpawnPool Particles;
	public VehicleTruck Truck;
	public LoadNormal Load;
	public TargetBase Target;
	public StarCollect Star;
	public ShareAndRate Share;

	/// <summary>
	/// Each step assigns the fields that later steps read. BuildGui creates Share before
	/// BuildPopUps wires buttons to it, and Missions exists before AddMission parents under it.
	/// </summary>
	public static LevelScene Build()
	{
		LevelScene s = new LevelScene();
		s.Camera = MainCamera(new Vector3(-30, 40, -30));
		Add<GradientBackground>(s.Camera.gameObject);
		s.CameraController = Add<CameraController>(s.Camera.gameObject);
		// A layer mask of 1 sets bit 0 only, so the camera controller considers just layer 0.
		s.CameraController.layermask = 1;
		Audio();
		Add<LightDirection>(Add<Light>(Go("Directional Light")).gameObject);

		s.LevelManager = Add<LevelManager>(Go("LevelManager"));
		s.LevelManager.waterMaterial = new Material(Shader.Find("Standard"));
		// These are bit masks: 1 << 9 = 512 selects layer 9 for wheels and 1 << 4 = 16 selects
		// layer 4 for water.
		s.LevelManager.wheelLayerMask = 1 << 9;
		s.LevelManager.waterLayerMask = 1 << 4;
		s.LevelManager.selfMovingLayerMask = 1 << VehicleLayer;
		s.Particles = Add<SpawnPool>(Go("Particles"));
		s.Particles.poolName = "Particles";
		// The burst object carries a DestructionParticle whose ps is the ParticleSystem on that
		// same object. It is then registered as the pool's only particle prefab.
		GameObject burst = Go("Destruction");
		Add<DestructionParticle>(burst).ps = Add<ParticleSystem>(burst);
		s.Particles.prefabs.Add(Engine.Prefab(burst));
		s.Tutorials = Add<TutorialManager>(Go("TutorialManager"));
		Add<MenuBounds>(Go("MenuBounds")).radius = 100;
		Add<CameraColorManager>(Go("CameraColorManager"));
		Add<CrewSwapManager>(Go("CrewSwapManager"));
		CrewManager crews = Add<CrewManager>(Go("CrewManager"));
		// This adds one Crew per MenuScene.CrewCount. With a count of 3 that gives Crew0 to Crew2,
		// each with one prefab built as CrewGuy0 to CrewGuy2.
		for (int i = 0; i < MenuScene.CrewCount; i++)
		{
			string guy = "CrewGuy" + i;
			// guy is declared inside the loop, so each lambda captures its own name. Capturing the
			// shared loop variable i instead would give every lambda the loop's final value.
			crews.crews.Add(new Crew { name = "Crew" + i, crewPrefabs = new[] { Prefab(guy, () => Go(guy)) } });
		}

		s.Vehicles = Add<VehicleController>(Go("VehicleController"));
		GameObject dummy = Go("#VehicleDummy");
		Add<CameraFocusPoint>(dummy);
		s.Dummy = Add<VehicleDummy>(dummy);
		s.Dummy.canBeActivated = false;
		// The dummy also carries a CameraFocusPoint, and the VehicleController is pointed at it.
		s.Vehicles.vehicleDummy = s.Dummy;

		BuildGui(s);

		// The yard: a truck, a load to bring into the target, and a star on the way.
		s.Truck = AddTruck("Truck", new Vector3(0, 0.5f, 0));
		Yards.FaceAway(s.Truck);
		s.Load = AddLoad("Load", new Vector3(0, 0.5f, 15));
		// The target gets the yard's load as its only entry in loads.
		s.Target = AddTarget<TargetBase>("Target", new Vector3(20, 0, 20), s.Load);
		s.Star = AddStar("Star", new Vector3(10, 1, 5));

		s.Missions = Add<MissionManager>(Go("MissionManager"));
		s.Missions.time = 300;
		// This must come after Missions is assigned, because AddMission reads Missions.transform
		// and Missions.missions.
		s.Mission = s.AddMission("Mission1", "MISSION_DELIVER", s.Truck, s.Target);
		return s;
	}

	/// <summary>
	/// This creates the canvas with its GameGUIController and fills the controller's fields with
	/// the controls, markers and star bar. BuildPopUps runs before the pause and repeat buttons are
	/// wired, because their OnClick target is s.PopUps, which BuildPopUps assigns.
	/// </summary>
	static void BuildGui(LevelScene s)
	{
		s.Canvas = Canvas("#GUI");
		Transform c = s.Canvas.transform;
		GameGUIController g = s.Gui = Add<GameGUIController>(s.Canvas.gameObject);
		g.canvas = s.Canvas;
		g.canvasScaler = s.Canvas.GetComponent<CanvasScaler>();
		g.touchControl = Ui("TouchControl", c, 1920, 1080);
		Add<TouchControl>(g.touchControl);

		// The controls; each holds the virtual button of its name.
		g.leftBottomControls = Ui("LeftBottomControls", c, 600, 600, -700, -250).GetComponent<RectTransform>();
		Transform lb = g.leftBottomControls;
		g.leftAnalogJoystick = Control("Joystick", lb, 0, 0);
		Joystick stick = Add<Joystick>(Img("Stick", g.leftAnalogJoystick.transform, 120, 120));
		// The joystick's centre is the stick image's own RectTransform.
		stick.center = stick.GetComponent<RectTransform>();
		g.joystickLeftDirection = Add<Image>(Ui("DirectionArrow", g.leftAnalogJoystick.transform, 200, 200));
		g.leftDigitalJoystick = Ui("DigitalJoystick", lb, 300, 300);
		// These four buttons are not kept in any field; they are reached only through the virtual
		// buttons of their names.
		foreach (string d in new[] { "Digital_Up", "Digital_Down", "Digital_Left", "Digital_Right" })
		{
			Control(d, g.leftDigitalJoystick.transform, 0, 0);
		}
		// The array order is Up, Down, Left, Right.
		g.alternativeControls = new[] { Control("UpAlternative", c, -500, -300), Control("DownAlternative", c, -500, -450),
			Control("LeftAlternative", c, -850, -400), Control("RightAlternative", c, -700, -400) };
		// The right-hand cluster is centred on (800, -300). Up and Down sit 100 above and below
		// it, and Left and Right sit 150 to each side.
		g.upButton = Control("Up", c, 800, -200);
		g.downButton = Control("Down", c, 800, -400);
		g.leftButton = Control("Left", c, 650, -300);
		g.rightButton = Control("Right", c, 900, -300);
		g.plusButton = Control("Plus", c, 650, -200);
		g.minusButton = Control("Minus", c, 650, -400);
		g.grabButton = Control("Grab", c, 800, -100);
		g.releaseButton = Control("Release", c, 650, -100);
		g.connectButton = Control("Connect", c, 500, -100);
		g.disconnectButton = Control("Disconnect", c, 500, -250);
		g.modeButton = Control("Mode", c, 500, -400);
		g.missionButton = Control("Mission", c, -850, 450);
		g.missionButtonImage = Img("MissionIcon", g.missionButton.transform, 100, 100).GetComponent<Image>();
		g.pauseButton = Img("Pause", c, 100, 100, 850, 450);
		g.repeatButton = Img("Repeat", c, 100, 100, 740, 450);
		// ShareAndRate sits on a plain object outside the canvas. It has to exist before
		// BuildPopUps, whose share and buy buttons target it.
		s.Share = Add<ShareAndRate>(Go("ShareAndRate"));
		g.stars = Ui("Stars", c, 400, 120, 0, 470);
		g.clock = Img("Clock", c, 200, 80, -600, 470);
		g.clockTime = Label("ClockTime", g.clock.transform);
		g.FPS = Ui("FPS", c, 200, 50, 0, -500);
		Add<FPS>(g.FPS).textUI = Add<Text>(g.FPS);
		g.markers = Ui("Markers", c, 1920, 1080).transform;
		g.targetMarkers = Ui("TargetMarkers", c, 1920, 1080).transform;
		g.markerPrefab = Prefab("CarMarker", CarMarker);
		g.genericMarker = Prefab("TargetArrow", TargetArrow);
		// One factory serves both prefabs; the lambdas differ only in the name handed to
		// LoadMarker.
		g.grabbableLoadPrefab = Prefab("LoadMarker", () => LoadMarker("LoadMarker"));
		g.explosionLoadPrefab = Prefab("ExplosionMarker", () => LoadMarker("ExplosionMarker"));

		// The star bar.
		s.Stars = Add<StarManager>(g.stars);
		s.Stars.starContainer = g.stars.GetComponent<RectTransform>();
		// There are three slots. x = -120 + i * 120 gives -120, 0 and 120, and each star is made
		// after its slot at the same spot, so it is drawn over the slot.
		s.Stars.starsBG = new RectTransform[3];
		s.Stars.stars = new RectTransform[3];
		for (int i = 0; i < 3; i++)
		{
			s.Stars.starsBG[i] = Img("StarSlot" + (i + 1), g.stars.transform, 100, 100, -120 + i * 120, 0).GetComponent<RectTransform>();
			s.Stars.stars[i] = Img("Star" + (i + 1), g.stars.transform, 100, 100, -120 + i * 120, 0).GetComponent<RectTransform>();
		}

		BuildPopUps(s, c);
		Click(g.pauseButton, s.PopUps, "MakePauseNow");
		Click(g.repeatButton, s.PopUps, "RepeatLevel");
	}

	/// <summary>
	/// The button gets an OnClick component that stores the target component and the method's name
	/// as a string.
	/// </summary>
	static void Click(GameObject pButton, Component pTarget, string pMethod)
	{
		OnClick click = Add<OnClick>(pButton);
		click.target = pTarget;
		click.method = pMethod;
	}

	/// <summary>
	/// This builds the PopUpManager's full-canvas panel with its background, client picture and the
	/// mission, success, failed and pause pop-ups. Buttons call PopUpManager or ShareAndRate
	/// methods by name. The success, failed and pause pop-ups are placed at y 1250, beyond the
	/// 1080-high panel.
	/// </summary>
	static void BuildPopUps(LevelScene s, Transform c)
	{
		PopUpManager p = s.PopUps = Add<PopUpManager>(Ui("PopUps", c, 1920, 1080));
		Transform t = p.transform;
		p.background = Img("Background", t, 1920, 1080).GetComponent<Image>();
		p.noTouch = Img("NoTouch", t, 1920, 1080);
		// noTouch and the result background start hidden.
		p.noTouch.SetActive(false);
		p.popUpSuccessBG = Img("ResultBackground", t, 1920, 1080);
		p.popUpSuccessBG.SetActive(false);

		// The client who gives the missions: one picture per world and per crew.
		p.client = Img("Client", t, 400, 600, -275, 0);
		s.Clients = Add<ClientChooser>(p.client);
		// There are four world pictures. The crews array has CrewCount - 1 entries, so four crews
		// give ClientCrew1 to ClientCrew3.
		s.Clients.world = new GameObject[4];
		Set(s.Clients.world, i => Img("ClientWorld" + (i + 1), p.client.transform, 400, 600));
		s.Clients.crews = new GameObject[MenuScene.CrewCount - 1];
		Set(s.Clients.crews, i => Img("ClientCrew" + (i + 1), p.client.transform, 400, 600));
		p.arrow = Img("Arrow", t, 100, 100);

		GameObject mission = Img("PopUpMission", t, 900, 400, 500, 250);
		p.popUpMission = Add<PopUpMission>(mission);
		p.popUpMission.background = mission.GetComponent<Image>();
		p.popUpMission.count = Label("Count", mission.transform, "", 0, 150);
		p.popUpMission.text = Label("Text", mission.transform, "", 0, 0);
		// Tapping the mission pop-up itself calls CancelMissionAnimation.
		Click(mission, p, "CancelMissionAnimation");

		GameObject success = Img("PopUpSuccess", t, 1000, 800, 0, 1250);
		PopUpSuccess ok = p.popUpSuccess = Add<PopUpSuccess>(success);
		ok.level = Label("Level", success.transform, "", 0, 300);
		ok.world = Label("World", success.transform, "", 0, 220);
		ok.reason = Label("Reason", success.transform, "", 0, 140);
		ok.failed = Img("Failed", success.transform).GetComponent<Image>();
		ok.approved = Img("Approved", success.transform).GetComponent<Image>();
		ok.canvasRect = c.GetComponent<RectTransform>();
		ok.starsBG = new RectTransform[3];
		ok.stars = new RectTransform[3];
		for (int i = 0; i < 3; i++)
		{
			// The success stars are larger, at 150 px, and spaced 200 apart: x = -200, 0 and 200.
			ok.starsBG[i] = Img("StarSlot" + (i + 1), success.transform, 150, 150, -200 + i * 200, 0).GetComponent<RectTransform>();
			ok.stars[i] = Img("Star" + (i + 1), success.transform, 150, 150, -200 + i * 200, 0).GetComponent<RectTransform>();
		}
		// The arguments are the name, parent, target component, method name, an unused null, and
		// x, y. Next, Repeat and Menu sit at x 250, 0 and -250 on one row.
		Button("NextLevel", success.transform, p, "NextLevel", null, 250, -300);
		Button("RepeatLevel", success.transform, p, "RepeatLevel", null, 0, -300);
		Button("Menu", success.transform, p, "ReturnToMenu", null, -250, -300);
		Button("ShareLevel", success.transform, s.Share, "OnSharingLevelClick", null, 400, 300);
		Button("Twitter", success.transform, s.Share, "ShareTwitterInLevel", null, 400, 200);
		Button("Facebook", success.transform, s.Share, "ShareFacebookInLevel", null, 400, 100);
		// The BuyNoAds button is kept in buyAds, unlike the share buttons.
		p.buyAds = Button("BuyNoAds", success.transform, s.Share, "BuyNoAds", null, 0, -400);

		GameObject fail = Img("PopUpFailed", t, 1000, 800, 0, 1250);
		// The failed pop-up repeats the three labels and two images but has no star rows and no
		// canvasRect.
		PopUpFail no = p.popUpFailed = Add<PopUpFail>(fail);
		no.level = Label("Level", fail.transform, "", 0, 300);
		no.world = Label("World", fail.transform, "", 0, 220);
		no.reason = Label("Reason", fail.transform, "", 0, 140);
		no.failed = Img("Failed", fail.transform).GetComponent<Image>();
		no.approved = Img("Approved", fail.transform).GetComponent<Image>();
		Button("RepeatLevelFail", fail.transform, p, "RepeatLevelFail", null, 0, -300);
		Button("Menu", fail.transform, p, "ReturnToMenu", null, -250, -300);
		p.skipLevelButton = Button("SkipLevel", fail.transform, p, "SkipLevel", null, 250, -300);

		GameObject pause = Img("PopUpPause", t, 1000, 800, 0, 1250);
		p.popUpPause = Add<PopUpPause>(pause);
		p.popUpPause.normalSteer = Toggle("NormalSteer", pause.transform);
		p.popUpPause.alternativeSteer = Toggle("AlternativeSteer", pause.transform);
		// The toggles are wired straight to PopUpPause's methods through onValueChanged, rather
		// than by a method name through OnClick.
		p.popUpPause.normalSteer.onValueChanged.AddListener(p.popUpPause.SetNormalSteer);
		p.popUpPause.alternativeSteer.onValueChanged.AddListener(p.popUpPause.SetAlternativeSteer);
		Button("Resume", pause.transform, p, "RemovePause", null, 250, -300);
		Button("Menu", pause.transform, p, "ReturnToMenu", null, -250, -300);
		p.skipLevelButtonPause = Button("SkipLevel", pause.transform, p, "SkipLevel", null, 0, -300);
		// The pause pop-up and its skip button start hidden.
		p.skipLevelButtonPause.SetActive(false);
		pause.SetActive(false);
	}

	/// <summary>An on-screen control: the ButtonControl holds the virtual button of its name.</summary>
	static GameObject Control(string pName, Transform pParent, float pX, float pY)
	{
		GameObject go = Img(pName, pParent, 120, 120, pX, pY);
		Add<ButtonControl>(go);
		return go;
	}

	/// <summary>The tappable marker over a vehicle (CarSelect.SelectCar is its button).</summary>
	static GameObject CarMarker()
	{
		GameObject go = Ui("CarMarker", null, 100, 100);
		CarSelect select = Add<CarSelect>(go);
		select.normalButton = Button("SelectButton", go.transform, select, "SelectCar");
		return go;
	}

	/// <summary>
	/// This is a factory for Prefab: an 80x80 root holding a GenericMarker whose image is an 80x80
	/// Arrow child.
	/// </summary>
	static GameObject TargetArrow()
	{
		GameObject go = Ui("TargetArrow", null, 80, 80);
		Add<GenericMarker>(go).image = Img("Arrow", go.transform, 80, 80).GetComponent<Image>();
		return go;
	}

	/// <summary>
	/// The Button child is 100x100 and the Icon inside it is 80x80.
	/// </summary>
	static GameObject LoadMarker(string pName)
	{
		GameObject go = Ui(pName, null, 100, 100);
		GrabbableLoad marker = Add<GrabbableLoad>(go);
		marker.normalButton = Img("Button", go.transform, 100, 100);
		marker.image = Img("Icon", go.transform, 80, 80).GetComponent<Image>();
		return go;
	}

	/// <summary>
	/// A vehicle wired like the truck: body, box collider, camera focus point, a steered front
	/// axle and a driven rear axle of UniversalWheels, a back light, on the Vehicles layer, with
	/// skid marks under the driven wheels. The game's vehicles face their local -z (negative motor
	/// drives forward), so the front axle sits at -z and the back light at +z.
	/// </summary>
	public static T AddVehicle<T>(string pName, Vector3 pPosition, GameGUIConfig pGui = null) where T : VehicleBase
	{
		GameObject go = Go(pName, null, pPosition);
		go.layer = VehicleLayer;
		Rigidbody body = Add<Rigidbody>(go);
		body.mass = 1500;
		Add<BoxCollider>(go).size = new Vector3(2.5f, 2, 6);
		Add<CameraFocusPoint>(go);
		T vehicle = Add<T>(go);
		// With no pGui, the vehicle shows only the left analog joystick.
		vehicle.vehicleGUI = pGui ?? new GameGUIConfig { leftAnalogJoystick = true };
		vehicle.engineSoundType = ENGINESOUNDTYPE.engine_truck;
		vehicle.backlights = new[] { Go("Backlight", go.transform, new Vector3(0, 1, 3)) };
		vehicle.axleInfos.Add(Axle(go.transform, -2, true, false));
		vehicle.axleInfos.Add(Axle(go.transform, 2, false, true));
		return vehicle;
	}

	static AxleInfo Axle(Transform pVehicle, float pZ, bool pSteering, bool pMotor)
	{
		// Wheels are named from pSteering alone: a steering axle gets FL/FR and any other gets
		// RL/RR.
		AxleInfo axle = Fill(new AxleInfo { steering = pSteering, motor = pMotor });
		axle.leftUniWheel = Add<UniversalWheel>(Go("Wheel" + (pSteering ? "FL" : "RL"), pVehicle, new Vector3(-1.2f, -0.5f, pZ)));
		axle.rightUniWheel = Add<UniversalWheel>(Go("Wheel" + (pSteering ? "FR" : "RR"), pVehicle, new Vector3(1.2f, -0.5f, pZ)));
		// Only a driven axle gets SkiddingUniversalSkript, each pointed at the wheel on its own
		// object.
		if (pMotor)
		{
			Add<SkiddingUniversalSkript>(axle.leftUniWheel.gameObject).wheel = axle.leftUniWheel;
			Add<SkiddingUniversalSkript>(axle.rightUniWheel.gameObject).wheel = axle.rightUniWheel;
		}
		return axle;
	}

	/// <summary>The truck: a vehicle with a connect point and the trigger that finds trailers.</summary>
	public static VehicleTruck AddTruck(string pName, Vector3 pPosition)
	{
		// The truck's GUI adds a disconnect button to the joystick.
		VehicleTruck truck = AddVehicle<VehicleTruck>(pName, pPosition, new GameGUIConfig { leftAnalogJoystick = true, disconnectButton = true });
		// Both the connect point and the trigger sit at z 3.5, half a unit past the body
		// collider's rear face at z 3.
		truck.connect = Go("ConnectPoint", truck.transform, new Vector3(0, 0.5f, 3.5f)).transform;
		GameObject trigger = Go("ConnectTrigger", truck.transform, new Vector3(0, 0.5f, 3.5f));
		Add<BoxCollider>(trigger).isTrigger = true;
		Add<ConnectTrigger>(trigger).vehicle = truck.gameObject;
		return truck;
	}

	/// <summary>A load with a body and the TargetPoint child that target boxes detect.</summary>
	public static LoadNormal AddLoad(string pName, Vector3 pPosition)
	{
		GameObject go = Go(pName, null, pPosition);
		Add<Rigidbody>(go).mass = 200;
		Add<BoxCollider>(go);
		return AddTargetPoint(Add<LoadNormal>(go));
	}

	/// <summary>The TargetPoint child that target boxes detect a load by.</summary>
	public static T AddTargetPoint<T>(T pLoad) where T : LoadBase
	{
		GameObject point = Go("TargetPoint", pLoad.transform);
		Add<BoxCollider>(point).isTrigger = true;
		Add<TargetPoint>(point).load = pLoad;
		return pLoad;
	}

	/// <summary>A target zone for the loads: one TargetBox trigger, eight coloured corners and a symbol.</summary>
	public static T AddTarget<T>(string pName, Vector3 pPosition, params LoadBase[] pLoads) where T : TargetBase
	{
		GameObject go = Go(pName, null, pPosition);
		Add<CameraFocusPoint>(go);
		T target = Add<T>(go);
		target.loads = pLoads;
		target.targetSize = new Vector3(2, 1, 2);
		target.visualMarkers = new GameObject[8];
		Set(target.visualMarkers, i =>
		{
			GameObject corner = Go("Corner" + (i + 1), go.transform);
			Add<MeshRenderer>(corner);
			Add<MarkerColor>(corner);
			return corner;
		});
		target.symbolMarkers = new[] { Go("Symbol", go.transform, new Vector3(0, 2, 0)) };
		GameObject box = Go("TargetBox", go.transform);
		Add<BoxCollider>(box).isTrigger = true;
		// This sets the size on the same collider that Add returned. At 4 x 2 x 4 the trigger is
		// twice the 2 x 1 x 2 targetSize.
		box.GetComponent<BoxCollider>().size = new Vector3(4, 2, 4);
		TargetBox targetBox = Add<TargetBox>(box);
		targetBox.target = target;
		target.targetBoxes = new[] { targetBox };
		// This runs last, once targetSize and visualMarkers have been assigned.
		target.SetMarkerPosition();
		return target;
	}

	/// <summary>
	/// This makes a trigger that counts only objects on the vehicle layer, through the mask 256.
	/// </summary>
	public static StarCollect AddStar(string pName, Vector3 pPosition)
	{
		GameObject go = Go(pName, null, pPosition);
		Add<BoxCollider>(go).isTrigger = true;
		StarCollect star = Add<StarCollect>(go);
		star.layerMask = 1 << VehicleLayer;
		return star;
	}

	/// <summary>A mission appended to the level's list; its briefing is the translation of pTerm.</summary>
	public MissionBase AddMission(string pName, string pTerm, VehicleBase pVehicle, params TargetBase[] pTargets)
	{
		// This throws if Missions is still null, so it can only run after Build has made the
		// MissionManager.
		GameObject go = Go(pName, Missions.transform);
		MissionBase mission = Add<MissionBase>(go);
		mission.targets = pTargets;
		mission.selectVehicle = pVehicle;
		Add<I2.Loc.Localize>(go).Term = pTerm;
		Missions.missions.Add(new MissionEntry { mission = mission });
		return mission;
	}
}
