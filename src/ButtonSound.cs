/*
 * Plays the click sound through MasterAudio whenever the pointer clicks this UI element, without
 * keeping a handle to it.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.EventSystems;

public class ButtonSound : MonoBehaviour, IPointerClickHandler {

	public void OnPointerClick(PointerEventData eventData){

		MasterAudio.PlaySoundAndForget("click");

	}
	
	// Use this for initialization
	private void Start () {
	
	}
	
	private void Update () {
	
	}

}
