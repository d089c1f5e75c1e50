using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour {

	public Text textUI;

	float deltaTime = 0.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Exponential smoothing: each frame moves the average 10% toward the newest frame time,
		// damping jitter.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		textUI.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
	}
}
