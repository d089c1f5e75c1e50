/*
 * Drives whole levels end to end: TestRun's Load builds a level through the host and returns a
 * LevelScene of handles, Program.Do sends taps, drags, keys, scrolls and trigger contacts by
 * object name, and Engine.Step advances the simulation by a number of steps. Checks read the
 * scene's components, GameManager's stored progress and the shared reports list, where sounds,
 * logs, ads and shares appear as text such as "sound: win". GameManager, SceneManager's event and
 * Time are static and outlive a test, so a handler added to sceneLoaded is taken off again in a
 * finally block. All tests but the first end with NoErrors after their last check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;
using static TestRun;

/// <summary>The level jobs, through the host's level scene.</summary>
public class LevelTests
{
	/// <summary>
	/// Loads level pLevel of world 1, handing pExtra to Load for changes to the level as it is
	/// built, then taps the first briefing away so the test begins with the vehicle under the
	/// player's control.
	/// </summary>
	static LevelScene Play(int pLevel = 1, Action<LevelScene> pExtra = null)
	{
		LevelScene s = Load(1, pLevel, pExtra);
		Program.Do("tap PopUpMission");
		return s;
	}

	/// <summary>
	/// Loading alone only shows the first briefing: world, camera, markers and clock are in place,
	/// but no vehicle is active until the briefing is tapped.
	/// </summary>
	[Fact]
	public void Start_SetsUpWorldCameraMarkersClockAndFirstBriefing()
	{
		List<string> added = new List<string>();
		// Collects only scenes loaded additively, so a Single load is left out and the list holds
		// just the extra scenes the level pulls in.
		Action<Scene, LoadSceneMode> onLoad = (scene, mode) => { if (mode == LoadSceneMode.Additive) added.Add(scene.name); };
		SceneManager.sceneLoaded += onLoad;
		try
		{
			Load(1, 5);
		}
		finally
		{
			// sceneLoaded is a static event: left subscribed, the handler would keep adding names
			// during later tests.
			SceneManager.sceneLoaded -= onLoad;
		}
		Assert.Equal(new[] { "Level_1_5_Water" }, added);
		// World 2 maps to index 1 in worldBGColors and to the second entry of Clients.world, as
		// world numbers count from 1 and the arrays from 0.
		LevelScene s = Load(2, 4);
		Assert.Equal(100, s.Truck.GetComponent<Rigidbody>().maxAngularVelocity);
		Assert.Equal(new[] { false, true, false, false }, s.Clients.world.Select(w => w.activeSelf));
		Assert.Equal(ColorManager.Instance().worldBGColors[1], s.Camera.backgroundColor);
		// While the briefing shows, the camera already follows the mission's vehicle in manual
		// mode, and the truck's selector follows the truck itself.
		Assert.Same(s.Mission.selectVehicle, s.CameraController.currentFocusVehicle);
		Assert.False(s.CameraController.autoMode);
		Assert.Same(s.Truck, s.Truck.myCarSelect.followCar);
		// The true argument includes inactive children, so the load and target markers are found
		// even while hidden.
		Assert.Contains(s.Gui.markers.GetComponentsInChildren<GrabbableLoad>(true), m => m.focusPoint == s.Load.transform);
		Assert.Contains(s.Gui.targetMarkers.GetComponentsInChildren<GenericMarker>(true), m => m.followTransform == s.Target.transform);
		Assert.True(s.Gui.clock.activeSelf);
		Assert.Equal("MISSION 1/1", s.PopUps.popUpMission.count.text);
		Assert.Equal("Bring the load into the marked zone.", s.PopUps.popUpMission.text.text);
		// After 60 steps the world's ambient sound has started and the briefing panel rests at y
		// -120, checked to one decimal place.
		Engine.Step(60);
		Assert.Contains("sound: ambient_world2", reports);
		Assert.Equal(-120, s.PopUps.popUpMission.GetComponent<RectTransform>().anchoredPosition.y, 1);
		// The camera flew to the first target while the briefing shows.
		Assert.True(Seen(s.Target.GetComponent<CameraFocusPoint>()) < 0.1f);
		// The vehicle stays off until the player taps the briefing away.
		Assert.False(s.Mission.selectVehicle.isActivated);
		NoErrors();

		// An untimed level hides the clock; a crew's client replaces the world's.
		s = Load(1, 1, l => l.Missions.time = 0, 3);
		Assert.False(s.Gui.clock.activeSelf);
		Assert.Equal(new[] { false, false, true, false, false }, s.Clients.crews.Select(c => c.activeSelf));
		Assert.DoesNotContain(s.Clients.world, w => w.activeSelf);
		// After the briefing closes, 600 steps pass without the untimed level failing, so a time
		// of 0 means no limit rather than an instant time-up.
		Program.Do("tap PopUpMission");
		Engine.Step(600);
		Assert.False(s.Missions.levelFailed);
	}

	/// <summary>
	/// Play has already tapped the briefing, so every check here starts from the hand-over of
	/// control.
	/// </summary>
	[Fact]
	public void TakeControl_TapOnBriefingHandsTheVehicleBack()
	{
		LevelScene s = Play();
		Assert.False(s.Missions.isShowingMessage);
		Assert.True(s.Truck.isActivated);
		Assert.True(s.CameraController.autoMode);
		Assert.True(s.Gui.leftAnalogJoystick.activeSelf);
		Assert.True(s.Gui.missionButton.activeSelf);
		Assert.False(s.PopUps.background.gameObject.activeSelf);
		Assert.Contains("sound: ignition", reports);
		Engine.Step(60);
		// The clock counts down once control is handed over, and the briefing panel has moved from
		// -120, where it rests while showing, to 250.
		Assert.Equal("04:58", s.Gui.clockTime.text);
		Assert.Equal(250, s.PopUps.popUpMission.GetComponent<RectTransform>().anchoredPosition.y, 1);

		// The mission button shows the briefing again and takes control away, the held stick too.
		Program.Do("down Joystick");
		Program.Do("drag Joystick 0 60");
		Program.Do("tap Mission");
		Assert.True(s.Missions.isShowingMessage);
		Assert.False(s.Truck.isActivated);
		Assert.False(s.Gui.leftAnalogJoystick.activeSelf);
		Program.Do("tap PopUpMission");
		Engine.Step(10);
		Assert.False(s.Truck.LJSActive);
		Assert.Equal(0, s.Truck.motor);
		NoErrors();
	}

	/// <summary>
	/// In level 3 the first mission is a tutorial: tapping its briefing marks it clicked and goes
	/// straight to mission 2's briefing instead of handing over control, and only the second tap
	/// activates the vehicle.
	/// </summary>
	[Fact]
	public void TakeControl_AutoCheckTutorialMovesOnInstead()
	{
		LevelScene s = Load(1, 3);
		Tutorial tutorial = s.Missions.missions[0].mission.GetComponent<Tutorial>();
		Assert.Equal("TUTORIAL", s.PopUps.popUpMission.count.text);
		Program.Do("tap PopUpMission");
		Assert.True(tutorial.clicked);
		Assert.Equal("MISSION 2/4", s.PopUps.popUpMission.count.text);
		Assert.True(s.Missions.isShowingMessage);
		Assert.False(s.Mission.selectVehicle.isActivated);
		Program.Do("tap PopUpMission");
		Assert.True(s.Mission.selectVehicle.isActivated);
		NoErrors();
	}

	/// <summary>
	/// A car chosen while the briefing shows is not activated; the TouchControl tap then moves the
	/// camera's focus to the Dummy and turns the truck off, leaving the other car's select button
	/// visible.
	/// </summary>
	[Fact]
	public void SelectVehicle_MarkerSwitchesAndTouchControlLooksAround()
	{
		LevelScene s = Load(1, 6);
		VehicleBase other = Program.Find("Car").GetComponent<VehicleBase>();
		other.myCarSelect.SelectCar();
		Assert.False(other.isActivated);

		Program.Do("tap PopUpMission");
		Program.Do("tap TouchControl");
		Assert.Same(s.Dummy, s.CameraController.currentFocusVehicle);
		Assert.False(s.Truck.isActivated);
		Assert.False(s.Gui.leftAnalogJoystick.activeSelf);
		Assert.True(other.myCarSelect.normalButton.activeSelf);
		Vector3 start = s.Dummy.transform.position;
		Program.Do("drag TouchControl 50 0");
		// A 50-unit drag moves the dummy by (-3.536, 0, 3.536), a distance of 5 (3.536 squared is
		// 12.5, twice that is 25), at 45 degrees between -x and +z.
		Assert.True(Vector3.Distance(start + new Vector3(-3.536f, 0, 3.536f), s.Dummy.transform.position) < 0.01f);
		// A far larger drag stops the dummy 100 units from the world origin in the horizontal
		// plane, which is why y is zeroed before measuring.
		Program.Do("drag TouchControl 5000 0");
		Vector3 flat = s.Dummy.transform.position;
		flat.y = 0;
		Assert.Equal(100, flat.magnitude, 2);
		Program.Do("scroll 10");
		Assert.Equal(100, s.Dummy.cameraProperties.cameraZoom);
		Program.Do("scroll -10");
		Assert.Equal(15, s.Dummy.cameraProperties.cameraZoom);

		// reports is cleared so the ignition check below can only match this second selection,
		// which, with the briefing gone, activates the other car after one step and moves the
		// camera and joystick to it.
		reports.Clear();
		other.myCarSelect.SelectCar();
		Engine.Step(1);
		Assert.True(other.isActivated);
		Assert.False(s.Truck.isActivated);
		Assert.Same(other, s.CameraController.currentFocusVehicle);
		Assert.True(s.Gui.leftAnalogJoystick.activeSelf);
		Assert.False(other.myCarSelect.normalButton.activeSelf);
		Assert.Contains("sound: ignition", reports);
		NoErrors();
	}

	/// <summary>
	/// Level 4 has four missions: filling the first target plays the completion sound and brings up
	/// the briefing of mission 2, which takes the vehicle away again until it is tapped.
	/// </summary>
	[Fact]
	public void Deliver_AFullTargetMovesTheMissionsOn()
	{
		LevelScene s = Play(4);
		Program.Do("trigger TargetPoint TargetBox enter");
		Assert.True(s.Target.isFull);
		Assert.Contains("sound: BoxComplete", reports);
		Assert.Equal("MISSION 2/4", s.PopUps.popUpMission.count.text);
		Assert.True(s.Missions.isShowingMessage);
		Assert.False(s.Mission.selectVehicle.isActivated);
		Engine.Step(70);
		Assert.All(s.Target.visualMarkers, m => Assert.Equal(1.2f, m.transform.localScale.x, 2));
		Assert.All(s.Target.visualMarkers, m => Assert.Equal(Color.green, m.GetComponent<Renderer>().material.color));
		NoErrors();
	}

	/// <summary>
	/// Level 3 has three kinds of target: Roof needs every listed load at once, Platform stays full
	/// after its load leaves and hides its symbol, and the mission target snaps the load into place
	/// and becomes its parent.
	/// </summary>
	[Fact]
	public void Targets_FullOnlyWithEveryListedLoad_EmptyAgainUnlessMarkersRemovedOrSnapped()
	{
		LevelScene s = Play(3);
		Func<string, LoadBase> find = name => Program.Find(name).GetComponent<LoadBase>();
		LoadBase a = find("Crate1"), b = find("Crate2"), beam = find("Beam");
		TargetBase pair = Program.Find("Roof").GetComponent<TargetBase>(), removing = Program.Find("Platform").GetComponent<TargetBase>(), snapping = s.Target;
		// Fires a trigger phase, "Enter" or "Exit", between the load's TargetPoint child and the
		// target's first box.
		Action<LoadBase, TargetBase, string> touch = (load, target, phase) =>
			Contacts.Trigger(load.GetComponentInChildren<TargetPoint>().gameObject, target.targetBoxes[0].gameObject, phase);

		// Roof needs three loads here: with the main load and Crate1 in, it is not full yet, and
		// it becomes full only when Crate2 arrives.
		touch(s.Load, pair, "Enter");
		touch(a, pair, "Enter");
		Assert.False(pair.isFull);
		// A load counted twice (two of its points in the box) does not stand in for a missing one.
		GameObject second = UnityEngine.Object.Instantiate(a.GetComponentInChildren<TargetPoint>().gameObject);
		Contacts.Trigger(second, pair.targetBoxes[0].gameObject, "Enter");
		Assert.False(pair.isFull);
		// The copy leaves again, so only the three real loads count from here on.
		Contacts.Trigger(second, pair.targetBoxes[0].gameObject, "Exit");
		touch(b, pair, "Enter");
		Assert.True(pair.isFull);
		// One load leaving empties the target again and sets its marker back to white.
		touch(a, pair, "Exit");
		Assert.False(pair.isFull);
		Assert.Equal(Color.white, pair.visualMarkers[0].GetComponent<Renderer>().material.color);

		touch(beam, removing, "Enter");
		touch(beam, removing, "Exit");
		Assert.True(removing.isFull);
		Assert.False(removing.symbolMarkers[0].activeSelf);

		touch(s.Load, snapping, "Enter");
		Assert.True(Vector3.Distance(snapping.transform.position, s.Load.transform.position) < 0.001f);
		Assert.Same(snapping.transform, s.Load.transform.parent);
		touch(s.Load, snapping, "Exit");
		Assert.True(snapping.isFull);
		Assert.False(s.Missions.levelFinished);
		NoErrors();
	}

	[Fact]
	public void Stars_VehicleCollectsStarIntoTheBar()
	{
		StarCollect missed = null;
		// The extra action places a second star at (30, 1, 0) while the level is built; the
		// truck's trigger collects the first one.
		LevelScene s = Play(1, l => missed = LevelScene.AddStar("Star2", new Vector3(30, 1, 0)));
		Program.Do("trigger Truck Star enter");
		Assert.False(s.Star.gameObject.activeSelf);
		Assert.Equal(1, s.LevelManager.levelStars);
		Assert.Contains("sound: CelestaUp", reports);
		Assert.True(s.Stars.stars[0].gameObject.activeSelf);
		// After 40 steps the collected star's icon has reached its slot in the star bar, within
		// 0.01 of the slot's background.
		Engine.Step(40);
		Assert.True(Vector2.Distance(s.Stars.starsBG[0].anchoredPosition, s.Stars.stars[0].anchoredPosition) < 0.01f);

		// Only the vehicles' layer collects.
		Contacts.Trigger(s.Load.gameObject, missed.gameObject, "Enter");
		Assert.True(missed.gameObject.activeSelf);
		Assert.Equal(1, s.LevelManager.levelStars);
		NoErrors();
	}

	[Fact]
	public void Win_ShowsResultStoresStarsAndGoesToTheNextLevel()
	{
		LevelScene s = Play();
		// Collecting the one star and then filling the target wins level 1 of world 1, which
		// GetStars(1, 0) reads back as 1 star: levels count from 0 there.
		Program.Do("trigger Truck Star enter");
		Program.Do("trigger TargetPoint TargetBox enter");
		Assert.True(s.Missions.levelFinished);
		Assert.Equal("LEVEL #1", s.PopUps.popUpSuccess.level.text);
		Assert.Equal("Suburbs", s.PopUps.popUpSuccess.world.text);
		Assert.Equal(1, GameManager.Instance().GetStars(1, 0));
		Assert.Contains("sound: win", reports);
		// The clock stops at the win: its text is unchanged 120 steps later, by which time the
		// success panel has slid to y 0 and lit one of its three stars, one for each star
		// collected.
		string clock = s.Gui.clockTime.text;
		Engine.Step(120);
		Assert.Equal(clock, s.Gui.clockTime.text);
		Assert.Equal(new[] { true, false, false }, s.PopUps.popUpSuccess.stars.Select(t => t.gameObject.activeSelf));
		Assert.Equal(0, s.PopUps.popUpSuccess.GetComponent<RectTransform>().anchoredPosition.y, 1);
		// Pausing is refused once the level ended.
		Program.Do("key Escape");
		Assert.False(s.PopUps.isPaused);

		// NextLevel is tapped first, and the RepeatLevel tap after it has no effect: the next
		// scene is Level_1_2 with levelRepeat off.
		Program.Do("tap NextLevel");
		Program.Do("tap RepeatLevel");
		Engine.Step(60);
		Assert.Equal("Level_1_2", SceneManager.GetActiveScene().name);
		Assert.Equal(2, GameManager.Instance().currentLevel);
		Assert.False(GameManager.Instance().levelRepeat);
		NoErrors();
	}

	/// <summary>
	/// Repeat reloads the same level into a new LevelScene and sets levelRepeat, returning to the
	/// menu clears it, and NextLevel from level 30 of world 3 leads to the menu with currentLevel
	/// left at 30.
	/// </summary>
	[Fact]
	public void Win_RepeatReloadsMenuReturnsAndTheLastLevelLeadsToTheMenu()
	{
		LevelScene s = Play();
		Program.Do("tap Repeat");
		Engine.Step(60);
		Assert.Equal("Level_1_1", SceneManager.GetActiveScene().name);
		Assert.True(GameManager.Instance().levelRepeat);
		Assert.NotSame(s, SceneKit.Level);

		SceneKit.Level.PopUps.ReturnToMenu();
		Engine.Step(60);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.False(GameManager.Instance().levelRepeat);

		s = Load(3, 30);
		s.PopUps.NextLevel();
		Engine.Step(60);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.Equal(30, GameManager.Instance().currentLevel);
		NoErrors();
	}

	/// <summary>
	/// Falling off an edge fails the level at once and takes the vehicle away, but the failed panel
	/// appears only some steps later, while the clock stays frozen.
	/// </summary>
	[Fact]
	public void Fail_FallShowsTheReasonOnceAndRetries()
	{
		LevelScene s = Play(4);
		VehicleBase fork = s.Mission.selectVehicle;
		Program.Do("trigger Forklift Edge enter");
		Assert.True(s.Missions.levelFailed);
		Assert.False(fork.isActivated);
		Assert.False(s.PopUps.popUpFailed.gameObject.activeSelf);
		string clock = s.Gui.clockTime.text;
		Engine.Step(60);
		Assert.True(s.PopUps.popUpFailed.gameObject.activeSelf);
		Assert.Equal("Something fell down!", s.PopUps.popUpFailed.reason.text);
		Assert.Equal("LEVEL #4", s.PopUps.popUpFailed.level.text);
		Assert.Equal(clock, s.Gui.clockTime.text);

		// Once: later reasons and deliveries change nothing.
		s.Missions.MakeLevelFailedDelay(FAILREASON.KILL);
		Program.Do("trigger TargetPoint TargetBox enter");
		Engine.Step(90);
		Assert.Equal("Something fell down!", s.PopUps.popUpFailed.reason.text);
		Assert.False(s.Missions.levelFinished);
		// The failed vehicle is frozen as kinematic, and level 4 stores no stars: GetStars(1, 3)
		// gives -1.
		Assert.True(fork.rb.isKinematic);
		Assert.Equal(-1, GameManager.Instance().GetStars(1, 3));

		// The fail panel's repeat also reloads into a new LevelScene with levelRepeat set.
		Program.Do("tap RepeatLevelFail");
		Engine.Step(60);
		Assert.NotSame(s, SceneKit.Level);
		Assert.True(GameManager.Instance().levelRepeat);
		NoErrors();
	}

	[Fact]
	public void Fail_ClockRunningOutAndLoadsFallingDontFailTwice()
	{
		LevelScene s = Play(4);
		// A falling load is frozen but fails nothing.
		Program.Do("trigger Load Edge enter");
		Engine.Step(150);
		Assert.True(s.Load.GetComponent<Rigidbody>().isKinematic);
		Assert.False(s.Missions.levelFailed);

		// With half a second left, 40 steps run the clock out: TIME UP is logged and the clock
		// shows 00:00; 60 steps later the failed panel gives the time-up reason.
		s.Gui.time = 0.5f;
		Engine.Step(40);
		Assert.Contains("log: TIME UP", reports);
		Assert.Equal("00:00", s.Gui.clockTime.text);
		Engine.Step(60);
		Assert.Equal("Time is up!", s.PopUps.popUpFailed.reason.text);
		// Assert.Single shows TIME UP was logged only once over those 100 steps, though the clock
		// stayed at zero throughout.
		Assert.Single(reports, "log: TIME UP");
		NoErrors();
	}

	[Fact]
	public void Pause_StopsTheClockAndSwitchesSteering()
	{
		LevelScene s = Play();
		// Pausing shows the pause panel and noTouch, hides the panel's skip button and stops the
		// clock for the 120 steps that follow.
		Program.Do("tap Pause");
		Assert.True(s.PopUps.isPaused);
		Assert.True(s.PopUps.popUpPause.gameObject.activeSelf);
		Assert.True(s.PopUps.noTouch.activeSelf);
		Assert.False(Shown("PopUpPause/SkipLevel"));
		string clock = s.Gui.clockTime.text;
		Engine.Step(120);
		Assert.Equal(clock, s.Gui.clockTime.text);

		// AlternativeSteer stores the choice in GameManager, turns the normal-steer toggle off and
		// swaps the joystick for the alternative controls; NormalSteer swaps them back.
		Program.Do("tap AlternativeSteer");
		Assert.True(GameManager.Instance().alternativeSteering);
		Assert.False(s.PopUps.popUpPause.normalSteer.isOn);
		Assert.False(s.Gui.leftAnalogJoystick.activeSelf);
		Assert.All(s.Gui.alternativeControls, c => Assert.True(c.activeSelf));
		Program.Do("tap NormalSteer");
		Assert.False(GameManager.Instance().alternativeSteering);
		Assert.True(s.Gui.leftAnalogJoystick.activeSelf);
		Assert.All(s.Gui.alternativeControls, c => Assert.False(c.activeSelf));

		Program.Do("tap Resume");
		Assert.False(s.PopUps.isPaused);
		Assert.False(s.PopUps.popUpPause.gameObject.activeSelf);
		Engine.Step(120);
		// Once resumed, the clock runs again, so its text differs 120 steps later.
		Assert.NotEqual(clock, s.Gui.clockTime.text);

		// Escape toggles the pause on and then off.
		Program.Do("key Escape");
		Assert.True(s.PopUps.isPaused);
		Program.Do("key Escape");
		Assert.False(s.PopUps.isPaused);

		// The back key counts once however many physics steps a frame has; a level failing under
		// the pause panel still lets the player resume.
		Time.fixedDeltaTime = 1f / 120f;
		Program.Do("key Escape");
		Assert.True(s.PopUps.isPaused);
		s.Missions.MakeLevelFailedDelay(FAILREASON.FALL);
		Engine.Step(60);
		Program.Do("tap Resume");
		Assert.False(s.PopUps.isPaused);
		Assert.False(s.PopUps.popUpPause.gameObject.activeSelf);
		Assert.False(s.PopUps.noTouch.activeSelf);
		NoErrors();
	}

	[Fact]
	public void Camera_FollowsTheVehicleAndSeesThroughWalls()
	{
		LevelScene s = Play(4);
		TransparentEntity glass = Program.Find("Wall").GetComponent<TransparentEntity>();
		// After 300 steps the camera has reached the vehicle's camera point, and the wall has
		// turned transparent with an alpha below one half.
		Engine.Step(300);
		Assert.True(Seen(s.Mission.selectVehicle.cameraProperties) < 0.05f);
		Assert.Equal(BlendMode.Transparent, glass.blendMode);
		Assert.True(glass.alpha < 0.5f);
		NoErrors();
	}

	[Fact]
	public void SkipAndShare_RewardVideoSkipsAnUnwonLevel_ShareSendsTheResult()
	{
		LevelScene s = Play();
		// With an ad ready and useAds off, a crash fail shows skip buttons on both the failed and
		// the pause panel and plays no plain video ad.
		Advertisement.MakeReady(true);
		GameManager.Instance().useAds = false;
		s.Missions.MakeLevelFailedDelay(FAILREASON.CARCRASH);
		Engine.Step(120);
		Assert.Equal("You crashed!", s.PopUps.popUpFailed.reason.text);
		Assert.True(s.PopUps.skipLevelButton.activeSelf);
		Assert.True(s.PopUps.skipLevelButtonPause.activeSelf);
		Assert.DoesNotContain("ad: video -> Finished", reports);
		// Skipping plays the rewarded video, records 0 stars for level 1, unlike the -1 a failed
		// level keeps, and loads level 2.
		Program.Do("tap PopUpFailed/SkipLevel");
		Assert.Contains("ad: rewardedVideo -> Finished", reports);
		Assert.Equal(0, GameManager.Instance().GetStars(1, 0));
		Engine.Step(60);
		Assert.Equal("Level_1_2", SceneManager.GetActiveScene().name);

		// No skip for a won level, nor without a ready ad.
		s = Play();
		// SetCurrentStars(2) gives the level stars, so this fail offers no skip and the plain
		// video ad plays instead.
		GameManager.Instance().SetCurrentStars(2);
		Advertisement.MakeReady(true);
		s.Missions.MakeLevelFailedDelay(FAILREASON.GENERICFAIL);
		Engine.Step(120);
		Assert.False(s.PopUps.skipLevelButton.activeSelf);
		Assert.Contains("ad: video -> Finished", reports);
		s = Play();
		s.Missions.MakeLevelFailedDelay(FAILREASON.EXPLOSION);
		Engine.Step(120);
		Assert.False(s.PopUps.skipLevelButton.activeSelf);

		s = Play();
		// After a one-star win, each share button reports the same message with the star count,
		// level and world, the last through an android report.
		Program.Do("trigger Truck Star enter");
		Program.Do("trigger TargetPoint TargetBox enter");
		Program.Do("tap Twitter");
		Program.Do("tap Facebook");
		Program.Do("tap ShareLevel");
		Assert.Contains(reports, r => r.StartsWith("share: twitter: I just reached 1 stars in level 1 world 1!"));
		Assert.Contains(reports, r => r.StartsWith("share: facebook: I just reached 1 stars in level 1 world 1!"));
		Assert.Contains(reports, r => r.StartsWith("android:") && r.Contains("I just reached 1 stars in level 1 world 1!"));
		NoErrors();
	}
}
