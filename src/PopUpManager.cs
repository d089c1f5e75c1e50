/*
 * Drives the in-level overlay panels: the mission card with the sliding client figure, the pause
 * panel, the success and failure result panels, and the buttons that leave, repeat, advance or
 * skip a level. Panels are parked off screen and slid in by LeanTween value tweens that call small
 * position setters every frame. All of these tweens are keyed to this object, so one
 * LeanTween.cancel on it stops them together. Scene loads go through the persistent fader, and
 * pause and mission dismissal first read MissionManager's failed, finished and showing-message
 * flags.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using UnityEngine.Advertisements;

public class PopUpManager : Singleton<PopUpManager>
{
    public Image background;
    public PopUpMission popUpMission;
    public GameObject client;
    public GameObject arrow;
    public PopUpSuccess popUpSuccess;
    public PopUpFail popUpFailed;
    public PopUpPause popUpPause;
    public GameObject noTouch;
    public GameObject popUpSuccessBG;

    public GameObject skipLevelButton;
    public GameObject skipLevelButtonPause;

    /// <summary>
    /// Written only by MakePause; Awake starts it at false.
    /// </summary>
    public bool isPaused;

    public GameObject buyAds;

    /// <summary>
    /// Resting anchored position of the mission card, which slides along y from 250 down to -120
    /// while x stays at 500.
    /// </summary>
    Vector2 popUpFinalPosition = new Vector2(500, -120);
    /// <summary>
    /// Base tween duration in seconds. Show tweens add 0.25, giving 0.75 s, and the mission hide
    /// uses half, giving 0.25 s.
    /// </summary>
    float popUpTime = 0.5f;
    /// <summary>
    /// Resting position of the client figure, which slides along x from -275 to 116 while y stays
    /// at 0.
    /// </summary>
    Vector2 clientFinalPosition = new Vector2(116, 0);

    /// <summary>
    /// Off-screen start for the pause, success and failure panels; their tweens drive y from 1250
    /// down to 0 while x stays at 0.
    /// </summary>
    Vector2 successOutPosition = new Vector2(0, 1250);

    /// <summary>
    /// Parks the client and mission card at the same start values the show tweens animate from, and
    /// hides every panel and the arrow until an event shows them.
    /// </summary>
    void Awake()
    {
        isPaused = false;

        SetClientPosition(-275);
        SetPopUpMissionPosition(250);

        background.gameObject.SetActive(false);

        arrow.gameObject.SetActive(false);
        popUpMission.gameObject.SetActive(false);
        popUpSuccess.gameObject.SetActive(false);
        popUpFailed.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads scene index 1 after clearing levelRepeat and setting returningFromGame, then brings
    /// the music playlist back to full volume over half a second.
    /// </summary>
    public void ReturnToMenu()
    {
        // While a fade is running the tap is dropped, so repeated taps cannot queue a second scene
        // load.
        if (SingletonPermanent<EasyFader>.Instance.isInTransition)
        {
            return;
        }

        GameManager.Instance().levelRepeat = false;
        GameManager.Instance().returningFromGame = true;
        SingletonPermanent<EasyFader>.Instance.LoadScene(1);
        // The analytics label joins world and level with no separator, e.g. world 2, level 5 gives
        // World_2Level_5; the value is the whole seconds since the level loaded.
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "ReturnToMenu", "World_" + GameManager.Instance().currentWorld + "Level_" + GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);

        // Music is restored only when it is enabled and the audio singleton exists; both result
        // panels use the same guard.
        if (GameManager.Instance().useMusic)
        {
            if (MasterAudio.Instance != null)
            {
                MasterAudio.FadePlaylistToVolume("PlaylistController", 1.0F, 0.5f);
            }
        }
    }

    public void RepeatLevel()
    {
        RepeatLevelAds(true);
    }

    public void RepeatLevelFail()
    {
        RepeatLevelAds(false);
    }

    /// <summary>
    /// Reloads the current level's scene. When pAd is true, as from RepeatLevel, an interstitial
    /// may follow if repeatad is set; RepeatLevelFail passes false, so no ad comes from this path.
    /// </summary>
    public void RepeatLevelAds(bool pAd)
    {
        if (SingletonPermanent<EasyFader>.Instance.isInTransition)
        {
            return;
        }

        // Deselects the focused vehicle before the reload; this reads currentFocusVehicle, so one
        // must be set whenever a repeat button can be pressed.
        Singleton<CameraController>.Instance.currentFocusVehicle.OnVehicleDeSelect();

        GameManager.Instance().levelRepeat = true;
        SingletonPermanent<EasyFader>.Instance.LoadScene(GameManager.Instance().GetCurrentLevelName());
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "Repeat", "World_" + GameManager.Instance().currentWorld + "Level_" + GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);

        if (GameManager.Instance().repeatad && pAd)
            GameManager.Instance().ShowInterstitialRepeat();
    }

    public void SetNilStars()
    {
        GameManager.Instance().SetCurrentStars(0);
    }

    public void NextLevel()
    {
        if (SingletonPermanent<EasyFader>.Instance.isInTransition)
        {
            return;
        }

        // LEVELCOUNT is treated as the last level number. With LEVELCOUNT 20, level 19 loads level
        // 20, while level 20 logs WorldFinished and returns to the menu.
        if (GameManager.Instance().currentLevel < GameManager.LEVELCOUNT)
        {
            GameManager.Instance().levelRepeat = false;
            // The level is incremented before loading, so GetCurrentLevelName and the analytics
            // label both see the new level.
            GameManager.Instance().currentLevel++;
            SingletonPermanent<EasyFader>.Instance.LoadScene(GameManager.Instance().GetCurrentLevelName());
            SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "NextLevel", "World_" + GameManager.Instance().currentWorld + "Level_" + GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        }
        else
        {
            SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "WorldFinished", "World_" + GameManager.Instance().currentWorld + "Level_" + GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
            // ReturnToMenu repeats the fade check and sends its own event, so finishing a world
            // logs two events.
            ReturnToMenu();
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
    }

    public void RemovePause()
    {
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "UnPaused", "World_" + GameManager.Instance().currentWorld + "Level_" + GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        MakePause(false);
    }

    public void ShowEveryPlayShare()
    {
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "ShareEveryplay", "World_" + GameManager.Instance().currentWorld + "Level_" + GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
    }

    /// <summary>
    /// Logs Paused before calling MakePause, so the event is sent even when MakePause then refuses
    /// because the level has ended.
    /// </summary>
    public void MakePauseNow()
    {
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "Paused", "World_" + GameManager.Instance().currentWorld + "Level_" + GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        MakePause(true);
    }

    /// <summary>
    /// Pausing is refused once the level is failed or finished, so the pause panel cannot cover the
    /// result screens; unpausing is always allowed.
    /// </summary>
    public void MakePause(bool pPause)
    {
        if (pPause && (Singleton<MissionManager>.Instance.levelFailed || Singleton<MissionManager>.Instance.levelFinished))
        {
            return;
        }

        isPaused = pPause;

        // The pause panel drops from y 1250 to 0 over 0.75 s with a bounce, and noTouch is
        // switched on to block input behind it.
        if (pPause)
        {
            // Starting from the off-screen position makes the panel's drawn spot match the tween's
            // from value.
            popUpPause.gameObject.GetComponent<RectTransform>().anchoredPosition = successOutPosition;
            popUpPause.gameObject.SetActive(true);

            LeanTween.value(gameObject, SetPopUpPausePosition, successOutPosition.y, 0, popUpTime + 0.25f)
                .setEase(LeanTweenType.easeOutBounce);

            noTouch.SetActive(true);
        }
        else
        {
            // Cancels every tween on this manager's object, not only the pause drop, so a mission
            // card or client slide that is still running halts where it is.
            LeanTween.cancel(gameObject);

            popUpPause.gameObject.GetComponent<RectTransform>().anchoredPosition = successOutPosition;
            popUpPause.gameObject.SetActive(false);
            noTouch.SetActive(false);
        }
    }

    void SetTimeScale()
    {
        Time.timeScale = 0.0f;
    }

    public void MakeSuccessFailed(FAILREASON pReason)
    {
        if (GameManager.Instance().useMusic)
        {
            if (MasterAudio.Instance != null)
            {
                MasterAudio.FadePlaylistToVolume("PlaylistController", 1.0F, 0.5f);
            }
        }

        popUpFailed.gameObject.GetComponent<RectTransform>().anchoredPosition = successOutPosition;
        popUpFailed.gameObject.SetActive(true);

        popUpSuccessBG.SetActive(true);

        // Reason text comes from localized terms. Any FAILREASON not listed here keeps whatever
        // text the panel already had.
        switch (pReason)
        {
            case FAILREASON.TIME:
                popUpFailed.reason.text = I2.Loc.ScriptLocalization.Get("Mission Time");
                break;
            case FAILREASON.EXPLOSION:
                popUpFailed.reason.text = I2.Loc.ScriptLocalization.Get("Mission Explosion");
                break;
            case FAILREASON.GENERICFAIL:
                popUpFailed.reason.text = I2.Loc.ScriptLocalization.Get("Mission Failed");
                break;
            case FAILREASON.CARCRASH:
                popUpFailed.reason.text = I2.Loc.ScriptLocalization.Get("Mission Crash");
                break;
            case FAILREASON.KILL:
                popUpFailed.reason.text = I2.Loc.ScriptLocalization.Get("Mission Kill");
                break;
            case FAILREASON.FALL:
                popUpFailed.reason.text = I2.Loc.ScriptLocalization.Get("Mission Fall");
                break;
            default:
                break;
        }

        client.gameObject.SetActive(true);
        background.gameObject.SetActive(true);

        // Shows currentLevel exactly as stored, e.g. LEVEL #3.
        popUpFailed.level.text = "LEVEL #" + GameManager.Instance().currentLevel;

        // Worlds 1 to 4 map to localized names; any other value leaves the world label unchanged.
        switch (GameManager.Instance().currentWorld)
        {
            case 1:
                popUpFailed.world.text = I2.Loc.LocalizationManager.GetTermTranslation("WORLD_SUBURBS");
                break;
            case 2:
                popUpFailed.world.text = I2.Loc.LocalizationManager.GetTermTranslation("WORLD_HARBOUR");
                break;
            case 3:
                popUpFailed.world.text = I2.Loc.LocalizationManager.GetTermTranslation("WORLD_DESERT");
                break;
            case 4:
                popUpFailed.world.text = I2.Loc.LocalizationManager.GetTermTranslation("WORLD_FUN");
                break;
            default:
                break;
        }

        // The client and panel tweens both last 0.75 s, and the fail interstitial is delayed by
        // the same 0.75 s, so it is requested once the slides have run.
        LeanTween.value(gameObject, SetClientPosition, -275, clientFinalPosition.x, popUpTime + 0.25f)
            .setEase(LeanTweenType.easeOutSine);

        LeanTween.value(gameObject, SetPopUpFailedPosition, successOutPosition.y, 0, popUpTime + 0.25f)
                .setEase(LeanTweenType.easeOutBounce);

        if (GameManager.Instance().adsAfterFail)
            GameManager.Instance().ShowInterstitialDelayFail(popUpTime + 0.25f);

        // The star record is read with a zero-based level index (currentLevel - 1). The skip offer
        // below requires GetStars to return -1.
        int stars = GameManager.Instance().GetStars(GameManager.Instance().currentWorld, GameManager.Instance().currentLevel - 1);

        // Skip is offered only when ads are initialized and ready, the star record is -1 and
        // canSkipLevel is set. The result and pause skip buttons follow the same decision and are
        // hidden otherwise.
        if (Advertisement.isInitialized && Advertisement.IsReady() && stars == -1 && GameManager.Instance().canSkipLevel)
        {
            skipLevelButton.gameObject.SetActive(true);
            skipLevelButtonPause.gameObject.SetActive(true);
        }
        else
        {
            skipLevelButton.gameObject.SetActive(false);
            skipLevelButtonPause.gameObject.SetActive(false);
        }
    }

    public void MakeSuccessPopUp()
    {
        if (GameManager.Instance().useMusic)
        {
            if (MasterAudio.Instance != null)
            {
                MasterAudio.FadePlaylistToVolume("PlaylistController", 1.0F, 0.5f);
            }
        }

        popUpSuccess.gameObject.GetComponent<RectTransform>().anchoredPosition = successOutPosition;
        popUpSuccess.gameObject.SetActive(true);

        client.gameObject.SetActive(true);
        background.gameObject.SetActive(true);

        popUpSuccess.level.text = "LEVEL #" + GameManager.Instance().currentLevel;

        // The star count comes from LevelManager.levelStars, which StarManager lowers on each
        // RemoveStar.
        popUpSuccess.MakeStars(Singleton<LevelManager>.Instance.levelStars);

        popUpSuccessBG.SetActive(true);

        // buyAds is visible only while useAds is set.
        if (GameManager.Instance().useAds)
        {
            buyAds.SetActive(true);
        }
        else
        {
            buyAds.SetActive(false);
        }

        switch (GameManager.Instance().currentWorld)
        {
            case 1:
                popUpSuccess.world.text = I2.Loc.LocalizationManager.GetTermTranslation("WORLD_SUBURBS");
                break;
            case 2:
                popUpSuccess.world.text = I2.Loc.LocalizationManager.GetTermTranslation("WORLD_HARBOUR");
                break;
            case 3:
                popUpSuccess.world.text = I2.Loc.LocalizationManager.GetTermTranslation("WORLD_DESERT");
                break;
            case 4:
                popUpSuccess.world.text = I2.Loc.LocalizationManager.GetTermTranslation("WORLD_FUN");
                break;
            default:
                break;
        }

        // Unlike the fail panel, the client slides in here with an ease-in curve.
        LeanTween.value(gameObject, SetClientPosition, -275, clientFinalPosition.x, popUpTime + 0.25f)
            .setEase(LeanTweenType.easeInSine);

        LeanTween.value(gameObject, SetPopUpSuccessPosition, successOutPosition.y, 0, popUpTime + 0.25f)
                .setEase(LeanTweenType.easeOutBounce);

        // Called with no flag check in this method and delayed by the 0.75 s slide.
        GameManager.Instance().ShowInterstitialDelay(popUpTime + 0.25f);

        MasterAudio.PlaySound("win");
    }

    /// <summary>
    /// Tween callback: x stays at successOutPosition.x, which is 0, so only y moves. The failed and
    /// pause setters below work the same way.
    /// </summary>
    void SetPopUpSuccessPosition(float pY)
    {
        popUpSuccess.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(successOutPosition.x, pY);
    }

    void SetPopUpFailedPosition(float pY)
    {
        popUpFailed.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(successOutPosition.x, pY);
    }

    void SetPopUpPausePosition(float pY)
    {
        popUpPause.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(successOutPosition.x, pY);
    }

    public void MakePopUp(MissionBase pMission)
    {
        MakePopUpAnimationShow(pMission);
    }

    /// <summary>
    /// Fills the card with pMission's Localize term, or with an empty term when the mission has
    /// none. The title is MISSION n/m, or the uppercased Tutorial term when the mission carries a
    /// Tutorial component.
    /// </summary>
    void MakePopUpAnimationShow(MissionBase pMission)
    {
        popUpMission.gameObject.SetActive(true);
        client.gameObject.SetActive(true);

        Tutorial tutorial = pMission.gameObject.GetComponent<Tutorial>();

        if (tutorial == null)
        {
            string term = string.Empty;
            I2.Loc.Localize localize = pMission.gameObject.GetComponent<I2.Loc.Localize>();

            if (localize != null)
            {
                term = localize.Term;
            }
            popUpMission.text.text = I2.Loc.LocalizationManager.GetTermTranslation(term);

            string missionString = I2.Loc.LocalizationManager.GetTermTranslation("Mission");
            missionString = missionString.ToUpper();
            // Number and count come from MissionManager. With a Mission translation of Mission,
            // the second of five missions reads MISSION 2/5.
            popUpMission.count.text = missionString + " " + Singleton<MissionManager>.Instance.GetMissionNumber(pMission) + "/" + Singleton<MissionManager>.Instance.GetMissionCount();
            
            popUpMission.background.color = Color.white;
        }
        else
        {
            string term = string.Empty;
            I2.Loc.Localize localize = pMission.gameObject.GetComponent<I2.Loc.Localize>();

            if (localize != null)
            {
                term = localize.Term;
            }
            popUpMission.text.text = I2.Loc.LocalizationManager.GetTermTranslation(term);

            string missionTutorial = I2.Loc.LocalizationManager.GetTermTranslation("Tutorial");
            missionTutorial = missionTutorial.ToUpper();
            popUpMission.count.text = missionTutorial;

            popUpMission.background.color = Color.white;
        }

        int soundIndex = UnityEngine.Random.Range(1, 5);

        // The card and client slide in only while no message is already showing; otherwise the
        // card is filled and activated but left where it is.
        if (Singleton<MissionManager>.Instance.isShowingMessage == false)
        {
            background.gameObject.SetActive(true);

            LeanTween.value(gameObject, SetPopUpMissionPosition, 250, popUpFinalPosition.y, popUpTime + 0.25f)
                .setEase(LeanTweenType.easeOutBounce);

            LeanTween.value(gameObject, SetClientPosition, -275, clientFinalPosition.x, popUpTime + 0.25f)
                .setEase(LeanTweenType.easeOutSine);
        }
    }

    /// <summary>
    /// Reverse slide at half the base duration (0.25 s) with an ease-in curve.
    /// </summary>
    void MakePopUpAnimationHide()
    {
        background.gameObject.SetActive(false);

        // Cancels first so that a show tween still running cannot keep writing positions alongside
        // the hide tweens.
        LeanTween.cancel(gameObject);

        LeanTween.value(gameObject, SetPopUpMissionPosition, popUpFinalPosition.y, 250, popUpTime / 2)
    .setEase(LeanTweenType.easeInSine);

        LeanTween.value(gameObject, SetClientPosition, clientFinalPosition.x, -275, popUpTime / 2)
            .setEase(LeanTweenType.easeInSine);
    }

    /// <summary>
    /// The mission card's x stays at 500; only y is driven.
    /// </summary>
    void SetPopUpMissionPosition(float pY)
    {
        popUpMission.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(popUpFinalPosition.x, pY);
    }

    /// <summary>
    /// The client's y stays at 0; only x is driven.
    /// </summary>
    void SetClientPosition(float pX)
    {
        client.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(pX, clientFinalPosition.y);
    }

    /// <summary>
    /// Dismisses the mission message. It does nothing after the level has failed or finished, or
    /// when no message is showing.
    /// </summary>
    public void CancelMissionAnimation()
    {
        if (Singleton<MissionManager>.Instance.levelFailed || Singleton<MissionManager>.Instance.levelFinished)
        {
            return;
        }


        if (Singleton<MissionManager>.Instance.isShowingMessage == false)
        {
            return;
        }

        Tutorial tutorial = Singleton<MissionManager>.Instance.currentMission.gameObject.GetComponent<Tutorial>();

        // Auto-checking tutorial steps advance the tutorial and re-run the mission checks instead
        // of hiding the card and handing control back.
        if (tutorial != null && tutorial.autoCheck)
        {
            Singleton<TutorialManager>.Instance.TutorialClick();
            Singleton<MissionManager>.Instance.CheckMissions();
            return;
        }

        // Stops any running camera tween before control returns to the focused vehicle.
        LeanTween.cancel(Singleton<CameraController>.Instance.gameObject);

        MakePopUpAnimationHide();

        // Order of steps: the vehicle GUI is switched on, the vehicle is activated and selected,
        // the camera returns to auto mode, and then isShowingMessage is cleared so the next
        // mission card slides in again.
        Singleton<GameGUIController>.Instance.SetGUI(Singleton<CameraController>.Instance.currentFocusVehicle.vehicleGUI, true);
        Singleton<CameraController>.Instance.currentFocusVehicle.isActivated = true;
        Singleton<CameraController>.Instance.currentFocusVehicle.OnVehicleSelect();
        Singleton<CameraController>.Instance.autoMode = true;
        Singleton<MissionManager>.Instance.isShowingMessage = false;

        arrow.SetActive(false);

        Singleton<GameGUIController>.Instance.missionButton.SetActive(true);

        Singleton<TutorialManager>.Instance.TutorialClick();
    }

    /// <summary>
    /// Logs the skip and starts a reward video; this method does not change the level itself.
    /// </summary>
    public void SkipLevel()
    {
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "SkipLevel", "World_" + GameManager.Instance().currentWorld + "Level_" + GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        GameManager.Instance().ShowRewardVideo();
    }
}
