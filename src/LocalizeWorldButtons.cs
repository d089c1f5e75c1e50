/*
 * Prefixes a world button's localized title with its world number, so world 2 reads "2. " followed
 * by the translated term.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

public class LocalizeWorldButtons : MonoBehaviour {

	public int worldNumber;

	void OnEnable () { }
	
	void OnDisable () { }
	
	void OnLoc () {
		gameObject.GetComponent<Text>().text = worldNumber + ". " + gameObject.GetComponent<Text>().text;
	}

	public void OnModifyLocalization(){
		Localize localize = GetComponent<Localize>();
		
		// An empty translation is left as it is, so no bare number prefix appears.
		if(string.IsNullOrEmpty( Localize.MainTranslation ))
			return;
		
		Localize.MainTranslation = worldNumber + ". " + LocalizationManager.GetTermTranslation( localize.Term );
	}



	private void Awake () {

	}

	// Use this for initialization
	void Start () {
	
	}

	void Update () {
	
	}

}
