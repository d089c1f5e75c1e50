/*
 * Moves the camera object in front of a crew, targeting that crew's position minus dist, which is
 * 0.25 up and 20 back on z. Each move cancels the camera's running tweens first, so the latest
 * call wins.
 */
using UnityEngine;

public class CrewSelection : Singleton<CrewSelection> {

	public GameObject[] allCrews;

	public GameObject cam;

	private Vector3 dist = new Vector3(0,-0.25f, 20);

	public void SetCrew(int pNumber){
		LeanTween.cancel(cam);
		LeanTween.move(cam, allCrews[pNumber].transform.position - dist, 0.5f).setEase(LeanTweenType.easeOutSine);
	}

	public void SetCrewBack(){
		LeanTween.cancel(cam);
		// A faster return to the current crew, lasting a sixth of a second.
		LeanTween.move(cam, allCrews[GameManager.Instance().currentCrewNumber].transform.position - dist, 1f/6).setEase(LeanTweenType.easeOutSine);
	}

	public void SetCrewDirect(int pNumber){
		LeanTween.cancel(cam);
		cam.transform.position = allCrews[pNumber].transform.position - dist;
	}

	private void Awake () {

	}
	
	// Use this for initialization
	void Start () {
		SetCrewDirect(GameManager.Instance().currentCrewNumber);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
