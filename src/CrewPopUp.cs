/*
 * Crew-selection pop-up that pages through crews by index: Next and Previous change GameManager's
 * currentCrewNumber, move the CrewSelection camera, refresh the buttons, headline and lock state,
 * and store the number through SetCrewNumber. maxCrewNumber is read from the CrewSelection crew
 * count in Awake, so that singleton must exist before this pop-up wakes.
 */
using UnityEngine;

public class CrewPopUp : PopUpBase {

	public GameObject nextButton;
	public GameObject previousButton;
	public GameObject playButton;
	public GameObject lockButton;
	public GameObject lockIcon;

	private int maxCrewNumber;

	public GameObject[] headlines;

	public override void MakeIntro(){
		base.MakeIntro ();

	}

	public override void MakeOutro(){
		base.MakeOutro ();

	}

	public void SetButtons(){

		//disable the previous button, when the user is on the first crew
		if (GameManager.Instance().currentCrewNumber == 0){
			previousButton.SetActive(false);
		}
		else{
			previousButton.SetActive(true);
		}
		// With 4 crews, index 3 is the last one, so the next button hides there.
		if (GameManager.Instance().currentCrewNumber == maxCrewNumber - 1){
			nextButton.SetActive(false);
		}
		else{
			nextButton.SetActive(true);
		}

		SetName();

		SetLock();
	}

	public void SetName(){
		// Only the headline whose index equals the crew number is shown; a number outside the
		// array shows none.
		for (int i = 0; i < headlines.Length; i++){
			if (i == GameManager.Instance().currentCrewNumber){
				headlines[i].SetActive(true);
			}
			else{
				headlines[i].SetActive(false);
			}
		}
	}

	public void SetLock(){

		// An unlocked crew shows the play button; a locked one shows the lock button and icon
		// instead.
		if (GameManager.Instance().IsCrewUnlocked(GameManager.Instance().currentCrewNumber)){
			lockButton.SetActive(false);
			playButton.SetActive(true);
			lockIcon.SetActive(false);
		}
		else{
			lockButton.SetActive(true);
			playButton.SetActive(false);
			lockIcon.SetActive(true);
		}
	}

	public void NextButton(){
		Next();
	}

	public bool Next(){
		// Stops at the last index: with 4 crews, index 3 is greater than 2, so nothing changes and
		// false is returned.
		if (GameManager.Instance().currentCrewNumber > maxCrewNumber - 2){
			return false;
		}
		GameManager.Instance().currentCrewNumber++;
		Singleton<CrewSelection>.Instance.SetCrew(GameManager.Instance().currentCrewNumber);

		SetButtons();

		GameManager.Instance().SetCrewNumber(GameManager.Instance().currentCrewNumber);

		return true;

	}

	public void PreviousButton(){
		Previous();
	}

	public bool Previous(){
		// Index 0 is the first crew, so there is nothing before it.
		if (GameManager.Instance().currentCrewNumber == 0){
			return false;
		}
		GameManager.Instance().currentCrewNumber--;
		Singleton<CrewSelection>.Instance.SetCrew(GameManager.Instance().currentCrewNumber);

		SetButtons();

		GameManager.Instance().SetCrewNumber(GameManager.Instance().currentCrewNumber);

		return true;

	}

	public override void Awake(){
		base.Awake ();

		maxCrewNumber = Singleton<CrewSelection>.Instance.allCrews.Length;
	}

	public override void Start(){
		base.Start ();
		SetButtons();
	}

	public override void Update(){
		base.Update ();

	}
}
