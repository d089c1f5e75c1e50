/*
 * Snaps the object to the from Euler rotation on Awake, then rotates it to the to angles and back
 * without end, using the chosen easing.
 */
using UnityEngine;

public class AnimationTilt : MonoBehaviour {

	public Vector3 from;
	public Vector3 to;
	public LeanTweenType tweenType;
	public float time = 2;


	// Use this for initialization
	private void Awake () {
		gameObject.transform.rotation = Quaternion.Euler(from);
		MakeTiltAnimation();
	}
	
	void Start () {
		
	}
	
	void Update () {
	}

	private void MakeTiltAnimation(){
		LeanTween.rotate(gameObject, to, time).setEase(tweenType).setLoopPingPong();
	}
}
