/*
 * Runs the main menu screen. On wake it initializes the game manager, reports a screen view, fills
 * the star counter and, when signed in, submits the star total to a leaderboard. On start it
 * unlocks achievements by star threshold, or schedules a sign-in. The public methods are button
 * handlers: several log an analytics event first, then each hands off to the game manager, the
 * pop-up manager or the scene fader. Update maps the Escape (Android back) key onto the pop-up
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuGUI : Singleton<MenuGUI> 
{
	public Text stars;
	public GameObject buyButton;

	public MenuGUI()
	{
	}

	void Awake()
	{
		// Init is called before the star counts and login flag are read below, so keep it first.
		GameManager.Instance ().Init ();
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendView("MainMenu");
		// Shows earned stars over possible stars. For example, 42 earned of 360 possible gives
		// "42/360".
		stars.text = GameManager.Instance().GetAllStars() +"/"+ GameManager.Instance().GetAllPossibleStars();

		if (GameManager.Instance().playerLoggedIn)
		{
			// The score is submitted only when signed in, and it is the overall star total, not a
			// per-level score.
			GooglePlayManager.Instance.SubmitScoreById("YOUR_LEADERBOARD_ID", GameManager.Instance().GetAllStars());
		}
	}

    public void ShowLeaderboards()
    {
		// When not signed in, the button starts a sign-in instead, so the leaderboard needs
		// another press afterwards.
		if (GameManager.Instance().playerLoggedIn)
		{
	        GooglePlayManager.Instance.ShowLeaderBoardById("YOUR_LEADERBOARD_ID");
		}
		else
		{
			GameManager.Instance().LogIn();
		}
    }

    public void ShowAchievments()
    {
		// Same rule as the leaderboards: signed out, the press only starts a sign-in.
		if (GameManager.Instance().playerLoggedIn)
		{
			GooglePlayManager.Instance.ShowAchievementsUI();
		}
		else
		{
			GameManager.Instance().LogIn();
		}
    }

    public void BuyNoAds()
    {
		// The label joins world and level with no separator before "Level_", so world 2 level 5
		// gives "World_2Level_5". The value is seconds since scene load, cast to a whole number.
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "BuyNoAds", "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        GameManager.Instance().BuyAdFree();
    }

    public void RestoreNoAds()
    {
    }

    public void BuyAll()
    {
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "BuyAll", "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        GameManager.Instance().BuyAll();
    }

    public void ShowEveryplay()
    {
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "ShowEveryplay", "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
    }

    public void ShowEveryplayShow()
    {
    }

    public void RemoveAdButton()
    {
        buyButton.SetActive(false);
    }

    public void SetDebug()
    {
        // The debug flag is set before Init is re-run, so the re-initialization sees it;
        // LoadLevelSelection also lets debug mode open locked worlds.
        GameManager.Instance().DEBUGMODE = true;
        GameManager.Instance().Init();
    }

	// Use this for initialization
	void Start () 
	{
		if (GameManager.Instance().playerLoggedIn)
		{
			//check for achievements
			int allStars = GameManager.Instance().GetAllStars();
			// The thresholds are checked independently, so every achievement at or below the total
			// is requested on each menu start. For example, 120 stars requests the 50, 90 and 100
			// ones.
			if (allStars >= 50)
			{
				GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_1");
			}
			if (allStars >= 100)
			{
				GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_2");
			}
			if (allStars >= 90)
			{
				GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_3");
			}
			if (allStars >= 150)
			{
				GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_4");
			}
			if (allStars >= 180)
			{
				GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_5");
			}
			if (allStars >= 270)
			{
				GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_6");
			}
			if (allStars >= 360)
			{
				GooglePlayManager.Instance.UnlockAchievementById("YOUR_ACHIEVEMENT_ID_7");
			}
		}
		else
		{
			if (!GameManager.Instance().noSocialWanted)
			{
				// Sign-in is deferred half a second through a tween delay, and skipped entirely
				// when the noSocialWanted flag is set.
				LeanTween.delayedCall(0.5f,GameManager.Instance().LogIn);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// An open message closes first and the method returns, so one press never also closes
			// the pop-up behind it.
			if (PopUpManagerMenu.Instance.messageGO.activeSelf)
			{
				PopUpManagerMenu.Instance.RemoveMessage();
				return;
			}
			// With nothing open, back opens the quit prompt; with any pop-up open, the quit prompt
			// included, it closes all pop-ups.
			if (PopUpManagerMenu.Instance.currentPopUp == POPUPTYPEMENU.NONE)
			{
				PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.QUIT);
				return;
			}
			PopUpManagerMenu.Instance.RemoveAllPopUps();
		}
	}

    public void ExitGame()
    {
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Game", "Exit", "World_"+GameManager.Instance().currentWorld+"_Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        // The quit follows the analytics event in the same call; Application.Quit does nothing in
        // the editor.
        Application.Quit();
    }

    public void LoadLevelSelection(int pWorldNumber)
    {
        // currentWorld is stored even when the world is locked and a purchase starts instead.
        GameManager.Instance().currentWorld = pWorldNumber;

        if (!GameManager.Instance().isWorldUnLocked(pWorldNumber) && !GameManager.Instance().DEBUGMODE)
        {
            GameManager.Instance().BuyUnLockAllWorlds();
        }
        else
        {
            // Worlds 1 to 3 map to their own pop-ups and 4 maps to WORLDFUN; any other number
            // opens nothing.
            if (pWorldNumber == 1)
            {
                PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.WORLD1);
            }
            if (pWorldNumber == 2)
            {
                PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.WORLD2);
            }
            if (pWorldNumber == 3)
            {
                PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.WORLD3);
            }
            if (pWorldNumber == 4)
            {
                PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.WORLDFUN);
            }
        }
    }

    public void SetSettings()
    {
        PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.SETTINGS);
    }

    public void SelectCrew()
    {
        // Loads the scene named by the game manager's current level through the persistent fader.
        SingletonPermanent<EasyFader>.Instance.LoadScene(GameManager.Instance().GetCurrentLevelName());
    }

    public void BuyCrew()
    {
        // currentCrewNumber supplies both the analytics label and the crew to buy.
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "BuyCrew", "CrewNumber_"+GameManager.Instance().currentCrewNumber, (long)Time.timeSinceLevelLoad);
        GameManager.Instance().BuyCrew(GameManager.Instance().currentCrewNumber);
    }

    public void UnLockAllWorlds()
    {
        GameManager.Instance().BuyUnLockAllWorlds();
    }

    public void Facebook()
    {
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "Facebook", "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        Application.OpenURL(GameManager.Instance().FACEBOOKLINK);
    }

    public void ShowShop()
    {
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "ShowShop", "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.SHOP);
    }
}
