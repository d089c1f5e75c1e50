using UnityEngine;
using UnityEngine.UI;

public class LocalizeCrewName : MonoBehaviour {

	public I2.Loc.Localize loc;

	private void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetName(){
		// The term index starts at 1, so crew 0 maps to CREW_1.
		loc.SetTerm("CREW_" + (GameManager.Instance().currentCrewNumber + 1).ToString(), "BoldFont");
	}

	public void Bla(){
		
	}

}
