/*
 * Shows debug text on a UI label; the raycast filter returns false, so the label never blocks
 * pointer input.
 */
using UnityEngine;
using Zenvavex;
using UnityEngine.UI;

public class DebugText : Singleton<DebugText>, ICanvasRaycastFilter {

	public Text textUI;
		
	void Start () {
	
	}
	void Update () {
		
	}
	
	public void SetText(string text){
		textUI.text = text;
	}
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		return false;
	}
}
