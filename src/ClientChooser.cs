/*
 * On wake, hides all world and crew objects and then shows one chosen by the game manager: the
 * crew at crew number minus one, or, when that number is zero, the world at world number minus
 * one.
 */
using UnityEngine;
using Zenvavex;

public class ClientChooser : Singleton<ClientChooser> {

	public GameObject[] world;
	public GameObject[] crews;
	// Use this for initialization
	void Awake () {
		SetClient ();
	}

	public void SetClient(){
		for (int i = 0; i < world.Length; i++) {
			world[i].SetActive(false);
		}
		for (int i = 0; i < crews.Length; i++) {
			crews[i].SetActive(false);
		}
		if (GameManager.Instance().currentCrewNumber == 0) {
			world[GameManager.Instance().currentWorld-1].SetActive(true);

		}else{
			crews[GameManager.Instance().currentCrewNumber-1].SetActive(true);
		}
	}

	void Start () {
		
	}
	void Update () {
	}
}
