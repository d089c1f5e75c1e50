/*
 * Shows the lock overlay and play button for the selected world: world 1 is always playable, and
 * worlds 2 to 4 check GameManager.isWorldUnLocked, showing only that world's lock and hiding play
 * while it is locked. buyAll is toggled only when the store is NONE or AMAZON; for other stores it
 * keeps its state. Start applies the current world once, so other callers must call UpdateLocker
 * after a world change.
 */
using UnityEngine;

public class Locker : Singleton<Locker> {

	//test world2
	public GameObject w2Locked;
	public GameObject w3Locked;
	public GameObject w4Locked;

	public GameObject playButton;

	public GameObject buyAll;

	// Use this for initialization
	private void Start () {
		UpdateLocker(GameManager.Instance().currentWorld);
	}
		
	public void UpdateGameLockerDelay(int pCurrentWorld){
	}

	/// <summary>
	/// A world number outside 1 to 4 leaves every object as it was.
	/// </summary>
	public void UpdateLocker(int currentWorld){
		if (currentWorld == 1){
			w2Locked.SetActive(false);
			w3Locked.SetActive(false);
			w4Locked.SetActive(false);
			playButton.SetActive(true);

			// World 1 hides buyAll for these stores but never shows it.
			if (GameManager.Instance().store == STORE.NONE || GameManager.Instance().store == STORE.AMAZON){
				buyAll.SetActive(false);
			}
		}

		//world 2 empty, check for world3 and world4
		if (currentWorld == 2){
			//check for world 2
			if (GameManager.Instance().isWorldUnLocked(2)){
				playButton.SetActive(true);
				w2Locked.SetActive(false);
				w3Locked.SetActive(false);
				w4Locked.SetActive(false);

				if (GameManager.Instance().store == STORE.NONE || GameManager.Instance().store == STORE.AMAZON){
					buyAll.SetActive(false);
				}
				
			}
			else{
				playButton.SetActive(false);
				w2Locked.SetActive(true);
				w3Locked.SetActive(false);
				w4Locked.SetActive(false);

				if (GameManager.Instance().store == STORE.NONE || GameManager.Instance().store == STORE.AMAZON){
					buyAll.SetActive(true);
				}
				
			}
		}

		//world 3 empty
		if (currentWorld == 3){
			//check for world 3
			if (GameManager.Instance().isWorldUnLocked(3)){
				playButton.SetActive(true);
				w2Locked.SetActive(false);
				w3Locked.SetActive(false);
				w4Locked.SetActive(false);

				if (GameManager.Instance().store == STORE.NONE || GameManager.Instance().store == STORE.AMAZON){
					buyAll.SetActive(false);
				}
				
			}
			else{
				playButton.SetActive(false);
				w2Locked.SetActive(false);
				w3Locked.SetActive(true);
				w4Locked.SetActive(false);

				if (GameManager.Instance().store == STORE.NONE || GameManager.Instance().store == STORE.AMAZON){
					buyAll.SetActive(true);
				}
			}
		}

		//world 4 empty
		if (currentWorld == 4){
			//check for world 4
			if (GameManager.Instance().isWorldUnLocked(4)){
				playButton.SetActive(true);
				w2Locked.SetActive(false);
				w3Locked.SetActive(false);
				w4Locked.SetActive(false);

				if (GameManager.Instance().store == STORE.NONE || GameManager.Instance().store == STORE.AMAZON){
					buyAll.SetActive(false);
				}
				
			}
			else{
				playButton.SetActive(false);
				w2Locked.SetActive(false);
				w3Locked.SetActive(false);
				w4Locked.SetActive(true);

				if (GameManager.Instance().store == STORE.NONE || GameManager.Instance().store == STORE.AMAZON){
					buyAll.SetActive(true);
				}
			}
		}
	}
}
