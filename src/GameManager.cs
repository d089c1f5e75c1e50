using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Game state kept across the menu and the levels: current world, level and crew, settings, stars
/// per level, unlocks and purchases, saved through PlayerPrefs. Purchases go through the store
/// and unlock only on a paid answer; banners and interstitials show only while useAds.
/// </summary>
public class GameManager : MonoBehaviour
{
	public const int WORLDCOUNT = 4;
	public const int LEVELCOUNT = 30;

	public const string PRODUCT_NOADS = "no_ads";
	public const string PRODUCT_ALL = "all";
	public const string PRODUCT_ALLWORLDS = "all_worlds";
	public const string PRODUCT_CREW = "crew_";

	static GameManager instance;

	public STORE store = STORE.GOOGLE;
	public bool useAds = true;
	public bool adsAfterFail = true;
	public bool repeatad = true;
	public bool canSkipLevel = true;
	public bool DEBUGMODE;
	public string FACEBOOKLINK = "https://www.facebook.com/";
	public string bannerPlacement = "banner";
	public string interstitialPlacement = "video";
	public string rewardPlacement = "rewardedVideo";

	public int currentWorld = 1;
	public int currentLevel = 1;
	public int currentCrewNumber;
	public bool levelRepeat;
	public bool returningFromGame;
	public bool noSocialWanted;
	public bool playerLoggedIn;
	public bool allWorldsUnlocked;

	public bool useSound = true;
	public bool useMusic = true;
	public bool useShadows = true;
	public bool useEveryPlay;
	public bool alternativeSteering;
	public QUALITY quality = QUALITY.HIGH;

