/*
 * Integration tests that start a level through the loader from TestRun and drive it with text
 * commands given to Program.Do, such as taps, triggers, collisions and waits. They then check
 * scene objects, joint motors, camera focus, pop-ups and the sound lines gathered in reports. Each
 * fact starts with Play, which loads the level with optional props built by a callback, dismisses
 * the opening briefing and empties reports. Several facts call Play again partway through and
 * fetch their components afresh before using them.
 */
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;
using static TestRun;
using static WorldProps;

/// <summary>The level's machinery, destruction, crew and scenery, in the host's level scene.</summary>
public class WorldTests
{
	/// <summary>A fresh run into Level_1_<level> with the test's props, the first briefing dismissed.</summary>
	static LevelScene Play(int pLevel, Action<LevelScene> pProps = null, int pCrew = 0, bool pDebug = false)
	{
		// The final callback receives an object from Load and only sets its DEBUGMODE; pProps and
		// pCrew pass straight through.
		Load(1, pLevel, pProps, pCrew, gm => gm.DEBUGMODE = pDebug);
		Program.Do("tap PopUpMission");
		// Clearing after the briefing is dismissed drops whatever loading and dismissing reported,
		// so checks on reports see only what the test itself caused.
		reports.Clear();
		return SceneKit.Level;
	}

	static T Get<T>(string pName) where T : Component
	{
		// Takes a path-like name such as "Lift/Deck", and the component is read from the found
		// object itself, not from its children.
		return Program.Find(pName).GetComponent<T>();
	}

	static void Do(params string[] pLines)
	{
		// Runs the commands in the given order, so one call can chain a trigger, a tap and a wait
		// just like separate calls.
		foreach (string line in pLines)
		{
			Program.Do(line);
		}
	}

	static void Focused(LevelScene s, string pOn)
	{
		// With null, this asserts that the camera has no focus point and the truck is activated;
		// with a name, that the camera holds that object's focus point and the truck is not
		// activated.
		Assert.Same(pOn == null ? null : Get<CameraFocusPoint>(pOn), s.CameraController.cameraFocusPoint);
		Assert.Equal(pOn == null, s.Truck.isActivated);
	}

	[Fact]
	public void FloorButtons_DriveLiftGateAndTables_ZoomAndHandControlBack()
	{
		LevelScene s = Play(2);
		Transform deck = Program.Find("Lift/Deck").transform;
		// Entering the lift button turns it green, plays the bleep and moves the camera onto the
		// lift, which takes control away from the truck.
		Do("trigger Truck LiftButton enter");
		Assert.True(Program.Find("LiftButton/Green").activeSelf);
		Assert.False(Program.Find("LiftButton/Red").activeSelf);
		Assert.Contains("sound: BleepBlop", reports);
		Focused(s, "Lift");
		Do("wait 2s");
		Assert.InRange(deck.position.y, 0.5f, 9f);
		Assert.InRange(Seen(Get<CameraFocusPoint>("Lift")), 0f, 1f);
		// Tapping the touch control gives control back while the deck keeps rising; 10 s in, it
		// stands at 10 and the stop sound has played exactly once.
		Do("tap TouchControl");
		Focused(s, null);
		Do("wait 8s");
		Assert.Equal(10f, deck.position.y, 1);
		Assert.Single(reports, "sound: elevator_stop2");
		// Leaving the button and waiting 10 s more brings the deck back to 0 and turns the button
		// red.
		Do("trigger Truck LiftButton exit", "tap TouchControl", "wait 10s");
		Assert.True(Program.Find("LiftButton/Red").activeSelf);
		Assert.Equal(0f, deck.position.y, 1);

		// At first the flap runs at +20 and the boom at +40; one enter and exit on the gate button
		// reverses them to -20 and -40.
		HingeJoint flap = Get<HingeJoint>("Bridge/Flap"), boom = Get<HingeJoint>("Barrier/Boom");
		Assert.Equal(20f, flap.motor.targetVelocity);
		Assert.Equal(-75f, flap.limits.min);
		Assert.Equal(40f, boom.motor.targetVelocity);
		Do("tap TouchControl", "trigger Truck GateButton enter", "trigger Truck GateButton exit");
		Assert.Equal(-20f, flap.motor.targetVelocity);
		Assert.Equal(-40f, boom.motor.targetVelocity);
		Assert.True(Program.Find("GateButton/Green").activeSelf);
		Assert.NotNull(s.CameraController.cameraFocusPoint);

		// The table button drives both tables' joints to new target rotations about x, -90 for the
		// turntable and -60 for the catapult.
		Do("tap TouchControl", "trigger Truck TableButton enter");
		Assert.Equal(Quaternion.Euler(-90, 0, 0), Get<ConfigurableJoint>("TurnTable/Table").targetRotation);
		Assert.Equal(Quaternion.Euler(-60, 0, 0), Get<ConfigurableJoint>("Catapult/Table").targetRotation);
		Assert.Equal(new Vector3(0, -0.5f, 0), Get<ConfigurableJoint>("TurnTable/Table").anchor);
	}

