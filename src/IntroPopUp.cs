/*
 * Pop-up that hands its lifecycle calls to PopUpBase; its language, music and sound handlers only
 * log the value they receive.
 */
using UnityEngine;

public class IntroPopUp : PopUpBase {

	public override void MakeIntro(){
		base.MakeIntro ();

	}

	public override void MakeOutro(){
		base.MakeOutro ();

	}

	public override void Awake(){
		base.Awake ();
	}

	public override void Start(){
		base.Start ();
	}

	public override void Update(){
		base.Update ();

	}

	public void LanguageSelect(int pValue){
		Debug.Log(pValue);
	}

	public void SetMusic(bool pValue){
		Debug.Log(pValue);
	}

	public void SetSound(bool pValue){
		Debug.Log(pValue);
	}

}
