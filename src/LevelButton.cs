/*
 * One tile in the level grid: SetButton shows the child object for the state, sets the number
 * text, hides it when locked and pulses the tile when selected; LoadLevel stores the level in
 * GameManager and opens the crew pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour {

	public int levelNumber;
	public GameObject number;

	public GameObject[] buttonStates;

	private LEVELBUTTONSTATE thisState;

	private RectTransform thisRect;

	public void Awake(){
		
		thisRect = gameObject.GetComponent<RectTransform>();
	}

	public void SetButton(LEVELBUTTONSTATE pState, int pLevelNumber){
		//set all levelButton states
		for (int i = 0; i < buttonStates.Length; i++){
			// buttonStates is indexed by the enum's integer value, so its order must match
			// LEVELBUTTONSTATE.
			if (i == (int)pState){
				buttonStates[i].SetActive(true);

			}
			else{
				buttonStates[i].SetActive(false);
			}
		}

		//set the number
		number.GetComponent<Text>().text = pLevelNumber.ToString();

		//set different rendering
		if (pState == LEVELBUTTONSTATE.LOCKED){
			number.SetActive(false);
		}
		else{
			number.SetActive(true);
		}

		//size pulsating if selected
		if (pState == LEVELBUTTONSTATE.SELECTED){
			// Scales between normal size and 5% larger and back, without end.
			LeanTween.scale(thisRect, Vector3.one * 1.05f, 0.5f).setLoopPingPong().setEase(LeanTweenType.easeOutSine);
		}

		levelNumber = pLevelNumber;
		thisState = pState;
	}

	private void Start(){
	
	}

	private void Update(){
	
	}

	public void LoadLevel(){

		// A state whose enum value is 0 does nothing when clicked.
		if ((int)thisState == 0){
			return;
		}

		Singleton<PopUpManagerMenu>.Instance.SetSkipLevel(false);

		GameManager.Instance().currentLevel = levelNumber;

		Singleton<PopUpManagerMenu>.Instance.SetPopUp(POPUPTYPEMENU.CREW);
	}

}