	[Fact]
	public void FloorButton_CountsVehicles_IgnoresTaggedOnes_ZoomsByType()
	{
		BarrierBase on = null, off = null, none = null;
		VehicleTruck other = null;
		// The props add a second truck and one barrier for each zoom type; OffBarrier starts open,
		// and OffButton drives both OffBarrier and NoZoom.
		LevelScene s = Play(1, l =>
		{
			other = LevelScene.AddTruck("Truck2", new Vector3(10, 0.5f, 0));
			on = AddBarrier("OnBarrier", new Vector3(30, 0, 0));
			on.zoomtype = ZOOMTYPE.ON;
			off = AddBarrier("OffBarrier", new Vector3(30, 0, 10));
			off.zoomtype = ZOOMTYPE.OFF;
			off.openFromStart = true;
			none = AddBarrier("NoZoom", new Vector3(30, 0, 20));
			none.zoomtype = ZOOMTYPE.NONE;
			AddFloorButton("Button", new Vector3(20, 0, 0), false, on.gameObject);
			AddFloorButton("OffButton", new Vector3(20, 0, 10), false, off.gameObject, none.gameObject);
		});
		GameObject green = Program.Find("Button/Green");
		// Two trucks enter and one leaves, yet the button stays green and bleeps once, so presses
		// are counted per vehicle.
		Do("trigger Truck Button enter", "trigger Truck2 Button enter", "trigger Truck Button exit");
		Assert.True(green.activeSelf);
		Assert.Single(reports, "sound: BleepBlop");
		Focused(s, "OnBarrier");
		// The button turns off only when the second truck also leaves, and the OnBarrier motor
		// then reads +40.
		Do("tap TouchControl", "trigger Truck2 Button exit");
		Assert.False(green.activeSelf);
		Assert.Equal(40f, on.hingeJoint.motor.targetVelocity);
		Focused(s, null);

		// A vehicle tagged DontActivateButtons is ignored, so its entering leaves the button off.
		other.tag = "DontActivateButtons";
		Do("trigger Truck2 Button enter");
		Assert.False(green.activeSelf);

		// Pressing OffButton flips OffBarrier from -40 to +40 while NoZoom reads -40. The camera
		// with ZOOMTYPE.OFF moves to the barrier only when the truck leaves.
		Assert.Equal(-40f, off.hingeJoint.motor.targetVelocity);
		Do("trigger Truck OffButton enter");
		Assert.Equal(40f, off.hingeJoint.motor.targetVelocity);
		Assert.Equal(-40f, none.hingeJoint.motor.targetVelocity);
		Focused(s, null);
		Do("trigger Truck OffButton exit");
		Focused(s, "OffBarrier");
	}

