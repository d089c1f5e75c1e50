using UnityEngine;
using UnityEngine.UI;

public class BackgroundFade : MonoBehaviour {

	public Image bg;

	public float duration = 0.75f;

	public float targetAlpha = 0.7f;

	/// <summary>
	/// Cancels running tweens first, so re-enabling during a fade-out restarts from alpha 0
	/// cleanly.
	/// </summary>
	private void OnEnable(){
		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, SetAlpha, 0, targetAlpha, duration);
	}

	/// <summary>
	/// Fades a shown background back in from its current alpha, stopping a running fade-out.
	/// </summary>
	public void FadeIn(){
		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, SetAlpha, bg.color.a, targetAlpha, duration);
	}

	private void SetAlpha(float pAlpha){
		var col = bg.color;
		col.a = pAlpha;
		bg.color = col;
	}

	public void Disable(){
		LeanTween.cancel(gameObject);
		// Fades from the current alpha, so a fade-out started mid fade-in does not jump.
		LeanTween.value(gameObject, SetAlpha, bg.color.a
		                , 0, duration);
		// The delayed deactivation is tied to this object, so the cancel in OnEnable stops it.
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
