/*
 * Drives the menu scene by feeding text input lines to Program.Do, then checks the UI objects, the
 * GameManager's saved game and the reports list that TestRun fills from the engine. Open starts a
 * new run, lets a callback write the saved game, then loads the menu. Reopen reloads the menu on
 * the same save, so a test can check what was kept. Engine.Step advances frames so pop-up slides,
 * fades and delayed actions finish before the asserts. Win writes stars by moving the current
 * world and level, as winning a level does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestRun;

/// <summary>The menu jobs, through the host's menu scene driven by the host's input lines.</summary>
public class MenuTests
{
	/// <summary>A fresh run; pSetup prepares the saved game before the menu opens.</summary>
	static MenuScene Open(Action<GameManager> pSetup = null)
	{
		// Fresh comes first so that pSetup writes into the empty save of the new run, not into the
		// previous test's data.
		Fresh();
		pSetup?.Invoke(GameManager.Instance());
		return Reopen();
	}

	/// <summary>Loads the menu scene again, keeping the saved game.</summary>
	static MenuScene Reopen()
	{
		// Clearing here leaves only what this menu load reports, which the interstitial and
		// sign-in asserts count on.
		reports.Clear();
		// Scene index 1 is the menu. One frame lets it start and set SceneKit.Menu before that is
		// returned.
		SceneManager.LoadScene(1);
		Engine.Step(1);
		return SceneKit.Menu;
	}

	/// <summary>
	/// Every test step goes through here, so each step also asserts that no report starting with
	/// "error" was added. Several lines passed together run with no frame stepped between them.
	/// </summary>
	static void Do(params string[] pLines)
	{
		foreach (string line in pLines)
		{
			Program.Do(line);
		}
		NoErrors();
	}

	/// <summary>
	/// Read on each use rather than kept in a field, so every access goes through
	/// GameManager.Instance().
	/// </summary>
	static GameManager Gm => GameManager.Instance();

	/// <summary>Saves pStars for levels 1..pCount of a world, as winning them does.</summary>
	static void Win(int pWorld, int pCount, int pStars = 3)
	{
		// SetCurrentStars writes to the current world and level, so both are saved and restored
		// around the loop. Without that, Win would also move the world the menu opens on. Win(1,
		// 2, 1) writes 1 star to levels 1 and 2 of world 1.
		int world = Gm.currentWorld, level = Gm.currentLevel;
		Gm.currentWorld = pWorld;
		for (int i = 1; i <= pCount; i++)
		{
			Gm.currentLevel = i;
			Gm.SetCurrentStars(pStars);
		}
		Gm.currentWorld = world;
		Gm.currentLevel = level;
	}

	/// <summary>The state each level button of the world pop-up shows (its one active state child).</summary>
	static LEVELBUTTONSTATE[] States(LevelPopUp pWorld)
	{
		// A button's buttonStates are read in LEVELBUTTONSTATE order, so the index of the first
		// active child is cast to the enum. Buttons come in child order, so element 0 is level 1.
		// With no active child, FindIndex gives -1.
		return pWorld.levelButtonContainer.GetComponentsInChildren<LevelButton>()
			.Select(b => (LEVELBUTTONSTATE)Array.FindIndex(b.buttonStates, g => g.activeSelf)).ToArray();
	}

	[Fact]
	public void OpenMenu_ShowsStarsTranslatedWorldsAndLocks()
	{
		MenuScene s = Open();
		// 360 is 4 worlds of 30 level buttons at up to 3 stars each, so a new save shows 0/360.
		Assert.Equal("0/360", s.Gui.stars.text);
		Assert.Equal("1. Suburbs", Program.Find("WorldButton1").GetComponent<Text>().text);
		Assert.Equal("4. Fun Park", Program.Find("WorldButton4").GetComponent<Text>().text);
		Assert.All(s.Worlds, w => Assert.Equal(30, w.levelButtonContainer.transform.childCount));
		Assert.False(s.Locker.w2Locked.activeSelf || s.Locker.w3Locked.activeSelf || s.Locker.w4Locked.activeSelf);
		Assert.True(s.Locker.playButton.activeSelf);

		// A swipe to the left brings the next world, its lock instead of play; to the right the one before.
		Do("drag TouchControlMenuSwipe -400 0");
		Assert.Equal(2, Gm.currentWorld);
		Assert.True(s.Locker.w2Locked.activeSelf);
		Assert.False(s.Locker.playButton.activeSelf);
		// 300 frames let the camera finish its move to the second island, where it stands at the
		// offset (-1, 1, -1).
		Engine.Step(300);
		Assert.True(Vector3.Distance(s.Islands[1].position + new Vector3(-1, 1, -1), s.Camera.transform.position) < 0.01f);
		// From world 2 a left swipe goes to world 3 and a right swipe back, so world 2's lock
		// shows again and world 3's does not.
		Do("drag TouchControlMenuSwipe -400 0", "drag TouchControlMenuSwipe 400 0");
		Assert.True(s.Locker.w2Locked.activeSelf && !s.Locker.w3Locked.activeSelf);
		// Two right swipes from world 2 end on world 1, so the second swipe does not go below
		// world 1.
		Do("drag TouchControlMenuSwipe 400 0", "drag TouchControlMenuSwipe 400 0");
		Assert.Equal(1, Gm.currentWorld);

		// A won level counts; the menu opens on the current world.
		Gm.currentWorld = 2;
		// One 2-star win gives "2/360" but leaves world 2 locked. The camera matches without
		// tolerance, so on reload it is placed at once, not moved there.
		Win(1, 1, 2);
		s = Reopen();
		Assert.Equal("2/360", s.Gui.stars.text);
		Assert.Equal(s.Islands[1].position + new Vector3(-1, 1, -1), s.Camera.transform.position);
		Assert.True(s.Locker.w2Locked.activeSelf);
		Assert.False(s.Locker.playButton.activeSelf);
		Assert.False(s.Locker.w3Locked.activeSelf);
	}

	[Fact]
	public void PickWorld_ButtonsFollowSavedStars_LockedWorldAsksToBuy()
	{
		// Levels 1..3 end with 3, 1 and 0 stars. Win(1, 2, 1) writes 1 star to level 1 after
		// Win(1, 1, 3), yet level 1 is expected to show STAR3. Level 4, the next to play, shows
		// SELECTED.
		MenuScene s = Open(gm => { Win(1, 1, 3); Win(1, 2, 1); Win(1, 3, 0); });
		Do("tap WorldButton1");
		// 60 frames let the pop-up slide in to anchored position zero.
		Engine.Step(60);
		Assert.Equal(POPUPTYPEMENU.WORLD1, s.PopUps.currentPopUp);
		Assert.True(s.Worlds[0].gameObject.activeSelf);
		Assert.Equal("Suburbs", s.Worlds[0].headline.text);
		Assert.Equal(Vector2.zero, s.Worlds[0].GetComponent<RectTransform>().anchoredPosition);
		LEVELBUTTONSTATE[] states = States(s.Worlds[0]);
		Assert.Equal(new[] { LEVELBUTTONSTATE.STAR3, LEVELBUTTONSTATE.STAR1, LEVELBUTTONSTATE.STAR0, LEVELBUTTONSTATE.SELECTED }, states.Take(4));
		Assert.All(states.Skip(4), st => Assert.Equal(LEVELBUTTONSTATE.LOCKED, st));

		// World 2 is locked: the unlock-all purchase is asked for, answered unpaid, nothing opens.
		Do("tap Close");
		Engine.Step(60);
		// Close is given 60 frames first, so world 2 is tapped from the plain menu.
		Do("tap WorldButton2");
		Engine.Step(60);
		Assert.Contains("purchase: all_worlds -> unpaid", reports);
		Assert.Equal(POPUPTYPEMENU.NONE, s.PopUps.currentPopUp);
		Assert.False(s.Worlds[1].gameObject.activeSelf);
		Assert.True(Shown("MainElements"));
	}

	[Fact]
	public void PickLevelAndCrew_LoadsTheLevelScene()
	{
		MenuScene s = Open(gm => { Win(1, 1); gm.SetCrewNumber(1); });
		// Only level 1 is won, so level 3 is locked and the tap leaves the world pop-up open.
		// Level 2 then opens the crew choice.
		Do("tap WorldButton1", "tap LevelButton(Clone)#3");
		Assert.Equal(POPUPTYPEMENU.WORLD1, s.PopUps.currentPopUp);
		Do("tap LevelButton(Clone)#2");
		Assert.Equal(2, Gm.currentLevel);
		Assert.Equal(POPUPTYPEMENU.CREW, s.PopUps.currentPopUp);
		Engine.Step(60);
		Assert.True(s.Crew.gameObject.activeSelf);
		Assert.Equal("Engineers", Program.Find("CrewName").GetComponent<Text>().text);
		// The save started on crew 1, so one Previous reaches crew 0, the first, whose previous
		// button hides.
		Do("tap Previous");
		Assert.False(s.Crew.previousButton.activeSelf);
		Assert.True(s.Crew.playButton.activeSelf);

		// CrewCount - 1 taps walk from the first crew to the last, index 5. Next() then returns
		// false and the crew number stays put.
		for (int i = 0; i < MenuScene.CrewCount - 1; i++)
		{
			Do("tap Next");
		}
		Engine.Step(60);
		Assert.Equal(5, Gm.currentCrewNumber);
		Assert.False(s.Crew.nextButton.activeSelf);
		Assert.False(s.Crew.Next());
		Assert.Equal(5, Gm.currentCrewNumber);
		Assert.True(s.Crew.headlines[5].activeSelf && !s.Crew.headlines[0].activeSelf);
		Assert.Equal("Robots", Program.Find("CrewName").GetComponent<Text>().text);
		Assert.True(s.Crew.lockButton.activeSelf && s.Crew.lockIcon.activeSelf && !s.Crew.playButton.activeSelf);
		Vector3 crew5 = s.CrewSelection.allCrews[5].transform.position;
		// The crew camera stands 0.25 above and 20 behind the chosen crew on z.
		Assert.True(Vector3.Distance(crew5 + new Vector3(0, 0.25f, -20), s.CrewSelection.cam.transform.position) < 0.01f);

		for (int i = 0; i < MenuScene.CrewCount - 1; i++)
		{
			Do("tap Previous");
		}
		Assert.False(s.Crew.Previous());
		Assert.Equal(0, Gm.currentCrewNumber);
		// Play loads the scene named from world 1 and level 2, and 60 frames let the fader finish.
		Do("tap PlayCrew");
		Engine.Step(60);
		Assert.Equal("Level_1_2", SceneManager.GetActiveScene().name);
		Assert.NotNull(SceneKit.Level);
		Assert.False(SingletonPermanent<EasyFader>.Instance.isInTransition);
	}

	[Fact]
	public void Purchases_UnpaidChangeNothing_PaidUnlockExactlyWhatWasBought()
	{
		MenuScene s = Open();
		// Nothing is marked paid, so each buy tap only reports its product as unpaid.
		// "ShareAndRate BuyNoAds" names the BuyNoAds object under ShareAndRate.
		Do("tap BuyNoAds", "tap BuyAll", "tap ShareAndRate BuyNoAds", "tap ShopButton", "tap BuyAllShop", "tap Close");
		Engine.Step(60);
		Do("tap WorldButton1", "tap LevelButton", "tap Next", "tap BuyCrew");
		Assert.Equal(new[] { "no_ads", "all_worlds", "no_ads", "all", "crew_1" },
			reports.Where(r => r.StartsWith("purchase: ")).Select(r => r.Substring(10).Replace(" -> unpaid", "")));
		Assert.True(Gm.useAds);
		Assert.True(s.Gui.buyButton.activeSelf);
		Assert.False(Gm.isWorldUnLocked(2));
		Assert.False(Gm.IsCrewUnlocked(1));
		Assert.True(s.Crew.lockButton.activeSelf);

		// Only crew_2 is paid, so Next from crew 1 to crew 2 lets BuyCrew unlock it, while crews 1
		// and 3 stay locked.
		Billing.Store.MarkPaid("crew_2");
		Billing.Store.MarkPaid("no_ads");
		Billing.Store.MarkPaid("all_worlds");
		Do("tap Next", "tap BuyCrew");
		Assert.True(s.Crew.playButton.activeSelf && !s.Crew.lockButton.activeSelf);
		Do("tap ShareAndRate BuyNoAds");
		Assert.False(Gm.useAds);
		Assert.False(s.Gui.buyButton.activeSelf);
		Do("tap Close");
		Engine.Step(60);
		Do("tap BuyAll");
		Assert.Contains("purchase: all_worlds -> paid", reports);

		// After the reload, the unlocks come from the save: opening world 4 asks for no purchase.
		s = Reopen();
		Assert.False(Gm.useAds);
		Assert.False(s.Gui.buyButton.activeSelf);
		Assert.True(Gm.isWorldUnLocked(4));
		Assert.True(Gm.IsCrewUnlocked(2));
		Assert.False(Gm.IsCrewUnlocked(1) || Gm.IsCrewUnlocked(3));
		Do("tap WorldButton4");
		Assert.True(s.Worlds[3].gameObject.activeSelf);
		Assert.Equal("Fun Park", s.Worlds[3].headline.text);
		Assert.DoesNotContain(reports, r => r.StartsWith("purchase"));
	}

	[Fact]
	public void Settings_ChangesAreAppliedKeptAndReadBack()
	{
		MenuScene s = Open();
		Do("tap SettingsButton");
		SettingsPopUp set = s.Settings;
		Assert.True(set.gameObject.activeSelf);
		Assert.True(set.sound.isOn && set.music.isOn && set.highQuality.isOn && !set.everyplay.isOn);
		Assert.True(set.normalSteer.isOn && !set.alternativeSteer.isOn);
		Assert.Equal("High", set.qualityTextUI.text);

		// The dropdown taps set values. Quality 0 reads "Low" and language 1 is German, as the
		// asserts show.
		Do("tap Sound", "tap Music", "tap HighQuality", "tap Everyplay", "tap AlternativeSteer", "tap Quality value 0", "tap Language value 1");
		Assert.False(Gm.useSound || Gm.useMusic || Gm.useShadows);
		Assert.True(Gm.useEveryPlay && Gm.alternativeSteering);
		Assert.False(set.normalSteer.isOn);
		Assert.Equal(QUALITY.LOW, Gm.quality);
		Assert.Equal("Low", set.qualityTextUI.text);
		// Sound off mutes the SFX bus, and music off mutes the playlist.
		Assert.Contains("SFX", MasterAudio.MutedBuses);
		Assert.True(MasterAudio.PlaylistMuted);
		Assert.Equal("German", I2.Loc.LocalizationManager.CurrentLanguage);
		Do("tap NormalSteer");
		Assert.False(Gm.alternativeSteering || set.alternativeSteer.isOn);
		Do("tap AlternativeSteer");

		// The reload reads every setting back from the save, and German world names show the
		// language was kept.
		s = Reopen();
		set = s.Settings;
		Assert.Equal("1. Vorstadt", Program.Find("WorldButton1").GetComponent<Text>().text);
		Assert.False(set.sound.isOn || set.music.isOn || set.highQuality.isOn);
		Assert.True(set.everyplay.isOn && set.alternativeSteer.isOn && !set.normalSteer.isOn);
		Assert.Equal(0, set.quality.value);
		Assert.Equal("Niedrig", set.qualityTextUI.text);
		Assert.Equal(1, set.dropdown.value);
		Assert.Contains("SFX", MasterAudio.MutedBuses);
		Do("tap SettingsButton", "tap Sound");
		Assert.True(Gm.useSound);
		Assert.DoesNotContain("SFX", MasterAudio.MutedBuses);
	}

	[Fact]
	public void Shop_HidesMenuButtons_CloseReturnsToPlainMenu()
	{
		MenuScene s = Open();
		Do("tap ShopButton");
		Engine.Step(60);
		Assert.Equal(POPUPTYPEMENU.SHOP, s.PopUps.currentPopUp);
		// While the shop is open, the main elements and both the settings and shop buttons hide.
		Assert.True(s.Shop.gameObject.activeSelf && s.PopUps.close.activeSelf && s.PopUps.background.activeSelf);
		Assert.False(Shown("MainElements") || s.PopUps.settings.activeSelf || s.PopUps.shop.activeSelf);
		Do("tap Close");
		Engine.Step(60);
		Assert.Equal(POPUPTYPEMENU.NONE, s.PopUps.currentPopUp);
		Assert.False(s.Shop.gameObject.activeSelf || s.PopUps.close.activeSelf || s.PopUps.background.activeSelf);
		Assert.True(Shown("MainElements") && s.PopUps.settings.activeSelf && s.PopUps.shop.activeSelf);
	}

	[Fact]
	public void PopUpsOpenedQuicklyAfterAnother_StayWithTheirBackground()
	{
		MenuScene s = Open();
		Do("tap WorldButton1");
		Engine.Step(60);
		// One frame after the crew pop-up replaces the world pop-up, the shared background is
		// still at alpha 0.7, not faded out by the closing one.
		Do("tap LevelButton");
		Engine.Step(1);
		Assert.Equal(0.7f, s.PopUps.background.GetComponent<Image>().color.a, 3);
		Engine.Step(60);
		Assert.True(s.Crew.gameObject.activeSelf);
		Assert.False(s.Worlds[0].gameObject.activeSelf);
		// Close and Shop in the same frame: the shop still ends centred with its background, and
		// the crew pop-up closed.
		Do("tap Close", "tap ShopButton");
		Engine.Step(60);
		Assert.True(s.Shop.gameObject.activeSelf);
		Assert.Equal(Vector2.zero, s.Shop.GetComponent<RectTransform>().anchoredPosition);
		Assert.True(s.PopUps.background.activeSelf);
		Assert.Equal(0.7f, s.PopUps.background.GetComponent<Image>().color.a, 3);
		Assert.False(s.Crew.gameObject.activeSelf);
	}

	[Fact]
	public void BackKey_ClosesMessageThenPopUp_OrAsksToQuit()
	{
		MenuScene s = Open();
		// Escape on the plain menu opens the quit question and requests a banner ad.
		Do("key Escape");
		Assert.Equal(POPUPTYPEMENU.QUIT, s.PopUps.currentPopUp);
		Assert.True(s.Quit.gameObject.activeSelf);
		Assert.Contains(reports, r => r.StartsWith("ad: banner banner"));
		Assert.Equal("Do you really want to quit?", Program.Find("QuitText").GetComponent<Text>().text);
		Do("key Escape");
		Engine.Step(60);
		Assert.Equal(POPUPTYPEMENU.NONE, s.PopUps.currentPopUp);
		Assert.False(s.Quit.gameObject.activeSelf);

		Do("tap SettingsButton");
		// A message shown over settings is closed by the first Escape, and settings by the next.
		s.PopUps.MakeMessage("Title", "Text");
		Do("key Escape");
		Assert.False(s.PopUps.messageGO.activeSelf);
		Assert.Equal(POPUPTYPEMENU.SETTINGS, s.PopUps.currentPopUp);
		Do("key Escape");
		Assert.Equal(POPUPTYPEMENU.NONE, s.PopUps.currentPopUp);
		Engine.Step(60);

		// Escape only asks. The quit is reported only after QuitYes.
		Do("key Escape");
		Assert.DoesNotContain("quit", reports);
		Do("tap QuitYes");
		Assert.Contains("quit", reports);
	}

	[Fact]
	public void ShareAndRate_StartShareIntentAndOpenAddresses()
	{
		MenuScene s = Open();
		// The share intent is built a frame later, so nothing is reported until Step(1).
		s.Share.OnAndroidTextSharingClick();
		Assert.DoesNotContain(reports, r => r.StartsWith("android:"));
		Engine.Step(1);
		List<string> android = reports.Where(r => r.StartsWith("android:")).ToList();
		Assert.Contains(android, r => r.Contains("setAction(\"ACTION_SEND\")"));
		Assert.Contains(android, r => r.Contains("setType(\"text/plain\")"));
		Assert.Contains(android, r => r.Contains("putExtra(\"EXTRA_TEXT\""));
		Assert.EndsWith("startActivity(android.content.Intent.createChooser())", android.Last());

		reports.Clear();
		// Rate and Facebook each open exactly one address.
		Do("tap Rate", "tap Facebook");
		Assert.Equal(2, reports.Count(r => r.StartsWith("url: ")));
		Assert.Contains(reports, r => r.StartsWith("url: market://details?id="));
		Assert.Contains("url: " + Gm.FACEBOOKLINK, reports);

		reports.Clear();
		// RateAndQuit opens the store at once but quits only some frames later.
		Do("key Escape", "tap RateAndQuit");
		Assert.Contains(reports, r => r.StartsWith("url: market://"));
		Assert.DoesNotContain("quit", reports);
		Engine.Step(10);
		Assert.Contains("quit", reports);
	}

	[Fact]
	public void LeaderboardAndAchievements_SignedOut_TryToLogIn()
	{
		Open();
		// After 40 frames one automatic sign-in has been tried and refused. Each tap on
		// Leaderboard or Achievements tries again, giving three refusals.
		Engine.Step(40);
		Assert.Single(reports, "google play: sign-in refused");
		Do("tap Leaderboard", "tap Achievements");
		Assert.Equal(3, reports.Count(r => r == "google play: sign-in refused"));
		Assert.DoesNotContain(reports, r => r.StartsWith("google play: show"));
		Assert.False(Gm.playerLoggedIn);

		// A refused sign-in counts as declined, kept with the settings: no automatic log-in.
		Reopen();
		Engine.Step(60);
		Assert.DoesNotContain("google play: sign-in refused", reports);
		Do("tap Leaderboard");
		Assert.Single(reports, "google play: sign-in refused");

		// Signed in: the score is sent, achievements unlocked by stars, the boards shown.
		Open(gm => { gm.playerLoggedIn = true; Win(1, 17); });
		Engine.Step(60);
		Assert.Contains("google play: score 51 to YOUR_LEADERBOARD_ID", reports);
		Assert.Equal(new[] { "google play: achievement YOUR_ACHIEVEMENT_ID_1" }, reports.Where(r => r.Contains("achievement ")));
		Do("tap Leaderboard", "tap Achievements");
		Assert.Contains("google play: show leaderboard YOUR_LEADERBOARD_ID", reports);
		Assert.Contains("google play: show achievements", reports);
		Assert.DoesNotContain("google play: sign-in refused", reports);
	}

	[Fact]
	public void BackFromLevel_InterstitialAndOneUnlockMessage()
	{
		// All 30 levels of world 1 won unlocks world 2. The ready ad lets the return interstitial
		// finish.
		MenuScene s = Open(gm => Win(1, 30));
		Advertisement.MakeReady(true);
		Do("tap WorldButton1", "tap LevelButton", "tap PlayCrew");
		Engine.Step(60);
		// Escape pauses the level, and Menu goes back. Reports are cleared so only the return is
		// checked.
		Do("key Escape", "tap PopUpPause/Menu");
		reports.Clear();
		Engine.Step(60);
		s = SceneKit.Menu;
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.Contains("ad: video -> Finished", reports);
		Assert.False(Gm.returningFromGame);
		Assert.True(s.PopUps.messageGO.activeSelf);
		Assert.Equal("New world unlocked!", s.PopUps.messageHeadline.text);
		Assert.Equal("You can now build in the harbour.", s.PopUps.messageText.text);
		Assert.Equal(2, Gm.currentWorld);
		Assert.Same(s.Islands[1], s.Swipe.cameraControllerMenu.followPoint);
		Assert.True(s.Locker.playButton.activeSelf && !s.Locker.w2Locked.activeSelf);
		Do("tap Message");
		Assert.False(s.PopUps.messageGO.activeSelf);

		// Next return: an ad again, no second message but the world's levels. A plain menu load asks for no ad.
		Gm.returningFromGame = true;
		s = Reopen();
		Assert.Contains("ad: video -> Finished", reports);
		Assert.False(s.PopUps.messageGO.activeSelf);
		Assert.True(s.Worlds[1].gameObject.activeSelf);
		s = Reopen();
		Assert.DoesNotContain(reports, r => r.StartsWith("ad: video"));

		// Without ads (bought), no interstitial.
		Billing.Store.MarkPaid("no_ads");
		Gm.BuyAdFree();
		Gm.returningFromGame = true;
		Reopen();
		Assert.DoesNotContain(reports, r => r.StartsWith("ad: video"));
	}

	[Fact]
	public void SkipLevel_ShownOnlyWhenAdReadyAndALevelIsLeft_VideoMarksLevelDone()
	{
		MenuScene s = Open();
		Do("tap WorldButton1");
		// With no ad ready the skip button hides and the grid's top padding is -10. With one ready
		// it is -100, making room for the button.
		Assert.False(s.PopUps.skipLevelButton.activeSelf);
		Assert.Equal(-10, s.Worlds[0].grid.padding.top);
		Do("tap Close");
		Engine.Step(60);

		Advertisement.MakeReady(true);
		Do("tap WorldButton1");
		Assert.True(s.PopUps.skipLevelButton.activeSelf);
		Assert.Equal(-100, s.Worlds[0].grid.padding.top);
		// The rewarded video writes 0 stars to level index 0, and index 1 stays -1, unplayed. The
		// buttons then show STAR0, SELECTED, LOCKED.
		Do("tap SkipLevel");
		Assert.Contains("ad: rewardedVideo -> Finished", reports);
		Assert.Equal(0, Gm.GetStars(1, 0));
		Assert.Equal(-1, Gm.GetStars(1, 1));
		Assert.Equal(new[] { LEVELBUTTONSTATE.STAR0, LEVELBUTTONSTATE.SELECTED, LEVELBUTTONSTATE.LOCKED }, States(s.Worlds[0]).Take(3));
		Assert.Equal(30, s.Worlds[0].levelButtonContainer.transform.childCount);
		Assert.True(s.PopUps.skipLevelButton.activeSelf);

		// Opening a level hides it; the last level cannot be skipped.
		Do("tap LevelButton(Clone)#2");
		Assert.False(s.PopUps.skipLevelButton.activeSelf);
		Do("tap Close");
		Engine.Step(60);
		// After winning 29 levels only the last is left, which cannot be skipped, so the button
		// stays hidden.
		Win(1, 29);
		Do("tap WorldButton1");
		Assert.False(s.PopUps.skipLevelButton.activeSelf);
	}
}