	[Fact]
	public void LoopingPlatform_WaitsAtEachEnd_TurnTableWraps_AreaHandsCarOver()
	{
		PlatformBase loop = null;
		LevelScene s = Play(4, l =>
		{
			// A LOOP platform between z 0 and z 10 with a 2 s wait at each end, started by a
			// button made with true as its third argument.
			loop = AddPlatform("Loop", new Vector3(40, 0, 0), new Vector3(40, 0, 10), PlatformType.LOOP);
			loop.waitingTime = 2;
			loop.zoomtype = ZOOMTYPE.NONE;
			AddFloorButton("LoopButton", new Vector3(30, 0, 0), true, loop.gameObject);
		});
		TurnTableBase table = Get<TurnTableBase>("Turntable");
		CameraFocusTriggerArea area = table.cameraFocusTriggerArea;
		VehicleBase car = Get<VehicleBase>("Bulldozer");
		Transform deck = loop.platform.transform;
		// Within 6 s the deck reaches z 10 and reports elevator_stop21. It is still there 1 s
		// later, moving 2 s after that, and back at z 0 after 5 s more.
		Do("trigger Truck LoopButton enter", "wait 6s");
		Assert.Equal(10f, deck.position.z, 2);
		Assert.Contains("sound: elevator_stop21", reports);
		Do("wait 1s");
		Assert.Equal(10f, deck.position.z, 2);
		Do("wait 2s");
		Assert.InRange(deck.position.z, 0.1f, 9.9f);
		Do("wait 5s");
		Assert.Equal(0f, deck.position.z, 2);

		// With the bulldozer in the zone, the button hands camera and control to the bulldozer,
		// deactivates the mission's selected vehicle and aims the area's linked focus point at it.
		// Leaving the button aims it back at the table.
		Do("trigger Bulldozer TurntableZone enter", "trigger Truck TurntableButton enter");
		Assert.Same(car, s.CameraController.currentFocusVehicle);
		Assert.True(car.isActivated);
		Assert.False(s.Mission.selectVehicle.isActivated);
		Assert.Same(car.transform, area.linkedCameraFocusPoint.cameraFocusPoint);
		Do("trigger Truck TurntableButton exit");
		Assert.Same(table.transform, area.linkedCameraFocusPoint.cameraFocusPoint);
		// A second press leaves the table joint at the identity rotation.
		Do("trigger Truck TurntableButton enter");
		Assert.Equal(Quaternion.identity, table.confJoint.targetRotation);
	}

