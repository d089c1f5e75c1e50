using UnityEngine;

public class MenuBounds : Singleton<MenuBounds>{

	[PreFabOverride]
	public float radius = 100;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
