/*
 * Owns the menu's pop-up panels and switches between them. SetPopUp records the requested type,
 * toggles the ad banner and swaps the main menu elements against the background and close button.
 * It then slides the matching panel in and every other panel out. NONE is the home state, reached
 * through RemoveAllPopUps, and a separate message panel sits on top. After a return from a level,
 * Start shows an interstitial, then either a one-time world-unlock message or the current world's
 * pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpManagerMenu : Singleton<PopUpManagerMenu> 
{
    public GameObject[] popUps;
    public GameObject background;
    public GameObject close;
    public GameObject settings;
    public GameObject shop;
    public GameObject[] mainElements;
    public Text messageHeadline;
    public Text messageText;
    public GameObject messageGO;
    public GameObject messageBackground;
    public GameObject skipLevelButton;
    /// <summary>
    /// Holds the last type passed to SetPopUp; MenuGUI reads it to decide what the back key does.
    /// </summary>
    public POPUPTYPEMENU currentPopUp;

    public PopUpManagerMenu()
    {
    }

    public void SetPopUp(POPUPTYPEMENU pPopUpType)
    {
        currentPopUp = pPopUpType;
        // When ads are in use, the banner shows only on the quit prompt and is hidden for every
        // other type, NONE included.
        if (pPopUpType == POPUPTYPEMENU.QUIT)
        {
            if (GameManager.Instance().useAds)
            {
                GameManager.Instance().SetBanner(true);
            }
        }
        else
        {
            if (GameManager.Instance().useAds)
            {
                GameManager.Instance().SetBanner(false);
            }
        }

        if (pPopUpType == POPUPTYPEMENU.NONE)
        {
            foreach (GameObject go in mainElements)
            {
                go.SetActive(true);
            }
            background.gameObject.GetComponent<BackgroundFade>().Disable();
            close.gameObject.SetActive(false);
            settings.gameObject.SetActive(true);
            // The shop button is toggled only for the two store values checked here; for any other
            // store it is left untouched.
            if (GameManager.Instance().store == STORE.GOOGLE || GameManager.Instance().store == STORE.AMAZON)
            {
                shop.gameObject.SetActive(true);
            }
            // Returning to the home state also hides the skip-level button.
            PopUpManagerMenu.Instance.SetSkipLevel(false);
        }
        else
        {
            foreach (GameObject go in mainElements)
            {
                go.SetActive(false);
            }
            if (GameManager.Instance().store == STORE.GOOGLE || GameManager.Instance().store == STORE.AMAZON)
            {
                shop.gameObject.SetActive(false);
            }
            // FadeIn runs only when the background was already active, as when one pop-up replaces
            // another; on a first opening it is only activated.
            if (background.gameObject.activeSelf)
            {
                background.gameObject.GetComponent<BackgroundFade>().FadeIn();
            }
            background.gameObject.SetActive(true);
            close.gameObject.SetActive(true);
            settings.gameObject.SetActive(false);
        }
        // Every panel is visited: matches slide in and all others get an outro even if already
        // hidden. Each popUps entry therefore needs a PopUpBase component, and panels sharing a
        // type all open together.
        for (int i=0;i<popUps.Length;i++)
        {
            PopUpBase popUp = popUps[i].GetComponent<PopUpBase>();
            if (popUp.popUpType == pPopUpType)
            {
                popUp.gameObject.SetActive(true);
                if (pPopUpType == POPUPTYPEMENU.LEVEL)
                {
                    // The skip button's state is refreshed before the intro each time the level
                    // pop-up opens.
                    PopUpManagerMenu.Instance.ResetSkipLevel();
                }
                popUp.MakeIntro();
            }
            else
            {
                popUp.MakeOutro();
            }
        }
    }

    public void MakeMessage(string pHeadline, string pText)
    {
        messageHeadline.text = pHeadline;
        messageText.text = pText;
        messageGO.SetActive(true);
    }

    public void RemoveMessage()
    {
        messageGO.SetActive(false);
    }

    public void FadeBackground()
    {
    }

    public void RemoveAllPopUps()
    {
        SetPopUp(POPUPTYPEMENU.NONE);
    }

    public void UpdateLevelPopUps()
    {
        // Only panels carrying a LevelPopUp component are re-initialized; the rest are skipped.
        foreach (GameObject go in popUps)
        {
            LevelPopUp levelPopUp = go.GetComponent<LevelPopUp>();
            if (levelPopUp != null)
            {
                levelPopUp.Init();
            }
        }
    }

    /// <summary>
    /// Sets the home layout directly rather than through SetPopUp, so scene load starts no panel
    /// tweens and no banner change.
    /// </summary>
    void Awake()
    {
        background.gameObject.SetActive(false);
        close.gameObject.SetActive(false);
        settings.gameObject.SetActive(true);
        if (GameManager.Instance().store == STORE.GOOGLE || GameManager.Instance().store == STORE.AMAZON)
        {
            shop.gameObject.SetActive(true);
        }
        foreach (GameObject go in mainElements)
        {
            go.SetActive(true);
        }
        UpdateLevelPopUps();
    }

    // Use this for initialization
    void Start()
    {
        // On return from a level, an interstitial is shown once and the flag cleared so later menu
        // loads skip it; then a newly opened world's message shows, or else the world's levels.
        if (GameManager.Instance().returningFromGame)
        {
            GameManager.Instance().ShowInterstitialMenu();
            GameManager.Instance().returningFromGame = false;

            // An unlock message takes precedence, and the world pop-up is not opened on that load.
            if (CheckUnlockMessages())
            {
                return;
            }
            SetWorld();
        }
    }

    void SetWorld()
    {
        // Only worlds 1 to 4 open a pop-up; any other value leaves the home layout from Awake.
        if (GameManager.Instance().currentWorld == 1)
        {
            PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.WORLD1);
        }
        if (GameManager.Instance().currentWorld == 2)
        {
            PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.WORLD2);
        }
        if (GameManager.Instance().currentWorld == 3)
        {
            PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.WORLD3);
        }
        if (GameManager.Instance().currentWorld == 4)
        {
            PopUpManagerMenu.Instance.SetPopUp(POPUPTYPEMENU.WORLDFUN);
        }
    }

    bool CheckUnlockMessages()
    {
        // Worlds 2 to 4 are checked in order, and only the first qualifying one is announced per
        // load. Each message is recorded as shown, so it appears once, and none appear once all
        // worlds are unlocked. If worlds 2 and 3 both qualify, world 2 shows now and world 3 after
        // the next return.
        for (int i = 2; i <= 4; i++)
        {
            if (GameManager.Instance().isWorldUnLocked(i) && !GameManager.Instance().GetUnlockMessageNumber(i) && !GameManager.Instance().allWorldsUnlocked)
            {
                PopUpManagerMenu.Instance.MakeMessage(I2.Loc.ScriptLocalization.Get("UNLOCK_MESSAGE_TITLE"), I2.Loc.ScriptLocalization.Get("UNLOCK_MESSAGE_WORLD"+i));
                GameManager.Instance().SetUnlockMessageNumber(i, true);
                // Also scrolls the menu to the announced world.
                TouchControlMenuSwipe.Instance.SetWorldDirect(i);
                return true;
            }
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SkipLevelMenu()
    {
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "SkipLevelMenu", "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        GameManager.Instance().ShowRewardVideoMenu();
    }

    public void ResetSkipLevel()
    {
        // The button can show only when the ad system is initialized and ready and level skipping
        // is allowed.
        if (UnityEngine.Advertisements.Advertisement.isInitialized && UnityEngine.Advertisements.Advertisement.IsReady() && GameManager.Instance().canSkipLevel)
        {
            int levelLocked = GameManager.Instance().GetLastLevelLocked();
            // The value must lie in -9 to 28 inclusive. For example, 28 shows the button, while 29
            // or -10 hides it.
            if (levelLocked > -10 && levelLocked < 29)
            {
                skipLevelButton.gameObject.SetActive(true);
            }
            else
            {
                skipLevelButton.gameObject.SetActive(false);
            }
        }
        else
        {
            skipLevelButton.gameObject.SetActive(false);
        }
    }

    public void SetSkipLevel(bool pState)
    {
        skipLevelButton.gameObject.SetActive(pState);
    }
}