	[Fact]
	public void Destruction_ByKind_BurstsHidesShakesPushesAndFailsWithoutStar()
	{
		LevelScene s = Play(4);
		DestructionDamage barrel = Get<DestructionDamage>("Barrel"), car = Get<DestructionDamage>("Bulldozer"), touch = Get<DestructionDamage>("Crate1");
		// endsGame makes the barrel's destruction fail the level, which the failure pop-up checked
		// later shows.
		barrel.endsGame = true;
		// Exactly three GUI markers point at these three destructibles, found among the markers'
		// children including inactive ones.
		Assert.Equal(3, s.Gui.markers.GetComponentsInChildren<GrabbableLoad>(true).Count(m => m.focusPoint == barrel.transform || m.focusPoint == car.transform || m.focusPoint == touch.transform));
		// An impact of 0.3 leaves the barrel standing, while 3 destroys it.
		Do("collide Truck Barrel enter 0.3");
		Assert.True(barrel.gameObject.activeSelf);
		Rigidbody tnt = Get<Rigidbody>("TNT");
		// The extra collider checks that the explosion pushes the TNT once, not once per collider.
		// Applying the barrel's force by hand to the stopped TNT reproduces the same velocity.
		tnt.gameObject.AddComponent<BoxCollider>();
		Do("collide Truck Barrel enter 3");
		Assert.False(barrel.gameObject.activeSelf);
		Transform burst = s.Particles.Spawned.Single(t => t.name == "Destruction");
		Assert.Equal(barrel.transform.position, burst.position);
		Assert.Equal(35, burst.GetComponent<ParticleSystem>().particleCount);
		Assert.Contains("sound: destruction_wood", reports);
		Assert.True(tnt.velocity.x > 0); // the TNT stands east of the barrel
		Vector3 pushed = tnt.velocity; // once, for all its colliders
		tnt.velocity = Vector3.zero;
		tnt.AddExplosionForce(barrel.explosionForce, barrel.transform.position, barrel.explosionRadius);
		Assert.Equal(pushed, tnt.velocity);
		// The truck that struck the barrel is not pushed by the blast.
		Assert.Equal(Vector3.zero, s.Truck.GetComponent<Rigidbody>().velocity);
		// Hitting the destroyed barrel again plays no second sound. After 2 s the failure pop-up
		// gives the explosion reason.
		Do("collide Truck Barrel enter 3", "wait 2s");
		Assert.Single(reports, "sound: destruction_wood");
		Assert.True(s.PopUps.popUpFailed.gameObject.activeInHierarchy);
		Assert.Equal("Something exploded!", s.PopUps.popUpFailed.reason.text);

		s = Play(4);
		car = Get<DestructionDamage>("Bulldozer");
		touch = Get<DestructionDamage>("Crate1");
		// In a fresh run, the first two targets are delivered, each followed by dismissing the
		// next briefing, before the bulldozer is wrecked.
		Do("trigger Load/TargetPoint Target/TargetBox enter", "tap PopUpMission", "trigger Dirt/TargetPoint Pit/TargetBox enter", "tap PopUpMission");
		// A 0.3 hit on the wall keeps the bulldozer's select marker. A hit of 1 deactivates the
		// bulldozer and hides the marker, while its object stays active.
		Do("collide Bulldozer Wall enter 0.3");
		Assert.True(car.GetComponent<VehicleBase>().myCarSelect.gameObject.activeSelf);
		Do("collide Bulldozer Wall enter 1");
		Assert.False(car.GetComponent<VehicleBase>().isActivated);
		Assert.False(car.GetComponent<VehicleBase>().myCarSelect.gameObject.activeSelf);
		Assert.True(car.gameObject.activeSelf);
		// The wrecked driven vehicle hands over as the TNT does, and its briefing does not hand it back.
		Assert.False(Shown("Joystick"));
		Assert.Same(s.Dummy, s.CameraController.currentFocusVehicle);
		Assert.True(Shown("SelectButton"));
		// Opening and closing the mission briefing does not reactivate the wrecked vehicle.
		Do("tap Mission", "tap PopUpMission");
		Assert.False(car.GetComponent<VehicleBase>().isActivated);
		// Crate1 survives a hit of 5 from the wall and a 0 hit from the bulldozer, but a 0.01
		// touch from the truck destroys it, and this destruction does not fail the level.
		Do("collide Wall Crate1 enter 5", "collide Bulldozer Crate1 enter 0");
		Assert.True(touch.gameObject.activeSelf);
		Do("collide Truck Crate1 enter 0.01", "wait 2s");
		Assert.False(touch.gameObject.activeSelf);
		Assert.False(s.PopUps.popUpFailed.gameObject.activeInHierarchy);
	}

	[Fact]
	public void KillAndDestroyTargets_MoveTheMissionsOn()
	{
		LevelScene s = Play(2);
		// Taking the star and delivering the target point completes mission 1, and the next
		// briefing asks for the scarecrow.
		Do("trigger Truck Star enter", "trigger TargetPoint TargetBox enter", "wait 1s");
		Assert.Equal("MISSION 2/3", s.PopUps.popUpMission.count.text);
		Assert.Equal("Knock over the scarecrow.", s.PopUps.popUpMission.text.text);
		// Running over the scarecrow reports squash and spawns blood at (-20, 0, 20). Within 1 s
		// the scarecrow is gone and mission 3 begins.
		Do("tap PopUpMission", "trigger Truck Scarecrow enter");
		Assert.Contains("sound: squash", reports);
		Assert.Equal(0, s.Stars.currentstar);
		Assert.Equal(new Vector3(-20, 0, 20), s.Particles.Spawned.Single(t => t.name == "BloodSplatter").position);
		Do("wait 1s");
		Assert.Throws<Exception>(() => Program.Find("Scarecrow"));
		Assert.Equal("MISSION 3/3", s.PopUps.popUpMission.count.text);
		// Hitting the crate at 3 completes the last mission with the success pop-up and no
		// failure.
		Do("tap PopUpMission", "collide Truck Crate enter 3", "wait 1s");
		Assert.True(s.PopUps.popUpSuccess.gameObject.activeInHierarchy);
		Assert.False(s.PopUps.popUpFailed.gameObject.activeInHierarchy);
	}

