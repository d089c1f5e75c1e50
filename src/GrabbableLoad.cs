/*
 * Keeps a spinning marker over a load's focus point on the canvas, its button shown only while the
 * camera focuses the placeholder vehicle and the load object is active. Start sets the button
 * state and starts a ping-pong rotation of the image from 180 to 0 degrees over two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrabbableLoad : MonoBehaviour {
	public Transform focusPoint;
	public Canvas canvas;
	public GameObject normalButton;

	public Image image;
	// Use this for initialization
	void Start () {
		LeanTween.value(gameObject,SetRotation, 180f, 0f, 2f).setEase(LeanTweenType.easeInOutSine).setLoopType(LeanTweenType.pingPong);
		if (CameraController.Instance.currentFocusVehicle == VehicleController.Instance.vehicleDummy && focusPoint.gameObject.activeSelf) {
			normalButton.SetActive(true);
		}else{
			normalButton.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (CameraController.Instance.currentFocusVehicle == VehicleController.Instance.vehicleDummy && focusPoint.gameObject.activeSelf) {
			normalButton.SetActive(true);
		}else{
			normalButton.SetActive(false);
		}
		MakePoint ();
		// Adds a small per-frame z rotation on top of the tween, which sets z directly.
		image.rectTransform.Rotate(new Vector3(0,0,Time.smoothDeltaTime*5f));
	}
	
	void MakePoint ()
	{
		RectTransform rt = GetComponent<RectTransform> ();
		
		RectTransform CanvasRect = canvas.GetComponent<RectTransform> ();
		
		Vector3 ViewportPosition = Camera.main.WorldToViewportPoint (focusPoint.transform.position);
		if (ViewportPosition.z < 0) {
			// Behind the camera the whole viewport vector is negated, not mirrored about the
			// centre as in CarSelect, and nothing clamps the result to the canvas.
			ViewportPosition *= -1f;
		}
		
		
		
		Vector2 WorldObject_ScreenPosition = new Vector2 (
			((ViewportPosition.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
			((ViewportPosition.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));
		
		//now you can set the position of the ui element
		rt.localPosition = WorldObject_ScreenPosition;
	}
	void SetRotation(float pAngle){
		Vector3 angles = image.rectTransform.localEulerAngles;
		angles.z = pAngle; 
		image.rectTransform.localEulerAngles = angles;
	}
}
