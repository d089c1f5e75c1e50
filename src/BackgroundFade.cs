using UnityEngine;
using UnityEngine.UI;

public class BackgroundFade : MonoBehaviour {

	public Image bg;

	public float duration = 0.75f;

	public float targetAlpha = 0.7f;

	/// <summary>
	/// Cancels running tweens first, then fades in from alpha 0.
	/// </summary>
	private void OnEnable(){
		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, SetAlpha, 0, targetAlpha, duration);
	}

	private void SetAlpha(float pAlpha){
		var col = bg.color;
		col.a = pAlpha;
		bg.color = col;
	}

	/// <summary>
	/// Shows the background; during a fade-out (still active, so OnEnable does not run) it stops the
	/// fade-out and its deactivation and fades back in from the current alpha.
	/// </summary>
	public void Enable(){
		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, SetAlpha, bg.color.a, targetAlpha, duration);
		gameObject.SetActive(true);
	}

	public void Disable(){
		LeanTween.cancel(gameObject);
		// Fades from the current alpha, so a fade-out started mid fade-in does not jump.
		LeanTween.value(gameObject, SetAlpha, bg.color.a
		                , 0, duration);
		// The delayed deactivation is tied to this object, so Enable and OnEnable cancel it.
		LeanTween.delayedCall(gameObject, duration, DisableFnk);
	}

	private void DisableFnk(){
		gameObject.SetActive(false);
	}

	private void Start () {
	
	}

	private void Update () {
	
	}

}