	[Fact]
	public void Person_KilledOnlyByVehicles_Once_FailsWithoutStar()
	{
		LevelScene s = Play(1, l =>
		{
			// The Bucket sits on the VehiclePart layer at the worker's spot, so a vehicle part can
			// touch the worker.
			AddPerson("Worker", new Vector3(5, 0, 5));
			GameObject part = SceneKit.Go("Bucket", null, new Vector3(5, 0, 5));
			part.layer = LayerMask.NameToLayer("VehiclePart");
			SceneKit.Add<BoxCollider>(part);
		});
		// The load entering the worker reports nothing.
		Do("trigger Load Worker enter");
		Assert.Empty(reports);
		GameObject worker = Program.Find("Worker");
		// Both the bucket and the truck touch the worker, yet squash is reported once, and the
		// failure pop-up says someone got hurt.
		Contacts.Trigger(Program.Find("Bucket"), worker, "Enter");
		Contacts.Trigger(s.Truck.gameObject, worker, "Enter");
		Do("wait 2s");
		Assert.Single(reports, "sound: squash");
		Assert.True(s.PopUps.popUpFailed.gameObject.activeInHierarchy);
		Assert.Equal("Someone got hurt!", s.PopUps.popUpFailed.reason.text);
	}

	[Fact]
	public void Crew_DressedFromCrewData_EasterEggUnlocksAndSwitches()
	{
		Action<LevelScene> crew = l =>
		{
			AddCrewSwap("Worker", new Vector3(5, 0, 5));
			AddCrewPosition("Spot", new Vector3(8, 0, 5));
		};
		// Loading with crew 3 dresses the worker from MyCrewData_3. The worker keeps no mesh of
		// its own, and its first child uses that crew's first mesh and its material.
		LevelScene s = Play(1, crew, 3);
		GameObject worker = Program.Find("Worker");
		Assert.Null(worker.GetComponent<MeshFilter>());
		GameObject dressed = worker.transform.GetChild(0).gameObject;
		CrewData data = (CrewData)Resources.Load("CrewAssetBundles/MyCrewData_3");
		Assert.True(dressed.activeSelf);
		Assert.Same(data.crew.crewMesh[0], dressed.GetComponent<MeshFilter>().sharedMesh);
		Assert.Same(data.crew.crewMaterial, dressed.GetComponent<MeshRenderer>().sharedMaterial);
		// Spot receives two CrewGuy3 clones, and only one of them is active.
		Assert.Equal(new[] { "CrewGuy3(Clone)", "CrewGuy3(Clone)" }, Program.Find("Spot").GetComponentsInChildren<Transform>(true).Skip(1).Select(t => t.name));
		Assert.Equal("CrewGuy3(Clone)", Program.Find("Spot").GetComponentsInChildren<Transform>().Skip(1).Single().name);
		// One counter hands out the crew members of crews of any size.
		Crew two = Singleton<CrewManager>.Instance.crews[0];
		two.crewPrefabs = new[] { two.crewPrefabs[0], two.crewPrefabs[0] };
		s.LevelManager.GetNextCrewGuy(0);
		Assert.Equal("CrewGuy1(Clone)", s.LevelManager.GetNextCrewGuy(1).name);

		s = Play(2);
		// The load does not take the egg, but the truck does. That unlocks crew 2, makes it
		// current and switches which children of GateKeeper and Visitor are active.
		Do("trigger Load EasterEgg enter");
		Assert.True(Program.Find("EasterEgg").activeSelf);
		Assert.True(Program.Find("Visitor/CrewGuy0(Clone)").activeSelf);
		Do("trigger Truck EasterEgg enter");
		Assert.False(Program.Find("EasterEgg").activeSelf);
		Assert.Contains("sound: CelestaUp", reports);
		Assert.True(GameManager.Instance().IsCrewUnlocked(2));
		Assert.Equal(2, GameManager.Instance().currentCrewNumber);
		Assert.Equal(new[] { false, true }, Program.Find("GateKeeper").GetComponentsInChildren<Transform>(true).Skip(1).Select(t => t.gameObject.activeSelf));
		Assert.Equal("CrewGuy2(Clone)", Program.Find("Visitor").GetComponentsInChildren<Transform>().Skip(1).Single().name);
		// The client lists follow the new crew: crews[1] turns on and world[3] off.
		Assert.True(s.Clients.crews[1].activeSelf);
		Assert.False(s.Clients.world[3].activeSelf);

		EasterEgg egg = null;
		// With crew 5 already unlocked its egg starts hidden, but in debug mode it is shown
		// anyway.
		Action<LevelScene> unlocked = l =>
		{
			GameManager.Instance().UnLockCrew(5);
			egg = AddEasterEgg("Egg", new Vector3(0, 1, 5), 5);
		};
		Play(1, unlocked);
		Assert.False(egg.gameObject.activeSelf);
		Play(1, unlocked, 0, true);
		Assert.True(egg.gameObject.activeSelf);
	}

