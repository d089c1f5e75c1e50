/*
 * Sends share texts and opens the store page from menu and level screens. Most handlers first log
 * an analytics event labelled with the current world and level. They then call the share utility
 * for Twitter or Facebook, start a coroutine that raises an Android share chooser, or open the
 * store page. Each coroutine waits for the end of the frame, fills a plain-text ACTION_SEND intent
 * with the fixed subject and a body text, and starts it from Unity's current activity.
 */
using UnityEngine;
using System.Collections;

public class ShareAndRate : MonoBehaviour 
{
	/// <summary>
	/// The subject and body are reused by every share path; level texts prepend a star sentence to
	/// the body.
	/// </summary>
	string subject = "Construction Crew 3D for Android";
	string body = "Check out CONSTRUCTION CREW 3D for Android: https://play.google.com/store/apps/details?id=de.alderen.cc3d";

	public ShareAndRate()
	{
	}

    public void ShareTwitterInLevel()
    {
        string text = "I just reached "+LevelManager.Instance.levelStars+" stars in level "+GameManager.Instance().currentLevel+" world "+GameManager.Instance().currentWorld+"! "+ body + "#CC3D";
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "ShareTwitter", "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        UM_ShareUtility.TwitterShare(text);
    }

    public void BuyNoAds()
    {
        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "BuyNoAdsLevel", "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
	    GameManager.Instance().BuyAdFree();
    }

    public void ShareFacebookInLevel()
    {
        // Same sentence as the Twitter text, without the trailing hashtag.
        string text = "I just reached "+LevelManager.Instance.levelStars+" stars in level "+GameManager.Instance().currentLevel+" world "+GameManager.Instance().currentWorld+"! "+ body;
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "ShareFacebook", "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
        UM_ShareUtility.FacebookShare(text);
    }

	public void OnAndroidTextSharingClick()
	{
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "Share", "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
		// Analytics are logged at once; the intent itself is built a frame later, in the
		// coroutine.
		StartCoroutine(ShareAndroidText());
	}

	private IEnumerator ShareAndroidText() 
	{
		// The Java calls below run only after the current frame has finished.
		yield return new WaitForEndOfFrame();
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		// Each Intent setter returns the intent, so the returned objects are discarded and the
		// calls act on intentObject itself.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		
		// The chooser makes Android list every app that accepts plain text, rather than opening
		// one directly.
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
		currentActivity.Call ("startActivity", jChooser);
	}
	
	public void OnSharingLevelClick()
	{
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "ShareLevel", "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
		StartCoroutine(ShareAndroidTextLevel());
	}
	
	private IEnumerator ShareAndroidTextLevel() 
	{
		yield return new WaitForEndOfFrame();
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        // The star count is read when the coroutine runs, one frame after the click, not at click
        // time.
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "I just reached "+LevelManager.Instance.levelStars+" stars in level "+GameManager.Instance().currentLevel+" world "+GameManager.Instance().currentWorld+"! "+ body);
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
		currentActivity.Call ("startActivity", jChooser);
	}
	
	public void OniOSTextSharingClick(){
	}

	public void RateUs()
	{
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Action", "RateUs", "World_"+GameManager.Instance().currentWorld+"Level_"+GameManager.Instance().currentLevel, (long)Time.timeSinceLevelLoad);
		Application.OpenURL("market://details?id=de.alderen.cc3d");
	}

	public void RateUsAndQuit()
	{
		Application.OpenURL("market://details?id=de.alderen.cc3d");
		// Quit runs 0.1 s after OpenURL through a tween delay, not in the same call.
		LeanTween.delayedCall(0.1f,Quit);
	}

	void Quit()
	{
		Application.Quit();
	}
}
