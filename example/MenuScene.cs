/*
 * Builds the menu scene in code and returns a MenuScene whose fields point at the parts it made.
 * Build creates the camera, audio and world islands first, then the crew row, then the canvas. On
 * the canvas it adds the managers, the main buttons, nine pop-ups and a hidden message box,
 * handing each manager the objects it drives. The private helpers each build one pop-up through
 * PopUp<T>, and the level buttons come from one shared prefab that MakeLevelButton builds.
 * RenameCrew reads SceneKit.Menu, so it reaches the pop-up of whichever menu was built last.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The menu scene (build index 1) as its scene file holds it: world islands, crews and cameras,
/// the menu canvas with its buttons, the level, crew, settings, shop, quit and intro pop-ups, and
/// the managers wired to them. Build() runs while the scene loads; the fields give tests the parts.
/// </summary>
public class MenuScene
{
	/// <summary>
	/// Sizes both CrewSelection.allCrews and the crew pop-up's headlines, so the two arrays always
	/// have the same length.
	/// </summary>
	public const int CrewCount = 6;

	public Camera Camera;
	public Canvas Canvas;
	public MenuGUI Gui;
	public PopUpManagerMenu PopUps;
	public Locker Locker;
	/// <summary>
	/// Build fills index i with world i + 1, so Worlds[2] is PopUpWorld3 and Islands[2] is Island3.
	/// </summary>
	public LevelPopUp[] Worlds = new LevelPopUp[4];
	public CrewPopUp Crew;
	public SettingsPopUp Settings;
	public ShopPopUp Shop;
	public QuitPopUp Quit;
	public IntroPopUp Intro;
	public CrewSelection CrewSelection;
	public TouchControlMenuSwipe Swipe;
	public ShareAndRate Share;
	public Transform[] Islands = new Transform[4];

	public static MenuScene Build()
	{
		MenuScene s = new MenuScene();
		s.Camera = MainCamera(new Vector3(-20, 20, -20));
		// Adds a MasterAudio object only when no instance exists yet.
		Audio();

		// The world: one island per world, the menu camera's follow point and a helicopter.
		Transform world = Go("World").transform;
		// Islands sit 100 units apart on x: Island1 at 0, Island4 at 300; the menu camera starts
		// out following Island1.
		Set(s.Islands, i => Go("Island" + (i + 1), world, new Vector3(i * 100, 0, 0)).transform);
		CameraControllerMenu camMenu = Add<CameraControllerMenu>(s.Camera.gameObject);
		camMenu.followPoint = s.Islands[0];
		HelicopterMenu heli = Add<HelicopterMenu>(Go("HelicopterMenu", world, new Vector3(0, 15, 0)));
		heli.wings = Go("Wings", heli.transform).gameObject;
		heli.wingsBack = Go("WingsBack", heli.transform).gameObject;

		// The crews standing in a row, and the camera of the crew pop-up.
		Transform crews = Go("Crews", null, new Vector3(1000, 0, 0)).transform;
		s.CrewSelection = Add<CrewSelection>(Go("CrewSelection"));
		s.CrewSelection.allCrews = new GameObject[CrewCount];
		// The crews stand 10 apart from x = 1000, so Crew0 is at 1000 and Crew5 at 1050, well
		// clear of the islands.
		Set(s.CrewSelection.allCrews, i => Go("Crew" + i, crews, new Vector3(i * 10, 0, 0)));
		GameObject crewCam = Go("CrewCamera");
		Add<Camera>(crewCam);
		// CrewSelection is given the camera's GameObject, not the Camera component.
		s.CrewSelection.cam = crewCam;

		s.Share = Add<ShareAndRate>(Go("ShareAndRate"));

		// The canvas: the managers first, so GameManager is initialised before the others read it.
		s.Canvas = Canvas("Canvas");
		Transform c = s.Canvas.transform;
		s.Gui = Add<MenuGUI>(Go("MenuGUI", c));
		s.PopUps = Add<PopUpManagerMenu>(Go("PopUpManagerMenu", c));
		s.Locker = Add<Locker>(Go("Locker", c));
		s.Swipe = Add<TouchControlMenuSwipe>(Ui("TouchControlMenuSwipe", c, 1920, 1080));
		// The swipe control gets the same Islands array instance as the scene, not a copy.
		s.Swipe.worldPoints = s.Islands;
		s.Swipe.cameraControllerMenu = camMenu;

		Transform main = Ui("MainElements", c, 1920, 1080).transform;
		s.Gui.stars = Label("Stars", main, "0/0", 700, 480);
		Button("Leaderboard", main, s.Gui, "ShowLeaderboards", null, -850, 450);
		Button("Achievements", main, s.Gui, "ShowAchievments", null, -740, 450);
		Button("Share", main, s.Share, "OnAndroidTextSharingClick", null, -850, -450);
		Button("Rate", main, s.Share, "RateUs", null, -740, -450);
		Button("Facebook", main, s.Gui, "Facebook", null, -630, -450);
		s.Gui.buyButton = Button("BuyNoAds", main, s.Gui, "BuyNoAds", null, 850, -450);
		// Play gets no OnClick here; only the Locker holds it.
		s.Locker.playButton = Img("Play", main, 300, 150, 0, -350);
		s.Locker.buyAll = Button("BuyAll", main, s.Gui, "UnLockAllWorlds", null, 600, -450);
		// Term i labels world i + 1.
		string[] worldTerms = { "WORLD_SUBURBS", "WORLD_HARBOUR", "WORLD_DESERT", "WORLD_FUN" };
		for (int i = 0; i < 4; i++)
		{
			// Buttons run along y = 200 at x = -600 + i * 400: -600, -200, 200 and 600.
			Text label = LocLabel("WorldButton" + (i + 1), main, worldTerms[i], -600 + i * 400, 200);
			Add<LocalizeWorldButtons>(label.gameObject).worldNumber = i + 1;
			OnClick click = Add<OnClick>(label.gameObject);
			click.target = s.Gui;
			click.method = "LoadLevelSelection";
			// Passes the world number as text, "1" to "4"; OnClick sends an empty argument as
			// null.
			click.argument = (i + 1).ToString();
			MenuButton follow = Add<MenuButton>(label.gameObject);
			follow.followObject = s.Islands[i];
			follow.canvas = s.Canvas;
		}
		// World 1 gets no lock; locks 2 to 4 sit at the canvas centre because no position is
		// given.
		s.Locker.w2Locked = Img("Lock2", main, 200, 200);
		s.Locker.w3Locked = Img("Lock3", main, 200, 200);
		s.Locker.w4Locked = Img("Lock4", main, 200, 200);

		PopUpManagerMenu p = s.PopUps;
		p.mainElements = new[] { main.gameObject };
		p.settings = Button("SettingsButton", c, s.Gui, "SetSettings", null, 850, 450);
		p.shop = Button("ShopButton", c, s.Gui, "ShowShop", null, 740, 450);
		// Close sits on the same spot (850, 450) as the settings button.
		p.close = Button("Close", c, p, "RemoveAllPopUps", null, 850, 450);
		// Made after the main elements and the two buttons, so it draws above them; the pop-ups
		// made later draw above it.
		p.background = Img("Background", c, 1920, 1080);
		Add<BackgroundFade>(p.background).bg = p.background.GetComponent<Image>();
		p.skipLevelButton = Button("SkipLevel", c, p, "SkipLevelMenu", null, 0, -450);
		p.skipLevelButton.SetActive(false);

		// The pop-ups, each sliding in over the menu.
		for (int i = 0; i < 4; i++)
		{
			s.Worlds[i] = WorldPopUp(c, i + 1);
		}
		s.Crew = CrewPopUp(c, s.Gui);
		s.Settings = SettingsPopUp(c);
		s.Shop = PopUp<ShopPopUp>(c, "PopUpShop", POPUPTYPEMENU.SHOP);
		Button("BuyAllShop", s.Shop.transform, s.Gui, "BuyAll", null, 0, 100);
		Button("BuyNoAdsShop", s.Shop.transform, s.Gui, "BuyNoAds", null, 0, -100);
		s.Quit = PopUp<QuitPopUp>(c, "PopUpQuit", POPUPTYPEMENU.QUIT);
		LocLabel("QuitText", s.Quit.transform, "QUIT_TEXT", 0, 100);
		Button("QuitYes", s.Quit.transform, s.Gui, "ExitGame", null, -150, -100);
		Button("RateAndQuit", s.Quit.transform, s.Share, "RateUsAndQuit", null, 150, -100);
		s.Intro = PopUp<IntroPopUp>(c, "PopUpIntro", POPUPTYPEMENU.ABOUT);
		// Nine entries: the four worlds in order, then crew, settings, shop, quit and intro.
		p.popUps = new GameObject[] { s.Worlds[0].gameObject, s.Worlds[1].gameObject, s.Worlds[2].gameObject, s.Worlds[3].gameObject,
			s.Crew.gameObject, s.Settings.gameObject, s.Shop.gameObject, s.Quit.gameObject, s.Intro.gameObject };

		// The message box, closed until a world is unlocked.
		p.messageGO = Button("Message", c, p, "RemoveMessage");
		p.messageBackground = Img("MessageBackground", p.messageGO.transform, 900, 500);
		p.messageHeadline = Label("MessageHeadline", p.messageGO.transform, "", 0, 150);
		p.messageText = Label("MessageText", p.messageGO.transform, "", 0, 0);
		// The whole box is a button calling RemoveMessage, so a tap anywhere on it closes it.
		p.messageGO.SetActive(false);
		return s;
	}

	static T PopUp<T>(Transform pCanvas, string pName, POPUPTYPEMENU pType) where T : PopUpBase
	{
		// Every pop-up is a 1400x900 image at the canvas centre.
		T popUp = Add<T>(Img(pName, pCanvas, 1400, 900));
		popUp.popUpType = pType;
		return popUp;
	}

	static LevelPopUp WorldPopUp(Transform pCanvas, int pWorld)
	{
		// The type is an offset from WORLD1, so world 3 gets WORLD1 + 2; the four world values
		// must therefore be consecutive in POPUPTYPEMENU.
		LevelPopUp w = PopUp<LevelPopUp>(pCanvas, "PopUpWorld" + pWorld, POPUPTYPEMENU.WORLD1 + (pWorld - 1));
		w.worldNumber = pWorld;
		w.headline = Label("Headline", w.transform, "", 0, 400);
		w.levelButtonContainer = Ui("Levels", w.transform, 1300, 700);
		w.grid = Add<GridLayoutGroup>(w.levelButtonContainer);
		// Cached under "LevelButton", so all four world pop-ups share one prefab. MakeLevelButton
		// runs again only if no cached prefab exists or it has been destroyed.
		w.levelButtonPreFab = Prefab("LevelButton", MakeLevelButton);
		return w;
	}

	/// <summary>A level button: its number and one child per LEVELBUTTONSTATE, in the enum's order.</summary>
	static GameObject MakeLevelButton()
	{
		// Has no parent, because the object becomes a prefab rather than part of the canvas.
		GameObject go = Img("LevelButton", null, 120, 120);
		LevelButton button = Add<LevelButton>(go);
		OnClick click = Add<OnClick>(go);
		click.target = button;
		click.method = "LoadLevel";
		// Sits on the same object as OnClick, so a single tap reaches both click handlers.
		Add<RenameCrew>(go);
		button.number = Label("Number", go.transform).gameObject;
		string[] states = System.Enum.GetNames(typeof(LEVELBUTTONSTATE));
		button.buttonStates = new GameObject[states.Length];
		// Child i is named after LEVELBUTTONSTATE name i, so buttonStates lines up with the array
		// Enum.GetNames returns.
		Set(button.buttonStates, i => Img(states[i], go.transform, 120, 120));
		return go;
	}

	static CrewPopUp CrewPopUp(Transform pCanvas, MenuGUI pGui)
	{
		CrewPopUp crew = PopUp<CrewPopUp>(pCanvas, "PopUpCrew", POPUPTYPEMENU.CREW);
		Transform t = crew.transform;
		crew.nextButton = Button("Next", t, crew, "NextButton", null, 500, 0);
		crew.previousButton = Button("Previous", t, crew, "PreviousButton", null, -500, 0);
		crew.playButton = Button("PlayCrew", t, pGui, "SelectCrew", null, 0, -350);
		// BuyCrew shares the spot (0, -350) with PlayCrew.
		crew.lockButton = Button("BuyCrew", t, pGui, "BuyCrew", null, 0, -350);
		crew.lockIcon = Img("LockIcon", t, 100, 100, 0, 0);
		crew.headlines = new GameObject[CrewCount];
		// Headline i uses term CREW_(i + 1), so indices 0 to 5 map to CREW_1 through CREW_6; all
		// of them sit at (0, 380).
		Set(crew.headlines, i => LocLabel("CrewHeadline" + i, t, "CREW_" + (i + 1), 0, 380).gameObject);
		Text name = LocLabel("CrewName", t, "CREW_1", 0, 300);
		LocalizeCrewName crewName = Add<LocalizeCrewName>(name.gameObject);
		// Reuses the Localize component that LocLabel put on the label.
		crewName.loc = name.GetComponent<I2.Loc.Localize>();
		// Next and Previous also rename the crew (a second entry in their On Click lists).
		foreach (GameObject b in new[] { crew.nextButton, crew.previousButton })
		{
			OnClick rename = Add<OnClick>(b);
			rename.target = crewName;
			rename.method = "SetName";
		}
		return crew;
	}

	static SettingsPopUp SettingsPopUp(Transform pCanvas)
	{
		SettingsPopUp set = PopUp<SettingsPopUp>(pCanvas, "PopUpSettings", POPUPTYPEMENU.SETTINGS);
		Transform t = set.transform;
		set.dropdown = Add<Dropdown>(Img("Language", t, 300, 80));
		set.sound = Toggle("Sound", t);
		set.music = Toggle("Music", t);
		set.highQuality = Toggle("HighQuality", t);
		set.everyplay = Toggle("Everyplay", t);
		set.normalSteer = Toggle("NormalSteer", t);
		set.alternativeSteer = Toggle("AlternativeSteer", t);
		set.quality = Add<Slider>(Img("Quality", t, 400, 60));
		// Whole numbers from 0 to 3 give four quality steps, passed to SetQuality as 0f, 1f, 2f or
		// 3f.
		set.quality.minValue = 0;
		set.quality.maxValue = 3;
		set.quality.wholeNumbers = true;
		set.qualityText = LocLabel("QualityCaption", t, "SETTINGS_QUALITY", 0, -150).GetComponent<I2.Loc.Localize>();
		set.qualityTextUI = Label("QualityText", t, "", 0, -200);
		// The inspector's On Value Changed lists.
		set.dropdown.onValueChanged.AddListener(set.LanguageSelect);
		set.sound.onValueChanged.AddListener(set.SetSound);
		set.music.onValueChanged.AddListener(set.SetMusic);
		set.highQuality.onValueChanged.AddListener(set.SetHQ);
		set.everyplay.onValueChanged.AddListener(set.SetEveryplay);
		set.normalSteer.onValueChanged.AddListener(set.SetNormalSteer);
		set.alternativeSteer.onValueChanged.AddListener(set.SetAlternativeSteer);
		set.quality.onValueChanged.AddListener(set.SetQuality);
		return set;
	}
}

/// <summary>
/// The level button's second On Click entry: LocalizeCrewName.SetName on the crew pop-up's CrewName,
/// so the pop-up the button opens names the current crew. A prefab can't hold the scene's object,
/// so the entry calls the menu built last.
/// </summary>
public class RenameCrew : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData pData)
	{
		// Passing true lets the search include inactive children, so it finds CrewName even while
		// the crew pop-up is hidden.
		SceneKit.Menu.Crew.GetComponentInChildren<LocalizeCrewName>(true).SetName();
	}
}