	[Fact]
	public void Scenery_Animates_ButtonsWobbleAndClick_TimedObjectsGo()
	{
		// Debug mode shows the FPS text, which after 1 s matches the milliseconds-and-fps pattern.
		LevelScene s = Play(2, null, 0, true);
		Assert.True(s.Gui.FPS.activeInHierarchy);
		Do("wait 1s");
		Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", s.Gui.FPS.GetComponent<UnityEngine.UI.Text>().text);
		Material water = Get<Renderer>("Water").sharedMaterial;
		Quaternion mill = Program.Find("Windmill").transform.rotation, flag = Program.Find("Flag").transform.rotation;
		// Over 0.5 s _MyTime rises by 1, a rate of 2 per second, and the windmill turns 0.5 rad,
		// one radian per second.
		float t = water.GetFloat("_MyTime");
		Do("wait 0.5s");
		Assert.Equal(t + 1f, water.GetFloat("_MyTime"), 2);
		Assert.Equal(0.5f * Mathf.Rad2Deg, Quaternion.Angle(mill, Program.Find("Windmill").transform.rotation), 1);
		Assert.NotEqual(flag, Program.Find("Flag").transform.rotation);
		// The mission button is mid-wobble at 0.5 s and back at scale one 2 s later, by which time
		// Debris is gone.
		Assert.InRange(s.Gui.missionButton.transform.localScale.x, 1.01f, 1.2f);
		Do("wait 2s");
		Assert.Equal(Vector3.one, s.Gui.missionButton.transform.localScale);
		Assert.Throws<Exception>(() => Program.Find("Debris"));
		// After Pole2 moves and a wait, the power line's two ends match the two poles' positions.
		LineRenderer line = Get<LineRenderer>("PowerLine");
		Program.Find("Pole2").transform.position = new Vector3(3, 4, 5);
		Do("wait 1");
		Assert.Equal(new Vector3(3, 4, 5), line.GetPosition(1));
		Assert.Equal(Program.Find("Pole1").transform.position, line.GetPosition(0));
		Do("tap Pause");
		Assert.Contains("sound: click", reports);
		Assert.True(s.PopUps.isPaused);

		// A childless object's box is fitted around its own looks, wherever its parent stands.
		GameObject sign = SceneKit.Go("Sign", SceneKit.Go("Post", null, new Vector3(10, 0, 0)).transform, Vector3.right);
		sign.AddComponent<MeshRenderer>();
		BoxCollider box = sign.AddComponent<BoxCollider>();
		sign.AddComponent<AutoSizeCollider>().FitToChildren();
		Assert.Equal(Vector3.zero, box.center);

		// Without debug mode the FPS text stays hidden.
		s = Play(2);
		Assert.False(s.Gui.FPS.activeInHierarchy);
		Do("trigger Truck Star enter", "trigger Truck Scarecrow enter");
		Transform splatter = s.Particles.Spawned.Single(x => x.name == "BloodSplatter");
		// The blood splatter lasts about 2 s: it is still active at 1.9 s and gone at 2.1 s.
		Do("wait 1.9s");
		Assert.True(splatter.gameObject.activeSelf);
		Do("wait 0.2s");
		Assert.False(splatter.gameObject.activeSelf);
	}
}
