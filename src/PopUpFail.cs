using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Failure popup holding level, world and reason texts plus failed or approved images.
/// </summary>
public class PopUpFail : MonoBehaviour {

	public Text level;
	public Text world;
	public Text reason;

	public bool popUpOut;
	public bool isAnimating;

	public Image failed;
	public Image approved;
		
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