	/// <summary>
	/// The one instance, created on first use and kept across scene loads.
	/// </summary>
	public static GameManager Instance()
	{
		if (instance == null)
		{
			new GameObject("GameManager").AddComponent<GameManager>();
		}
		return instance;
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			Init();
		}
	}

	/// <summary>
	/// Loads settings and purchases; stars are read from PlayerPrefs when asked for.
	/// </summary>
	public void Init()
	{
		useSound = GetBool("Sound", useSound);
		useMusic = GetBool("Music", useMusic);
		useShadows = GetBool("Shadows", useShadows);
		useEveryPlay = GetBool("Everyplay", useEveryPlay);
		alternativeSteering = GetBool("AlternativeSteering", alternativeSteering);
		noSocialWanted = GetBool("NoSocial", noSocialWanted);
		quality = (QUALITY)PlayerPrefs.GetInt("Quality", (int)quality);
		currentCrewNumber = PlayerPrefs.GetInt("CrewNumber", currentCrewNumber);
		if (IsBought(PRODUCT_NOADS) || IsBought(PRODUCT_ALL))
		{
			useAds = false;
			// A purchase kept from before hides the menu's no-ads button (MenuGUI.Awake runs Init).
			if (Singleton<MenuGUI>.Instance != null)
			{
				Singleton<MenuGUI>.Instance.RemoveAdButton();
			}
		}
		allWorldsUnlocked = IsBought(PRODUCT_ALLWORLDS) || IsBought(PRODUCT_ALL);
	}

	bool GetBool(string pKey, bool pDefault)
	{
		return PlayerPrefs.GetInt(pKey, pDefault ? 1 : 0) == 1;
	}

	void Keep(string pKey, int pValue)
	{
		PlayerPrefs.SetInt(pKey, pValue);
		PlayerPrefs.Save();
	}

	public void SetSound(bool pOn) { useSound = pOn; Keep("Sound", pOn ? 1 : 0); }
	public void SetMusic(bool pOn) { useMusic = pOn; Keep("Music", pOn ? 1 : 0); }
	public void SetShadows(bool pOn) { useShadows = pOn; Keep("Shadows", pOn ? 1 : 0); }
	public void SetEveryplay(bool pOn) { useEveryPlay = pOn; Keep("Everyplay", pOn ? 1 : 0); }
	public void SetAlternativeSteering(bool pOn) { alternativeSteering = pOn; Keep("AlternativeSteering", pOn ? 1 : 0); }
	public void SetHQ(QUALITY pQuality) { quality = pQuality; Keep("Quality", (int)pQuality); }
	public void SetCrewNumber(int pCrew) { currentCrewNumber = pCrew; Keep("CrewNumber", pCrew); }

	// Progress

	public int GetWorldLength(int pWorld)
	{
		return LEVELCOUNT;
	}

	/// <summary>
	/// Stars of a level (world 1-based, level 0-based): -1 never finished, else 0..3.
	/// </summary>
	public int GetStars(int pWorld, int pLevelIndex)
	{
		if (pWorld < 1 || pWorld > WORLDCOUNT || pLevelIndex < 0 || pLevelIndex >= LEVELCOUNT)
		{
			return -1;
		}
		return PlayerPrefs.GetInt("Stars_" + pWorld + "_" + (pLevelIndex + 1), -1);
	}

	void SetStars(int pWorld, int pLevelIndex, int pStars)
	{
		pStars = Mathf.Clamp(pStars, 0, 3);
		if (pStars > GetStars(pWorld, pLevelIndex))
		{
			Keep("Stars_" + pWorld + "_" + (pLevelIndex + 1), pStars);
		}
	}

	/// <summary>
	/// Stores the stars of currentWorld/currentLevel, keeping the better result.
	/// </summary>
	public void SetCurrentStars(int pStars)
	{
		SetStars(currentWorld, currentLevel - 1, pStars);
	}

	public int GetAllStars()
	{
		int sum = 0;
		for (int w = 1; w <= WORLDCOUNT; w++)
		{
			for (int i = 0; i < LEVELCOUNT; i++)
			{
				sum += Mathf.Max(0, GetStars(w, i));
			}
		}
		return sum;
	}

	public int GetAllPossibleStars()
	{
		return WORLDCOUNT * LEVELCOUNT * 3;
	}

	/// <summary>
	/// Index of the first unfinished level of the current world, or -10 when none is left.
	/// </summary>
	public int GetLastLevelLocked()
	{
		for (int i = 0; i < LEVELCOUNT; i++)
		{
			if (GetStars(currentWorld, i) == -1)
			{
				return i;
			}
		}
		return -10;
	}

	/// <summary>
	/// World 1 is open; world n opens when every level of world n-1 is finished, or by purchase.
	/// </summary>
	public bool isWorldUnLocked(int pWorld)
	{
		if (pWorld <= 1 || allWorldsUnlocked)
		{
			return true;
		}
		if (pWorld > WORLDCOUNT)
		{
			return false;
		}
		for (int i = 0; i < LEVELCOUNT; i++)
		{
			if (GetStars(pWorld - 1, i) == -1)
			{
				return false;
			}
		}
		return true;
	}

	public bool GetUnlockMessageNumber(int pWorld)
	{
		return PlayerPrefs.GetInt("UnlockMessage_" + pWorld, 0) == 1;
	}

	public void SetUnlockMessageNumber(int pWorld, bool pShown)
	{
		Keep("UnlockMessage_" + pWorld, pShown ? 1 : 0);
	}

	public bool IsCrewUnlocked(int pCrew)
	{
		return pCrew == 0 || PlayerPrefs.GetInt("Crew_" + pCrew, 0) == 1 || IsBought(PRODUCT_ALL);
	}

	public void UnLockCrew(int pCrew)
	{
		Keep("Crew_" + pCrew, 1);
	}

	public string GetCurrentLevelName()
	{
		return "Level_" + currentWorld + "_" + currentLevel;
	}

	// Purchases

	bool IsBought(string pProductId)
	{
		return PlayerPrefs.GetInt("Bought_" + pProductId, 0) == 1;
	}

	/// <summary>
	/// Asks the store; only a paid answer is stored and runs pOnPaid.
	/// </summary>
	void Buy(string pProductId, System.Action pOnPaid)
	{
		Billing.Store.Purchase(pProductId, paid =>
		{
			if (!paid)
			{
				return;
			}
			Keep("Bought_" + pProductId, 1);
			pOnPaid();
			RefreshPurchases();
		});
	}

	public void BuyAdFree()
	{
		Buy(PRODUCT_NOADS, () => { useAds = false; SetBanner(false); });
	}

	public void BuyUnLockAllWorlds()
	{
		Buy(PRODUCT_ALLWORLDS, () => allWorldsUnlocked = true);
	}

	public void BuyAll()
	{
		Buy(PRODUCT_ALL, () => { useAds = false; allWorldsUnlocked = true; });
	}

	public void BuyCrew(int pCrew)
	{
		Buy(PRODUCT_CREW + pCrew, () => UnLockCrew(pCrew));
	}

	/// <summary>
	/// Shows the new state on the menu or level screens that are open.
	/// </summary>
	void RefreshPurchases()
	{
		if (Singleton<Locker>.Instance != null)
		{
			Singleton<Locker>.Instance.UpdateLocker(currentWorld);
		}
		CrewPopUp crewPopUp = (CrewPopUp)FindObjectOfType(typeof(CrewPopUp));
		if (crewPopUp != null)
		{
			crewPopUp.SetLock();
		}
		if (!useAds && Singleton<MenuGUI>.Instance != null)
		{
			Singleton<MenuGUI>.Instance.RemoveAdButton();
		}
		if (!useAds && Singleton<PopUpManager>.Instance != null)
		{
			Singleton<PopUpManager>.Instance.buyAds.SetActive(false);
		}
	}

	// Ads

	public void SetBanner(bool pShow)
	{
		if (pShow)
		{
			Advertisement.Banner.Show(bannerPlacement);
		}
		else
		{
			Advertisement.Banner.Hide();
		}
	}

	public void ShowInterstitialDelay(float pDelay)
	{
		StartCoroutine(ShowInterstitialAfter(pDelay));
	}

	public void ShowInterstitialDelayFail(float pDelay)
	{
		StartCoroutine(ShowInterstitialAfter(pDelay));
	}

	public void ShowInterstitialMenu()
	{
		ShowInterstitial();
	}

	public void ShowInterstitialRepeat()
	{
		ShowInterstitial();
	}

	IEnumerator ShowInterstitialAfter(float pDelay)
	{
		yield return new WaitForSeconds(pDelay);
		ShowInterstitial();
	}

	void ShowInterstitial()
	{
		ShowAd(interstitialPlacement, null);
	}

	/// <summary>
	/// Interstitials only while useAds; a reward video is the player's own choice (its skip
	/// buttons show whatever useAds says), so it plays after no-ads too.
	/// </summary>
	void ShowAd(string pPlacement, System.Action pOnFinished)
	{
		if (!useAds && pPlacement != rewardPlacement || !Advertisement.IsReady(pPlacement))
		{
			return;
		}
		ShowOptions options = new ShowOptions();
		options.resultCallback = result =>
		{
			if (result == ShowResult.Finished && pOnFinished != null)
			{
				pOnFinished();
			}
		};
		Advertisement.Show(pPlacement, options);
	}

	/// <summary>
	/// In a level: a finished video marks the level done with no stars and goes on.
	/// </summary>
	public void ShowRewardVideo()
	{
		ShowAd(rewardPlacement, () =>
		{
			Singleton<PopUpManager>.Instance.SetNilStars();
			Singleton<PopUpManager>.Instance.NextLevel();
		});
	}

	/// <summary>
	/// In the menu: a finished video marks the first unfinished level of the world done.
	/// </summary>
	public void ShowRewardVideoMenu()
	{
		ShowAd(rewardPlacement, () =>
		{
			int level = GetLastLevelLocked();
			if (level < 0)
			{
				return;
			}
			SetStars(currentWorld, level, 0);
			Singleton<PopUpManagerMenu>.Instance.UpdateLevelPopUps();
			Singleton<PopUpManagerMenu>.Instance.ResetSkipLevel();
		});
	}

	// Social

	public void LogIn()
	{
		// A refused sign-in counts as declined: the menu tries no automatic log-in until one succeeds.
		GooglePlayManager.Instance.LogIn(ok =>
		{
			playerLoggedIn = ok;
			noSocialWanted = !ok;
			Keep("NoSocial", ok ? 0 : 1);
		});
	}
}
