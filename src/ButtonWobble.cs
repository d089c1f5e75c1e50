/*
 * After a one-second delay, scales the Image's RectTransform between 1 and 1.2 and back with sine
 * easing, a ping-pong limited to 2 loops, through SetScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonWobble : MonoBehaviour {

	private Image image;

	// Use this for initialization
	private void Awake () {
		image = gameObject.GetComponent<Image>();

		LeanTween.value(gameObject, SetScale, 1, 1.2f, 0.5f).setLoopPingPong(2).setEase(LeanTweenType.easeInOutSine).setDelay(1f);
	}
	
	private void StartAnimation (){
	
	}

	private void Start () {
		
	}
	
	private void Update () {
		
	}

	private void SetRotation(float pAngle){
		Vector3 rot = image.rectTransform.localEulerAngles;
		rot.z = pAngle;
		image.rectTransform.localEulerAngles = rot;
	}

	/// <summary>
	/// The same value goes to x and y while z is kept, so 1.2 makes the image 20% larger in the
	/// plane without changing depth.
	/// </summary>
	private void SetScale(float pValue){
		Vector3 scale = image.rectTransform.localScale;
		scale.x = scale.y = pValue;
		image.rectTransform.localScale = scale;
	}
	
}
