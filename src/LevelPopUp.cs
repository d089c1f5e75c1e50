/*
 * Level-selection pop-up for one world: Init rebuilds the grid with one LevelButton per level from
 * GameManager's world length, choosing each button's state from its star count. MakeIntro sets the
 * world title and resets the skip button, then sets the grid's top padding from that button's
 * visibility. allButtons is created in Init, so CreateLevelButtons must not run before Init.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelPopUp : PopUpBase {

	public GameObject levelButtonPreFab;
	public GameObject levelButtonContainer;

	public GridLayoutGroup grid;
	
	public Text headline;

	private List<LevelButton> allButtons;

	public int worldNumber = 1;

	public override void MakeIntro(){
		base.MakeIntro ();

		// One title term per world; any other number keeps the old headline.
		if(worldNumber == 1){
			headline.text = I2.Loc.LocalizationManager.GetTermTranslation("WORLD_SUBURBS");
		}
		if (worldNumber == 2){
			headline.text = I2.Loc.LocalizationManager.GetTermTranslation("WORLD_HARBOUR");
		}
		if (worldNumber == 3){
			headline.text = I2.Loc.LocalizationManager.GetTermTranslation("WORLD_DESERT");
		}
		if (worldNumber == 4){
			headline.text = I2.Loc.LocalizationManager.GetTermTranslation("WORLD_FUN");
		}

		Singleton<PopUpManagerMenu>.Instance.ResetSkipLevel();

		SetSkipPosition();
	}

	public void SetSkipPosition(){
		if(Singleton<PopUpManagerMenu>.Instance.skipLevelButton.activeSelf){
			// A visible skip button pulls the grid up with a top padding of -100; otherwise the
			// padding is -10.
			grid.padding.top = -100;
		}
		else{
			grid.padding.top = -10;
		}
	}

	public override void MakeOutro(){
		base.MakeOutro ();
	}

	private void ClearLevelButtons(){
		List<GameObject> children = new List<GameObject>();
		
		// Destroy takes effect at the end of the frame, so the old buttons stay children of the
		// container until then.
		foreach (Transform child in levelButtonContainer.transform){
			children.Add(child.gameObject);
		} 
		
		// then destroy them        
		children.ForEach(child => Destroy(child));

		//reset alllevel buttons
		if(allButtons != null){
			allButtons.Clear();
		}
	}

	private void CreateLevelButtons(){
		for (int i = 0; i < GameManager.Instance().GetWorldLength(worldNumber); i++){
			GameObject tempButton = Instantiate(levelButtonPreFab);
			tempButton.transform.SetParent(levelButtonContainer.transform, false);
			LevelButton tempLevelButton = tempButton.GetComponent<LevelButton>();

			allButtons.Add(tempLevelButton);

			// A star count of -1 means locked; 0 to 3 pick the matching STAR state, and any other
			// count leaves the button unset.
			if (GameManager.Instance().GetStars(worldNumber, i) > -1){
				int stars = GameManager.Instance().GetStars(worldNumber, i);

				if (stars == 0){
					tempLevelButton.SetButton(LEVELBUTTONSTATE.STAR0, (i+1));
				}
				if (stars == 1){
					tempLevelButton.SetButton(LEVELBUTTONSTATE.STAR1, (i+1));
				}
				if (stars == 2){
					tempLevelButton.SetButton(LEVELBUTTONSTATE.STAR2, (i+1));
				}
				if (stars == 3){
					tempLevelButton.SetButton(LEVELBUTTONSTATE.STAR3, (i+1));
				}
				
				
			}
			else{
				tempLevelButton.SetButton(LEVELBUTTONSTATE.LOCKED, -1);

			}
		}

		//set the selected level buttons
		for (int i = 1; i < GameManager.Instance().GetWorldLength(worldNumber); i++){
			if (GameManager.Instance().GetStars(worldNumber, i) == -1){
				if (GameManager.Instance().GetStars(worldNumber, i - 1) > -1){
					allButtons[i].SetButton(LEVELBUTTONSTATE.SELECTED, i+1);
				}
			}
		}

		//set the first level button to star1, when no value has been loaded yet
		if (GameManager.Instance().GetStars(worldNumber, 0) == -1 && GameManager.Instance().GetStars(worldNumber, 1) == -1){
			allButtons[0].SetButton(LEVELBUTTONSTATE.SELECTED, 1);
		}

	}

	public override void Awake(){
		base.Awake ();
	}

	public void Init(){
		// A new list each time means the old buttons are no longer referenced before they are
		// destroyed.
		allButtons = new List<LevelButton>();
		ClearLevelButtons();
		CreateLevelButtons();
		SetSkipPosition();
	}

	public override void Start(){
		base.Start ();
	}

	public override void Update(){
		base.Update ();

	}
}
